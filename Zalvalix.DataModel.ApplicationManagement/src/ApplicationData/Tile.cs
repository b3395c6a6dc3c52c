/*
 * A tile with localized text, an index, an image resource number and an action to run.
 */
using Zalvalix.DataModel.Localization;

namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class Tile
    {
        private readonly ITextLocalization _textLocalization;
        private string _textId;
        private System.Action _action;

        public Tile(ITextLocalization textLocalization)
        {
            _textLocalization = textLocalization;
        }

        public string Text
        {
            get
            {
                // Looked up on every read, so the text follows the current localization. The id
                // can only be set through the write-only TextId.
                return _textLocalization.GetLocalizedText(_textId);
            }
        }

        public string TextId
        {
            set
            {
                _textId = value;
            }
        }

        public int Index { get; set; }

        public int ImageResource { get; set; }

        public System.Action Action
        {
            get
            {
                return _action;
            }
            set
            {
                _action = value;
            }
        }
    }
}
