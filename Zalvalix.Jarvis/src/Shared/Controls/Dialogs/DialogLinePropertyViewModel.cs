/*
 * Pairs a line property view model with a done callback typed to take such a model, for a dialog
 * that edits the properties of a sketch line.
 */
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class DialogLinePropertyViewModel : DialogViewModel
    {
        #region Private fields

        readonly Action<SketchLinePropertyViewModel> _doneAction;
        readonly SketchLinePropertyViewModel _linePropertyViewModel;

        #endregion

        #region Constructors

        public DialogLinePropertyViewModel(Action<SketchLinePropertyViewModel> doneAction, SketchLinePropertyViewModel linePropertyViewModel)
        {
            _doneAction = doneAction;
            _linePropertyViewModel = linePropertyViewModel;
        }

        #endregion

        #region Public properties

        public Action<SketchLinePropertyViewModel> DoneAction => _doneAction;

        public SketchLinePropertyViewModel LinePropertyViewModel => _linePropertyViewModel;

        /// <summary>
        /// The hint comes from a fixed localization key and is looked up on each read.
        /// </summary>
        public string LocalizedDescriptionHint => TextLocalization.GetLocalizedText("general.dialog.tap_to_enter");

        /// <summary>
        /// Plain flag set by the caller; nothing in this class reads it.
        /// </summary>
        public bool IsFromSketchOnPhoto { get; set; }
        #endregion
    }
}
