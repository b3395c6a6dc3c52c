/*
 * Builds the sketch section of a PDF report from a Document: a localized title, the sketch
 * drawing, an optional measurement table and a document layout page. GetSketchReport and
 * GetBasicSketchReport each create a new DrawingFactory from the sketch's coordinate converter and
 * store it in DrawingFactorySketch. DrawSketch and DrawDocument read that field, so one of the two
 * report methods must run before them. The table step picks a table factory by sketch type and
 * passes it the icon map that the constructor fills once. Each drawing step registers its content
 * under a fixed resource id, adds a reference to it and then adds a page break.
 */
using System.Collections.Generic;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Apitron.PDF.Kit.FlowLayout.Content;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Service.PdfExport.Pdf.Drawing;
using Zalvalix.Service.PdfExport.Pdf.Tables;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;


namespace Zalvalix.Service.PdfExport.Pdf
{
    public class PdfSketchExporter : PdfExporterBase
    {
        #region private  Variables
        /// <summary>
        /// Maps a key from GetKey, built from a sketch type and a measure type, to an icon file
        /// name. The same instance goes to every table factory that AddSketchTable creates.
        /// </summary>
        private readonly Dictionary<string, string> _itemSymbolByType;
        #endregion

        #region Protected Variables

        /// <summary>
        /// Read by DrawDocument for the app check and passed into each DrawingFactory.
        /// </summary>
        protected readonly ExportValues Values;
        /// <summary>
        /// Not readonly because each report call replaces it with a factory bound to that call's
        /// sketch.
        /// </summary>
        protected DrawingFactory DrawingFactorySketch;
        protected readonly ICalculatorFactory CalculatorFactory;
        protected readonly ExportConfig ExportConfig;
        #endregion

        #region Constructors

        public PdfSketchExporter(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization, IExportGeoProvider geoProvider,
            DrawingContext context, PdfContext pdfContext, ExportValues values, ICalculatorFactory calculatorFactory,
            ExportConfig exportConfig, ILogger logger) :
            base(textLocalization, numberLocalization, geoProvider, context, pdfContext, logger)
        {
            Values = values;
            CalculatorFactory = calculatorFactory;
            ExportConfig = exportConfig;
            // The map must exist before the loader runs, since the loader only adds to it; a
            // duplicate key would make Dictionary.Add throw inside the constructor.
            _itemSymbolByType = new Dictionary<string, string>();
            LoadZalvalixItemSymbolsForSketch();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds the title, the sketch page, the table and then the layout page, in that order. If
        /// the document has no sketch, it logs and returns without adding anything.
        /// </summary>
        public void GetSketchReport(Document document)
        {
            var sketch = document.Sketch;

            if (sketch == null)
            {
                Logger?.LogInformation("Sketch empty!");
                return;
            }

            // A fresh factory per call keeps the coordinate converter in step with this sketch
            // instead of one from an earlier document.
            DrawingFactorySketch = new DrawingFactory(NumberLocalization, PdfResourceManager,
                sketch.GetCoordinateConverter(), DrawingContext, Values, CalculatorFactory, ExportConfig, Logger);

            var documentPlaces = document.Places;

            //Add Title
            AddSketchTitel(document);

            // Draw sketch image 
            DrawSketch(sketch, documentPlaces);

            //Add Sketch table page
            AddSketchTable(sketch);

            Logger?.LogInformation("Sketch complete!");

            // Draw document image
            DrawDocument(sketch, documentPlaces, document.Name);

            Logger?.LogInformation("Document complete!");

        }

        /// <summary>
        /// Same start as GetSketchReport but stops after the sketch drawing, with no table and no
        /// layout page.
        /// </summary>
        public void GetBasicSketchReport(Document document)
        {
            var sketch = document.Sketch;

            if (sketch == null)
            {
                Logger?.LogInformation("Sketch empty!");
                return;
            }

            DrawingFactorySketch = new DrawingFactory(NumberLocalization, PdfResourceManager, sketch.GetCoordinateConverter(),
                DrawingContext, Values, CalculatorFactory, ExportConfig, Logger);

            var documentPlaces = document.Places;

            //Add Title
            AddSketchTitel(document);

            // Draw sketch image 
            DrawSketch(sketch, documentPlaces);

            Logger?.LogInformation("Sketch complete!");
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// The Sketch3D type gets its own title key; any other type, and a null sketch through the
        /// ?. operator, gets the general sketch key. The name shown comes from the metadata entry
        /// "Name".
        /// </summary>
        internal void AddSketchTitel(Document document)
        {
            var name = document.MetaData.GetValue("Name");
            if (document.Sketch?.SketchType == SketchType.Sketch3D)
            {
                CreateLocalizedTitel("export.pdf.sketch_3d.titel", name);
            }
            else
            {
                CreateLocalizedTitel("export.pdf.sketch.titel", name);
            }
        }

        private void AddLayoutTitle(string name)
        {
            CreateLocalizedTitel("export.pdf.document.titel", name);
        }


        /// <summary>
        /// Virtual, so a derived exporter can replace how the sketch page is produced.
        /// </summary>
        internal virtual void DrawSketch(Sketch sketch, IList<DocumentPlace> documentPlaces)
        {
            StartTimer("DrawSketch", Logger);

            // Must equal the string given to StartTimer above so that EndTimer closes the same
            // timer.
            const string timerName = "DrawSketch";

            // The same id names the content that the factory builds, the registered resource and
            // the ContentReference; if these differ, the reference has nothing to point to.
            var resId = "SketchDrawing";

            //create content with the drawing factory
            var content = DrawingFactorySketch.Draw(sketch, documentPlaces, resId);

            //register resource in docuemnt resources collection
            PdfResourceManager.RegisterResource(content);

            //add image
            Document.Add(new ContentReference(resId));
            // Ends the page so the next section, such as the table, starts on a fresh page.
            AddPageBreak();

            EndTimer(timerName, Logger);

            Logger?.LogInformation("Draw Sketch complete!");

        }

        internal void DrawDocument(Sketch sketch, IList<DocumentPlace> documentPlaces, string documentName)
        {
            // draw the document layout unless it is the sketch app or there are no places
            if (Values.AppName != AppName.SketchApp && documentPlaces.Count > 0)
            {
                StartTimer("DrawDocument", Logger);

                const string timerName = "DrawDocument";

                //Add Title
                AddLayoutTitle(documentName);

                // Differs from "SketchDrawing", so the layout and the sketch drawing stay two
                // separate registered resources in one PDF.
                var resId = "DocumentLayout";

                //create content with the drawing factory
                var content = DrawingFactorySketch.DrawLayout(sketch, documentPlaces, resId);

                //register resource in docuemnt resources collection
                PdfResourceManager.RegisterResource(content);

                //add image
                Document.Add(new ContentReference(resId));
                // Ends the layout page as well, so any later content starts on its own page.
                AddPageBreak();

                EndTimer(timerName, Logger);

                Logger?.LogInformation("Draw Document Layout complete!");

            }
            else
            {
                Logger?.LogInformation("Draw Document Layout skipped!");
            }
        }

        /// <summary>
        /// Returns before the timer starts when ShouldMakeTable says no, so a skipped table logs
        /// nothing. MultiRoom and Sketch3D each get their own table factory; every other type, for
        /// example P2PMeasure, falls through to TableFactorySketch. Every factory gets this
        /// exporter, the shared icon map and the sketch's converter.
        /// </summary>
        public void AddSketchTable(Sketch sketch)
        {
            if (!TableFactorySketch.ShouldMakeTable(sketch)) return;
            StartTimer("AddSketchTable", Logger);

            const string timerName = "AddSketchTable";

            // The type is checked here without ?. because ShouldMakeTable has already been given
            // the sketch.
            if (sketch.SketchType == SketchType.MultiRoom)
            {
                new TableFactorySketchMultiRoom(TextLocalization, NumberLocalization, this,
                    PdfResourceManager, _itemSymbolByType, sketch.GetCoordinateConverter(), CalculatorFactory, Logger)
                    .CreateSketchTable(sketch);

            }
            else if (sketch.SketchType == SketchType.Sketch3D)
            {
                new TableFactoryP2PMeasure3DPhoto(TextLocalization, NumberLocalization, this,
                    PdfResourceManager, _itemSymbolByType, sketch.GetCoordinateConverter(), CalculatorFactory, Logger)
                    .CreateSketchTable(sketch);
            }
            else
            {
                new TableFactorySketch(TextLocalization, NumberLocalization, this, PdfResourceManager,
                        _itemSymbolByType,sketch.GetCoordinateConverter(), CalculatorFactory, Logger)
                    .CreateSketchTable(sketch);
            }
            
            EndTimer(timerName, Logger);

            Logger?.LogInformation("Add Sketch table complete!");
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds 19 entries for the Sketch type and 3 for P2PMeasure; MultiRoom and Sketch3D get no
        /// entries here. Keys mix SketchMeasureType and SketchOpeningMeasureType values, and
        /// several keys share one file name.
        /// </summary>
        private void LoadZalvalixItemSymbolsForSketch()
        {
            
            // Sketch data
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.Area), "ic_floor_area.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.WallArea), "ic_wall_area.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.OpeningArea), "ic_opening_area.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.NetWallArea), "ic_wall_area_net.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.Volume), "ic_volume.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.Circumference), "ic_circumference.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.Distance), "ic_dist.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.Marker), "marker.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.Label), "ic_label.png");
            // SlopeDistance reuses the icon of plain Distance.
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.SlopeDistance), "ic_dist.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchMeasureType.Height), "ic_height.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchOpeningMeasureType.DoorHeight), "ic_door_height.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchOpeningMeasureType.DoorWidth), "ic_door_width.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchOpeningMeasureType.WindowHeight), "ic_window_height.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchOpeningMeasureType.WindowWidth), "ic_window_width.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchOpeningMeasureType.WindowDistanceFromGround), "ic_window_ground.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchOpeningMeasureType.OpeningHeight), "ic_opening_height.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchOpeningMeasureType.OpeningWidth), "ic_opening_width.png");
            _itemSymbolByType.Add(GetKey(SketchType.Sketch, SketchOpeningMeasureType.OpeningDistanceFromeGround), "ic_opening_ground.png");

            // P2PMeasure
            _itemSymbolByType.Add(GetKey(SketchType.P2PMeasure, SketchMeasureType.Area), "ic_area.png");
            _itemSymbolByType.Add(GetKey(SketchType.P2PMeasure, SketchMeasureType.Circumference), "ic_area.png");
            _itemSymbolByType.Add(GetKey(SketchType.P2PMeasure, SketchMeasureType.Distance), "ic_dist.png");

           
        }

        #endregion

    }
}
