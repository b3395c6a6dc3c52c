/*
 * Hands out integer ids for drawing line and point styles, reusing the id of a stored style whose
 * compared fields match and otherwise storing the given style under a new id. Line ids start at
 * 5000 and point ids at 6000. Each new line style also registers a point style in its color, so a
 * point style exists for every line color in use.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchStyleProvider
    {
        private readonly Dictionary<int, DrawingSketchLineStyle> _lineStyleDictionary;
        private readonly Dictionary<int, DrawingSketchPointStyle> _pointStyleDictionary;
        // ReSharper disable once NotAccessedField.Local
#pragma warning disable 169
        private readonly Dictionary<int, DrawingDocumentPlaceStyle> _documentPlaceStyleDictionary;
#pragma warning restore 169

        public SketchStyleProvider()
        {
            _lineStyleDictionary = new Dictionary<int, DrawingSketchLineStyle>();
            _pointStyleDictionary = new Dictionary<int, DrawingSketchPointStyle>();
            _documentPlaceStyleDictionary = new Dictionary<int, DrawingDocumentPlaceStyle>();
        }

        public int GetLineStyleId(DrawingSketchLineStyle sketchLineStyle)
        {
            return FindLineStyle(sketchLineStyle);
        }

        public DrawingSketchLineStyle GetLineStyle(int styleId)
        {
            // Ids not produced by this instance throw KeyNotFoundException from the dictionary
            // indexer.
            return _lineStyleDictionary[styleId];
        }

        public int GetPointStyleId(DrawingSketchPointStyle sketchPointStyle)
        {
            return FindPointStyle(sketchPointStyle);
        }

        public DrawingSketchPointStyle GetPointStyle(int styleId)
        {
            return _pointStyleDictionary[styleId];
        }

        private int AddStyle(DrawingSketchLineStyle sketchLineStyle)
        {
            // One above the key that Last() returns; e.g. after 5000 the next id is 5001.
            var styleID = _lineStyleDictionary.Count > 0 ? _lineStyleDictionary.Keys.Last() + 1 : 5000;
            _lineStyleDictionary.Add(styleID, sketchLineStyle);

            //Add automatically a PointStyle to avoid problems
            var sketchPointStyle = new DrawingSketchPointStyle {PointColor = sketchLineStyle.LineColor};
            // The returned point id is ignored; only the registration matters.
            FindPointStyle(sketchPointStyle);

            return styleID;
        }

        private int FindLineStyle(DrawingSketchLineStyle sketchLineStyle)
        {
            if (_lineStyleDictionary.Count <= 0) return AddStyle(sketchLineStyle); // style cache is empty => add a new style first
            // Matches on color, thickness, measured and selected flags; with no match
            // FirstOrDefault returns a default pair whose Value is null.
            var searchedStyle = _lineStyleDictionary.FirstOrDefault(x =>
                x.Value.LineColor == sketchLineStyle.LineColor &&
                x.Value.LineThickness == sketchLineStyle.LineThickness &&
                x.Value.IsLineMeasured == sketchLineStyle.IsLineMeasured &&
                x.Value.IsLineSelected == sketchLineStyle.IsLineSelected);
            if(searchedStyle.Value != null) return searchedStyle.Key;
            return AddStyle(sketchLineStyle);
        }

        private int AddPointStyle(DrawingSketchPointStyle sketchPointStyle)
        {
            var styleID = _pointStyleDictionary.Count > 0 ? _pointStyleDictionary.Keys.Last() + 1 : 6000;
            _pointStyleDictionary.Add(styleID, sketchPointStyle);
            return styleID;

        }

        private int FindPointStyle(DrawingSketchPointStyle sketchPointStyle)
        {

            if (_pointStyleDictionary.Count <= 0) return AddPointStyle(sketchPointStyle); // style cache is empty => add a new style first
            // Only color and selection are compared, so point styles differing elsewhere share one
            // id.
            var searchedStyle = _pointStyleDictionary.FirstOrDefault(x =>
                 x.Value.PointColor == sketchPointStyle.PointColor && 
                 x.Value.IsPointSelected == sketchPointStyle.IsPointSelected );
            if(searchedStyle.Value != null) return searchedStyle.Key;
            return AddPointStyle(sketchPointStyle);
        }
    }
}
