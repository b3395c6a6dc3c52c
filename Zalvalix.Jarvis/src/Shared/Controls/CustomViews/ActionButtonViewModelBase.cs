/*
 * Holds an action button's text key, image resource id and selection state on top of
 * ButtonViewModelBase, and raises a separate event for each when it changes. Every setter compares
 * against its backing field first, so assigning the current value raises nothing. Text is never
 * stored; it is looked up from TextId on each read, so TextChanged tells listeners to read it
 * again.
 */
using System;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews
{
    /// <summary>
    /// Base ViewModel class for the ActionButton.
    /// </summary>
    public class ActionButtonViewModelBase : ButtonViewModelBase
    {
        #region Events

        public event EventHandler TextChanged;

        public event EventHandler ImageResourceChanged;

        public event EventHandler SelectionChanged;
        
        #endregion

        #region Getter / Setter

        /// <summary>
        /// Computed on every read from _textId, so callers get a fresh lookup rather than a cached
        /// string.
        /// </summary>
        public string Text => TextLocalization.GetLocalizedText(_textId);

        /// <summary>
        /// The base setter compares with string equality, which is case-sensitive, so a change in
        /// case alone still raises TextChanged.
        /// </summary>
        public virtual string TextId
        {
            get => _textId;
            set
            {
                if (_textId != value)
                {
                    _textId = value;
                    NotifyTextChanged();
                }
            }
        }

        /// <summary>
        /// Setting 5 twice in a row raises ImageResourceChanged only once.
        /// </summary>
        public int ImageResource
        {
            get => _imageResource;
            set
            {
                if (_imageResource != value)
                {
                    _imageResource = value;
                    NotifyImageResourceChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ActionButton is selected 
        /// </summary>
        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    NotifySelctionChanged();
                }
            }
        }

        /// <summary>
        /// Each notifier sends this as sender and EventArgs.Empty, so handlers must read the new
        /// value back from the sender.
        /// </summary>
        private void NotifySelctionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyImageResourceChanged()
        {
            ImageResourceChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyTextChanged()
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Fields

        /// <summary>
        /// Defaults are a null text id, 0 and false, so assigning those first raises no event.
        /// </summary>
        private string _textId;
        private int _imageResource;
        private bool _selected;

        #endregion
    }
}
