/*
 * Exposes a temporary directory path for export code.
 */
namespace Zalvalix.DataModel.Export
{
  public interface IExportSystemIo
  {

    string TempPath { get; }

  }
}
