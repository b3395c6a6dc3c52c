/*
 * Pairs a point property view model with a done callback typed to take such a model, for a dialog
 * that edits a sketch point; it mirrors the line property dialog but has no sketch-on-photo flag.
 */
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class DialogPointPropertyViewModel : DialogViewModel
    {
        #region Private fields

        readonly Action<SketchPointPropertyViewModel> _doneAction;
        readonly SketchPointPropertyViewModel _pointPropertyViewModel;

        #endregion

        #region Constructors

        public DialogPointPropertyViewModel(Action<SketchPointPropertyViewModel> doneAction, SketchPointPropertyViewModel pointPropertyViewModel)
        {
            _doneAction = doneAction;
            _pointPropertyViewModel = pointPropertyViewModel;
        }

        #endregion

        #region Public properties

        public Action<SketchPointPropertyViewModel> DoneAction => _doneAction;

        public SketchPointPropertyViewModel PointPropertyViewModel => _pointPropertyViewModel;

        /// <summary>
        /// Uses the same fixed localization key as the line property dialog's hint.
        /// </summary>
        public string LocalizedDescriptionHint => TextLocalization.GetLocalizedText("general.dialog.tap_to_enter");
        #endregion


    }
}
