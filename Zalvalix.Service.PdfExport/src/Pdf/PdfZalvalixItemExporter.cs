/*
 * Builds the measurement table for a list of item containers. First it fills a dictionary that
 * maps container-and-item keys to symbol image file names, then it has TableFactoryDisto create
 * the table and appends that table to the shared document. Keys come from the base class GetKey
 * overloads, so entries read like "Volume_Length" or "P2PArea_SlopeDistance". The loaders have to
 * run before CreateDistoTable, because the factory reads the dictionary it was given in the
 * constructor.
 */
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.Styles.Appearance;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Service.PdfExport.Pdf.Drawing;
using Zalvalix.Service.PdfExport.Pdf.Tables;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Zalvalix.Service.PdfExport.Pdf
{
    public class PdfZalvalixItemExporter : PdfExporterBase
    {
        /// <summary>
        /// Maps "&lt;ContainerType&gt;_&lt;item or result type&gt;" to an image file name; several
        /// keys share a file, such as ic_dist.png or dist.png.
        /// </summary>
        private readonly Dictionary<string, string> _itemSymbolByType;
        private readonly TableFactoryDisto _zalvalixFactory;

        public PdfZalvalixItemExporter(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization, IExportGeoProvider geoProvider, DrawingContext context, PdfContext pdfContext, ILogger logger)
            : base(textLocalization, numberLocalization, geoProvider, context, pdfContext, logger)
        {
            // The factory receives this same dictionary instance, so symbols loaded later in
            // GetZalvalixMeasurementReport are visible to it when the table is built.
            _itemSymbolByType = new Dictionary<string, string>();
            _zalvalixFactory = new TableFactoryDisto(textLocalization, numberLocalization, this, pdfContext.ResourceManager, _itemSymbolByType, Logger);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so a second call on the same instance fails in
        /// the first loader; each instance builds one report. Within one call the five loaders
        /// write keys with distinct names, because every key starts with its container and no
        /// container repeats an item.
        /// </summary>
        internal void GetZalvalixMeasurementReport(IList<DistoItemContainer> items)
        {
            LoadZalvalixItemSymbolsForVolume();
            LoadZalvalixItemSymbolsForArea();
            LoadZalvalixItemSymbolsForDistance();
            LoadZalvalixItemSymbolsForP2PDistance();
            LoadZalvalixItemSymbolsForP2PArea();

            // The items go to the factory unchanged; this class neither filters nor reads them.
            Document.Add(_zalvalixFactory.CreateDistoTable(items));
        }

        #region ZalvalixItem symbol

        /// <summary>
        /// Mixes measured items (length, height, width) with calculated results (volume, ground
        /// area, circumference, wall surface), each with its own symbol.
        /// </summary>
        private void LoadZalvalixItemSymbolsForVolume()
        {
            _itemSymbolByType.Add(GetKey(ContainerType.Volume, DistoItemType.Length), "ic_vol_length.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Volume, DistoItemType.Height), "ic_vol_height.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Volume, DistoItemType.Width), "ic_vol_width.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Volume, CalcResultType.Volume), "ic_vol_vol.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Volume, CalcResultType.GroundArea), "ic_vol_area.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Volume, CalcResultType.Circumference), "ic_vol_circ.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Volume, CalcResultType.WallSurface), "ic_vol_wa.png");
        }

        private void LoadZalvalixItemSymbolsForArea()
        {
            _itemSymbolByType.Add(GetKey(ContainerType.Area, DistoItemType.Length), "ic_area_length.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Area, DistoItemType.Width), "ic_area_width.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Area, CalcResultType.Area), "ic_area_area.png");
            _itemSymbolByType.Add(GetKey(ContainerType.Area, CalcResultType.Circumference), "ic_area_circ.png");
        }

        /// <summary>
        /// Besides plain distance this loader covers the indirect-height and online-distance
        /// containers, and three of those reuse ic_dist.png.
        /// </summary>
        private void LoadZalvalixItemSymbolsForDistance()
        {
            _itemSymbolByType.Add(GetKey(ContainerType.Distance, DistoItemType.Length), "ic_dist.png");
            _itemSymbolByType.Add(GetKey(ContainerType.INDIRECT_HEIGHT, CalcResultType.HorizontalDistance), "ic_horizontal.png");
            _itemSymbolByType.Add(GetKey(ContainerType.INDIRECT_HEIGHT_2M, CalcResultType.INDIRECT_HEIGHT_2M_CULMINATE), "ic_dist.png");
            _itemSymbolByType.Add(GetKey(ContainerType.INDIRECT_HEIGHT_3M, CalcResultType.INDIRECT_HEIGHT_3M_CULMINATE), "ic_dist.png");
            _itemSymbolByType.Add(GetKey(ContainerType.ONLINE_DISTANCE, CalcResultType.ONLINE_DISTANCE_ALPHA), "ic_dist.png");
        }

        /// <summary>
        /// Both measured points share dist.png; only the calculated slope distance has its own
        /// symbol.
        /// </summary>
        private void LoadZalvalixItemSymbolsForP2PDistance()
        {
            _itemSymbolByType.Add(GetKey(ContainerType.P2PDistance, DistoItemType.LASER_P2P_DISTANCE_P0), "dist.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PDistance, DistoItemType.LASER_P2P_DISTANCE_P1), "dist.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PDistance, CalcResultType.SlopeDistance), "dist_slope.png");
        }

        /// <summary>
        /// Reuses the P2PDistance file names for the two measured points and the slope distance,
        /// then adds one symbol each for the P2 to P5 and Pn results and area.png for the area.
        /// </summary>
        private void LoadZalvalixItemSymbolsForP2PArea()
        {
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, DistoItemType.LASER_P2P_AREA_P0), "dist.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, DistoItemType.LASER_P2P_AREA_P1), "dist.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, CalcResultType.SlopeDistance), "dist_slope.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, CalcResultType.P2PAreaP2), "ic_laser_p2p_area_p2.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, CalcResultType.P2PAreaP3), "ic_laser_p2p_area_p3.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, CalcResultType.P2PAreaP4), "ic_laser_p2p_area_p4.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, CalcResultType.P2PAreaP5), "ic_laser_p2p_area_p5.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, CalcResultType.P2PAreaPn), "ic_laser_p2p_area_pn.png");
            _itemSymbolByType.Add(GetKey(ContainerType.P2PArea, CalcResultType.Area), "area.png");
        }
        #endregion
    }
}
