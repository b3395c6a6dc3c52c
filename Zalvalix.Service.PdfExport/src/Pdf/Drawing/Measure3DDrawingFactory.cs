/*
 * Builds the PDF drawing for a 3D measurement as a single JPEG photo scaled onto the page, not as
 * drawn sketch geometry. Draw ignores the sketch and the places. It loads the image from the
 * JpgImage bytes, derives the scaling factor and scaled limit box, zeroes the context offsets, and
 * sizes the content to that box. DrawLayout works differently: it draws the sketch layout twice,
 * first with a scaling from the sketch bounding box and then with one recomputed from
 * SketchPaperBox.
 */
using System;
using System.IO;
using Apitron.PDF.Kit.FixedLayout;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Drawing
{
    public class Measure3DDrawingFactory : DrawingFactory
    {
        private readonly JpgImage _jpgImage;

        internal Measure3DDrawingFactory(
            IBasicNumberLocalization numberLocalization,
            ResourceManager resourceManager,
            ICoordinateConverter coordinateConverter,
            DrawingContext drawingContext,
            ExportValues exportValues,
            ICalculatorFactory calculatorFactory,
            ILogger logger,
            JpgImage jpgImage,
            ExportConfig exportConfig) : base(
            numberLocalization,
            resourceManager,
            coordinateConverter,
            drawingContext,
            exportValues,
            calculatorFactory,
            exportConfig,
            logger)
        {
            _jpgImage = jpgImage;
        }

        internal override FixedContent Draw(Sketch sketch, System.Collections.Generic.IList<DocumentPlace> documentPlaces, string name)
        {
            return Add3DPhoto(name);
        }

        internal override FixedContent DrawLayout(Sketch sketch, System.Collections.Generic.IList<DocumentPlace> documentPlaces, string name)
        {
            // The bounding box is requested with false, and only supplies the initial scaling for
            // the first pass.
            var sketchBoundinBox = sketch.GetBoundingBox2D(false);

            var initialScalingBox = SetInitialScaling(sketchBoundinBox);
           
            FixedContent fixedContent = InitializeDrawing(name, initialScalingBox);
            DrawLayoutContent(fixedContent, sketch, documentPlaces);
            // The second scaling is computed from SketchPaperBox after the first pass has drawn.
            // The first pass's content is then replaced by the redraw at the new scale.
            var paperScalingBox = CalcScaling(SketchPaperBox);
           
            fixedContent = InitializeDrawing(name, paperScalingBox);
            DrawLayoutContent(fixedContent, sketch, documentPlaces);

            return fixedContent;
        }

        private FixedContent Add3DPhoto(string name)
        {
            // Without image bytes there is nothing to draw, so the call fails rather than
            // returning empty content.
            if (_jpgImage == null)
            {
                throw new Exception("No jpg to draw! Set correct image");
            }
            var imageName = $"Measure3DImagePicture";

            var photo = GetImage(imageName, _jpgImage);
            // Must run before GetFixedContentWithImage, which reads the scaling factor and
            // LimitBox this call sets.
            SetLimitBox(photo);

            return GetFixedContentWithImage(name, imageName, photo);
        }

        private FixedContent GetFixedContentWithImage(string fixedContentName, string imageName, Image photo)
        {
            var scaledPictureWidth = photo.Width * Context.ScalingFactor;
            var scaledPictureHeight = photo.Height * Context.ScalingFactor;

            // The content's bounds are exactly the limit box's size, in points.
            var rect = new Boundary(0, 0, LimitBox.Width, LimitBox.Height, BoundaryUnits.Point);
            var layoutDrawing = new FixedContent(fixedContentName, rect);
            layoutDrawing.Content.SetDeviceNonStrokingColor(new [] {0d,0d,0d});
            layoutDrawing.Content.SetDeviceStrokingColor(new [] {1d,1d,1d});
            // Shifts drawing so the limit box's lower-left corner lands at the content origin,
            // letting the image be placed at (0, 0).
            layoutDrawing.Content.SetTranslation(-LimitBox.MinX, -LimitBox.MinY);

            layoutDrawing.Content.AppendImage(imageName, 0, 0, scaledPictureWidth, scaledPictureHeight);
            // Registered under the same name passed to AppendImage, so the reference in the
            // content stream resolves.
            ResourceManager.RegisterResource(photo);
            
            return layoutDrawing;
        }

        private Image GetImage(string imageName, JpgImage picture)
        {
            // The stream lives only for the Image constructor and is disposed when the block
            // exits.
            using (Stream imageStream = new MemoryStream(picture.Data))
            {
                return new Image(imageName, imageStream);
            }
        }
        
        private void SetLimitBox(Image picture)
        {
            // The box spans the image in pixels. For example, a 1000×800 picture with factor 0.5
            // gives a limit box from (0, 0) to (500, 400).
            var pictureBox = Box2D.Create(0, 0);
            pictureBox.AddPoint(new Point2D(picture.Width, picture.Height));

            Context.ScalingFactor = PdfResourceHelper.GetImageScalingFactor(picture);
            LimitBox.AddPoint(new Point2D(pictureBox.MinX * Context.ScalingFactor, pictureBox.MinY * Context.ScalingFactor));
            LimitBox.AddPoint(new Point2D(pictureBox.MaxX * Context.ScalingFactor, pictureBox.MaxY * Context.ScalingFactor));

            //zero to avoid unnecessary centering offset, because there is no scalebar in 3d drawing
            Context.OffsetX = 0;
            Context.OffsetY = 0;
            Context.CenteringOffsetX = 0;
            Context.CenteringOffsetY = 0;
        }
    }
}
