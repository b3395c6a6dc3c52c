/*
 * Backs a two-button confirmation dialog: it stores the yes and no callbacks and localizes the
 * title, description and button texts on each read. The three constructors differ only in how the
 * description gets its substitution values: none, one string, or a list from the caller. A
 * settable switch callback taking a bool and a fixed hide-switch text are also exposed for the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class YesNoDialogViewModel : DialogViewModel
    {
        private readonly Action _noAction;
        private readonly Action _yesAction;
        private readonly string _titleTextId;
        private readonly string _descriptionTextId;
        private readonly string _noButtonTextId;
        private readonly string _yesButtonTextId;
        /// <summary>
        /// Starts as an empty list, so DescriptionText needs no null check after the first
        /// constructor and uses the plain lookup.
        /// </summary>
        private readonly IList<string> _substitutions = new List<string>();

        public Action<bool> OnSwitchChangedAction { get; set; }

        public Action NoAction => _noAction;

        public Action YesAction => _yesAction;

        public string DescriptionText
        {
            get
            {
                // A non-empty list is passed as an array to the localization lookup. An empty
                // list, whether from the first constructor or from a caller, falls back to the
                // plain lookup.
                if (_substitutions.Any())
                {
                    return TextLocalization.GetLocalizedText(_descriptionTextId, _substitutions.ToArray());
                }

                return TextLocalization.GetLocalizedText(_descriptionTextId);
            }
        }

        public string TitleText => TextLocalization.GetLocalizedText(_titleTextId);

        public string YesButtonText => TextLocalization.GetLocalizedText(_yesButtonTextId);

        public string NoButtonText => TextLocalization.GetLocalizedText(_noButtonTextId);

        public string HideSwitchText => TextLocalization.GetLocalizedText("sketch.p2p.tilt_alert_hide");

        public YesNoDialogViewModel(Action noAction, Action yesAction, string titleTextId, string descriptionTextId, string noButtonTextId, string yesButtonTextId)
        {
            _noAction = noAction;
            _yesAction = yesAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _noButtonTextId = noButtonTextId;
            _yesButtonTextId = yesButtonTextId;
        }

        public YesNoDialogViewModel(Action noAction, Action yesAction, string titleTextId, string descriptionTextId, string noButtonTextId, string yesButtonTextId, string descriptionSubstition)
        {
            _noAction = noAction;
            _yesAction = yesAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _noButtonTextId = noButtonTextId;
            _yesButtonTextId = yesButtonTextId;
            // Wraps the single value in a one-element list, so the description gets exactly one
            // substitution.
            _substitutions = new List<string>() { descriptionSubstition };
        }

        public YesNoDialogViewModel(Action noAction, Action yesAction, string titleTextId, string descriptionTextId, string noButtonTextId, string yesButtonTextId, IList<string> descriptionSubstitions)
        {
            _noAction = noAction;
            _yesAction = yesAction;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _noButtonTextId = noButtonTextId;
            _yesButtonTextId = yesButtonTextId;
            // Keeps the caller's list itself rather than a copy, so items the caller adds later
            // are used on the next DescriptionText read.
            _substitutions = descriptionSubstitions;
        }
    }
}
