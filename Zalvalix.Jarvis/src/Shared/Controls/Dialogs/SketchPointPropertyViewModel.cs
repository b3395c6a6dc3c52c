/*
 * Holds the editable properties of one sketch point (its color, description and checked flag) as
 * plain fields behind properties that neither validate nor notify.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class SketchPointPropertyViewModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Color kept as a plain int with no range check, like the line color in the line property
        /// model.
        /// </summary>
        int _pointColor;

        string _pointDescription;

        bool _isChecked;

        #endregion

        #region Public properties

        public int PointColor
        {
            get
            {
                return _pointColor;
            }
            set
            {
                _pointColor = value;
            }
        }

        public string PointDescription
        {
            get
            {
                return _pointDescription;
            }
            set
            {
                _pointDescription = value;
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
            }
        }

        #endregion
    }
}
