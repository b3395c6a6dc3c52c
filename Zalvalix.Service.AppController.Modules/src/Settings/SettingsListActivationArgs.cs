/*
 * Activation arguments for a settings page that shows a list of options. They bundle a title text
 * id, a FireBase id, the option strings, and two callbacks that read and write the selected index,
 * so the receiver never touches the storage behind the selection. An optional
 * SettingsDrawModalArgs can come along as well.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class SettingsListActivationArgs : ActivationArgs
    {
        private readonly SettingsDrawModalArgs _commingFromModalArgs;

        public SettingsListActivationArgs(
            string titleTextId,
            string fireBaseId,
            string[] availableOptions,
            SetSelectedIndex setSelectionIndex,
            GetSelectedIndex getSelectedIndex)
        {
            this._titleTextId = titleTextId;
            this._fireBaseId = fireBaseId;
            this._availableOptions = availableOptions;
            this._setSelectionIndex = setSelectionIndex;
            this._getSelectionIndex = getSelectedIndex;
        }

        /// <summary>
        /// Chains to the first constructor for the shared fields and then stores the draw modal
        /// args.
        /// </summary>
        public SettingsListActivationArgs(
            string titleTextId,
            string fireBaseId,
            string[] availableOptions,
            SetSelectedIndex setSelectionIndex,
            GetSelectedIndex getSelectedIndex,
            SettingsDrawModalArgs settingsDrawModalArgs)
            : this(titleTextId, fireBaseId, availableOptions, setSelectionIndex, getSelectedIndex)
        {
            _commingFromModalArgs = settingsDrawModalArgs;
        }

        /// <summary>
        /// The index these callbacks pass is presumably a position in AvailableOptions; nothing
        /// here checks the range.
        /// </summary>
        public delegate int GetSelectedIndex();

        public delegate void SetSelectedIndex(int index);

        private readonly string[] _availableOptions;

        private readonly string _titleTextId;

        private readonly string _fireBaseId;

        private readonly SetSelectedIndex _setSelectionIndex;

        private readonly GetSelectedIndex _getSelectionIndex;

        /// <summary>
        /// Exposes the array itself, so changes to its items are visible to every holder of these
        /// args.
        /// </summary>
        public string[] AvailableOptions => _availableOptions;

        public string TitleTextId => _titleTextId;

        public string FireBaseId => _fireBaseId;

        public SetSelectedIndex SetSelectionIndex => _setSelectionIndex;

        public GetSelectedIndex GetSelectionIndex => _getSelectionIndex;

        /// <summary>
        /// This is null when the five-argument constructor was used.
        /// </summary>
        public SettingsDrawModalArgs GetSettingsDrawModalArgs => _commingFromModalArgs;
    }
}
