/*
 * Holds one measurement slot of a DistoItemContainer: a distance, its role as a DistoItemType, a
 * name, an optional JPEG snapshot with crosshair coordinates, a selection flag, and the Hz and V
 * values. A NaN distance marks the slot as empty.
 */
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Disto
{
    public class DistoItem
    {
        /// <summary>
        /// Starts as NaN so a new item counts as empty; the container clears a slot by replacing it
        /// with a new item that keeps only the Name.
        /// </summary>
        private double _distance = double.NaN;
        private JpgImage _snapshot;
        private DistoItemType _type;
        private string _name;
        private double _crosshairPositionX;
        private double _crosshairPositionY;
        private bool _isSelected;
        private double _hz;
        private double _v;

        public double Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public JpgImage Snapshot
        {
            get { return _snapshot; }
            set { _snapshot = value; }
        }

        public DistoItemType DistoItemType
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double CrosshairPositionX
        {
            get { return _crosshairPositionX; }
            set { _crosshairPositionX = value; }
        }

        public double CrosshairPositionY
        {
            get { return _crosshairPositionY; }
            set { _crosshairPositionY = value; }
        }

        /// <summary>
        /// XmlSerializer skips get-only properties, so this is not stored and is recomputed from
        /// Distance after loading.
        /// </summary>
        public bool IsValid => !double.IsNaN(Distance);
        public bool IsSelected { get { return _isSelected;} set { _isSelected = value; } }

        public double Hz
        {
            get { return _hz; }
            set { _hz = value; }
        }

        public double V
        {
            get { return _v; }
            set { _v = value; }
        }
    }
}
