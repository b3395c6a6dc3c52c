/*
 * Lays out an A3 paper space for the export. The constructor derives a sketch-to-sheet scale
 * factor from the sketch bounding box. AddPaperSpace then loads a frame block, places it in paper
 * space, creates a layout and a viewport sized from that factor, and fills the frame's placeholder
 * texts with header data. SetActiveVPort separately sizes the model view. Every size passes
 * through the inherited Localize before it reaches the Teigha core.
 */
using System;
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.Common;
using Zalvalix.Service.CadExport.Helpers;
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.Service.CadExport.DwgExport.DwgFactory
{
    public class DwgPaperSpaceFactory : DimensionContainer
    {
        private const double BoundaryScaleConstant = 1.5;
        private const double VPortBoundaryScaleConstant = 2.5;

        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly IBasicTextLocalization _textLocalization;
        public TeighaPaperFormat PaperFormat { get; }
        /// <summary>
        /// The model height shown in the viewport. With a scale factor of 0.05, it is 1.5 / 0.05 =
        /// 30 times the layout height.
        /// </summary>
        public double SketchCutoutHeight => LayoutHeight * BoundaryScaleConstant / _scaleFactor;
        public double ViewPortWidth => LayoutWidth;
        public double ViewPortHeight => LayoutHeight;
        public double LayoutWidth => Localize(_layoutBox.Width);
        public double LayoutHeight => Localize(_layoutBox.Height);
        /// <summary>
        /// Because the format is fixed to A3 in the constructor, this compares A3 with itself,
        /// yields 1 and then applies Localize.
        /// </summary>
        public double PaperSpaceScaleFactor => Localize(CalcScalingFactor(GetLayoutBox(TeighaPaperFormat.A3), _layoutBox));
        private readonly ITeighaCore _teighaCore;
        private readonly Box2D _sketchBoundingBox;
        private readonly Box2D _layoutBox;
        private readonly double _scaleFactor;

        public DwgPaperSpaceFactory(ITeighaCore teighaCore, Box2D sketchBoundingBox, IBasicNumberLocalization numberLocalization,
            IBasicTextLocalization textLocalization) : base(numberLocalization)
        {
            _numberLocalization = numberLocalization;
            _textLocalization = textLocalization;
            _teighaCore = teighaCore;
            PaperFormat = TeighaPaperFormat.A3;
            _sketchBoundingBox = sketchBoundingBox;
            _layoutBox = GetLayoutBox(PaperFormat);
            _scaleFactor = CalcScalingFactor(_sketchBoundingBox, _layoutBox);
        }

        public void SetActiveVPort()
        {
            SetActiveVPort(Point3D.Origin);
        }
        public void SetActiveVPort(Point3D centerPoint)
        {
            // The active model view spans 2.5 times the sketch box in each direction, centered on
            // the given point (the origin by default).
            var width = Localize(_sketchBoundingBox.Width * VPortBoundaryScaleConstant);
            var height = Localize(_sketchBoundingBox.Height * VPortBoundaryScaleConstant);
            _teighaCore.SetActiveViewPort(centerPoint, width, height);
        }

        /// <summary>
        /// The placeholder values are gathered first. The frame block must be loaded before it is
        /// referenced and before its texts are substituted, which is why substitution runs last.
        /// </summary>
        public void AddPaperSpace(ExportHeaderInfo headerInfo)
        {
            var descriptions = GetDescriptions(headerInfo);
            var path = CadResourceHelper.GetDeployedResourcePath("PaperSpace.dxf");
            _teighaCore.LoadBlock(path, "Paper_Space_Frame", "0");
            _teighaCore.AddBlockRef(Point3D.Origin, 0, PaperSpaceScaleFactor, "Paper_Space_Frame", TeighaPlane.XYplane, _teighaCore.PaperSpaceName);
            _teighaCore.AddLayout("PaperSpaceLayout", LayoutWidth, LayoutHeight);
            _teighaCore.AddViewPort(Point3D.Origin, SketchCutoutHeight, "Top", Point3D.Origin, ViewPortWidth, ViewPortHeight);
            SubstituteTextInPaperSpaceFrame(descriptions);
        }

        private void SubstituteTextInPaperSpaceFrame(Dictionary<string, string> descriptions)
        {
            foreach (var kvp in descriptions)
            {
                _teighaCore.SubstituteText(kvp.Key, kvp.Value, "Paper_Space_Frame");
            }
        }

        /// <summary>
        /// Returns the sheet box for the format. Any format other than A3 or A4 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private Box2D GetLayoutBox(TeighaPaperFormat format)
        {
            switch (format)
            {
                case TeighaPaperFormat.A3:
                    return Box2D.Create(0.42, 0.297);
                case TeighaPaperFormat.A4:
                    return Box2D.Create(0.297, 0.21);
                default:
                    throw new ArgumentOutOfRangeException($"{PaperFormat} is not a valid Input!");
            }
        }

        /// <summary>
        /// Uses the larger of the two width and height ratios, so the scaled box fits in both
        /// directions. A sketch of 8.4 × 2.97 against 0.42 × 0.297 gives ratios 20 and 10, so the
        /// result is 1/20 = 0.05. A sketch box of zero size gives positive infinity, because the
        /// division is done in double.
        /// </summary>
        private double CalcScalingFactor(Box2D boudaryBox, Box2D limitBox)
        {
            var deltaX = boudaryBox.Width / limitBox.Width;
            var deltaY = boudaryBox.Height / limitBox.Height;
            return 1 / Math.Max(deltaX, deltaY);
        }

        /// <summary>
        /// Maps the frame placeholders "%1" to "%4" to the company name, the project name, a
        /// localized export-date line built from today's date, and the project address.
        /// </summary>
        private Dictionary<string, string> GetDescriptions(ExportHeaderInfo headerInfo)
        {
            return new Dictionary<string, string>
                    {
                        {"%1", headerInfo.UserData.UserCompanyName },
                        {"%2", headerInfo.FileData.ProjectName },
                        {"%3", _textLocalization.GetLocalizedText("export.dxf.exported_on", _numberLocalization.GetLocalizedDate(DateTime.Today)) },
                        {"%4", headerInfo.FileData.ProjectLocationAddress }
                    };
        }
    }
}
