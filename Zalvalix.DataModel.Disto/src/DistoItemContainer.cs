/*
 * Groups the measured items and calculated results of one measurement of a given ContainerType,
 * and reports whether any item is empty, valid or selected. Resetting a measurement replaces that
 * item with a blank one of the same name and then rebuilds every result as an uncalculated copy,
 * so results are cleared whenever their inputs change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Disto
{
    public class DistoItemContainer
    {
        private ContainerType _type;
        private List<DistoItem> _items;
        private List<CalcResult> _results;

        public DistoItemContainer()
        {
            _items = new List<DistoItem>();
            _results = new List<CalcResult>();
        }

        /// <summary>
        /// Empty means Distance is NaN; both this and HasValidItems are false for an empty list.
        /// </summary>
        public bool HasEmptyItems => Items.Any(item => !item.IsValid);

        public bool HasValidItems => Items.Any(item => item.IsValid);

        public bool HasSelectedItems => Items.Any(item => item.IsSelected) || Results.Any(result => result.IsSelected);

        [XmlAttribute]
        public ContainerType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public List<DistoItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public List<CalcResult> Results
        {
            get { return _results; }
            set { _results = value; }
        }

        public void ResetMeasurementAtPosition(int itemPosition)
        {
            // An out-of-range position leaves the items alone but still clears all results.
            if (itemPosition >= 0 && _items.Count > itemPosition)
            {
                var item = _items[itemPosition];
                // Keeps only the name; distance, snapshot, type, selection, crosshair, Hz and V
                // return to defaults.
                _items[itemPosition] = new DistoItem {Name = item.Name};
            }

            ResetCalculations();
        }

        public void ResetLastMeasurement()
        {
            // Scans from the end, so with items 0 and 2 valid and item 1 empty, item 2 is reset;
            // with no valid item, even the results stay as they are.
            for (var idx = _items.Count - 1; idx >= 0; idx--)
                if (_items[idx].IsValid)
                {
                    ResetMeasurementAtPosition(idx);
                    return;
                }
        }

        private void ResetCalculations()
        {
            // Each copy keeps only Name and MeasureType and gets a NaN Value, a new Timestamp and
            // a default CalcResultType.
            var list = new List<CalcResult>();

            foreach (var item in _results)
            {
                var ci = new CalcResult();
                ci.MeasureType = item.MeasureType;
                ci.Name = item.Name;
                list.Add(ci);
            }

            // Replaces the list, so a reference to Results obtained earlier still holds the old
            // entries.
            _results = list;
        }

        public void DeselectAll()
        {
            foreach (var detailItem in Items)
            {
                detailItem.IsSelected = false;
            }

            foreach (var calcResult in Results)
            {
                calcResult.IsSelected = false;
            }
        }
    }
}
