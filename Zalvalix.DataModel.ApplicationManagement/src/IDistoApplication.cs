using Zalvalix.DataModel.Localization;

namespace Zalvalix.DataModel.ApplicationManagement
{
    /// <summary>
    /// Main interface for all the D3D applications.
    /// </summary>
    public interface IDistoApplication
    {
        /// <summary>
        /// Text localization service.
        /// </summary>
        ITextLocalization TextLocalization { get; }

        /// <summary>
        /// Number localization service.
        /// </summary>
        INumberLocalization NumberLocalization { get; }
    }
}
