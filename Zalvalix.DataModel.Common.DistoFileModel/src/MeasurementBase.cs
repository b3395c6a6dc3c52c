/*
 * Abstract base giving every measurement a color string and a metadata collection.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public abstract class MeasurementBase
	{
		public string Color { get; set; }
		public MetaDataCollection MetaData { get; set; }
	}
}
