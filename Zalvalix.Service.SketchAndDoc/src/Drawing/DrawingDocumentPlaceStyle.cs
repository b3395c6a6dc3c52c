/*
 * Holds three settable values for placing a document: a scene count, an icon alignment and a
 * selected flag. No defaults are set here and nothing is validated.
 */
namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingDocumentPlaceStyle
    {
        private int _numberOfScenes;
        private EIconAlignment _iconAlignment;
        private bool _selected;

        public int NumberOfScenes
        {
            get { return _numberOfScenes; }
            set { _numberOfScenes = value; }
        }

        public EIconAlignment IconAlignment
        {
            get { return _iconAlignment; }
            set { _iconAlignment = value; }
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }
    }
}
