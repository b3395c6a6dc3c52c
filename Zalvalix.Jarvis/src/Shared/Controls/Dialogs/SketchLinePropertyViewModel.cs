/*
 * Holds the editable properties of one sketch line: thickness, color, a description, a checked
 * flag and the end style at each side. Each property only reads or writes its field, with no
 * validation. The setters here raise no change notification, so views must read the values again
 * to see updates.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class SketchLinePropertyViewModel : ViewModelBase
    {
        #region Private fields

        int _lineThickNess;

        /// <summary>
        /// Color kept as a plain int; this class puts no range on it.
        /// </summary>
        int _lineColor;

        string _lineDescription;

        bool _isChecked;

        /// <summary>
        /// The left and right ends are styled independently of each other.
        /// </summary>
        LineEndStyle _lineLeftEnding;
        LineEndStyle _lineRightEnding;

        #endregion

        #region Public properties

        public int LineThickNess
        {
            get
            {
                return _lineThickNess;
            }
            set
            {
                _lineThickNess = value;
            }
        }

        public int LineColor
        {
            get
            {
                return _lineColor;
            }
            set
            {
                _lineColor = value;
            }
        }

        public LineEndStyle LineLeftEnding
        {
            get
            {
                return _lineLeftEnding;
            }
            set
            {
                _lineLeftEnding = value;
            }
        }

        public LineEndStyle LineRightEnding
        {
            get
            {
                return _lineRightEnding;
            }
            set
            {
                _lineRightEnding = value;
            }
        }

        public string LineDescription
        {
            get
            {
                return _lineDescription;
            }
            set
            {
                _lineDescription = value;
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
