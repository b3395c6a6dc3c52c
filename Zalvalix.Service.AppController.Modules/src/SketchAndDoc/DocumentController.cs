/*
 * Manages document places and the scenes attached to them for the active document, delegating
 * drawing and undo history to a DocumentDrawController it creates itself. The draw controller,
 * ISketchService, DataContext and IDistoFileService are shared state across all methods. Attaching
 * or detaching a scene first pushes a memento onto the draw controller's stack, so Undo can later
 * reverse the scene change through the sketch service before the draw controller restores its own
 * state. Missing places can be generated from the sketch's lines, and view bounds come from the
 * active layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Core.DistoMath;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class DocumentController
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DocumentController));

        private readonly DocumentDrawController _documentDrawController;

        private readonly ISketchService _sketchService;
        private readonly DataContext _dataContext;
        private readonly IDistoFileService _fileService;

        public DocumentController(DataContext dataContext, DrawingSketchModel drawingSketchModel, ISketchService sketchService, IDistoFileService distoFileService)
        {
            _fileService = distoFileService;
            _dataContext = dataContext;
            _sketchService = sketchService;
            // The draw controller is owned by this instance and built from the same data context
            // and sketch service, so both act on the same document.
            _documentDrawController = new DocumentDrawController(dataContext, sketchService, drawingSketchModel);
        }

        public void Initialize()
        {
            // Forwards to the draw controller's initialization; nothing else is prepared here.
            _documentDrawController.Initalize();
        }

        public DocumentDrawController DocumentDrawController { get { return _documentDrawController; } }

        public bool IsPlacingPlace()
        {
            return _documentDrawController.IsPlaceingPlace;
        }

        // Workaround for sketches that have no documentPlaces.

        public void BuildDocumentPlacesByActivSketch()
        {
            // Nothing happens unless the active document has both a document and a sketch.
            if (_dataContext.ActiveDocument.Document != null && _dataContext.ActiveDocument.Sketch != null)
            {
                var document = _dataContext.ActiveDocument.Document;

                var sketch = document.Sketch;

                var placesToAdd = new List<DocumentPlace>();

                // Each polyline of every polygon gets at most one generated place; lines already
                // referenced by a place's LineId are skipped.
                foreach (var polygon in sketch.Polygons)
                    foreach (var sketchLine in polygon.PolyLines)
                    {
                        var firstOrDefault = document.Places.FirstOrDefault(p => p.LineId != null && p.LineId.Equals(sketchLine.Id));
                        if (firstOrDefault != null)
                        {
                            continue;
                        }

                        // Start and end points are converted with the active sketch's coordinate
                        // converter before the midpoint is taken, so the new place is positioned
                        // in converted coordinates.
                        var converter = _dataContext.ActiveDocument.Sketch.GetCoordinateConverter();
                        var sketchLineCenterPoint = LineCalculationHelper.GetSketchLineCenterPoint(converter.Convert(sketchLine.StartPoint), converter.Convert(sketchLine.EndPoint));

                        // A generated place sits at the middle of its line (PositionOnLine 0.5) on
                        // the Inside side.
                        var newDocPlace = new DocumentPlace
                        {
                            PositionOnLine = 0.5,
                            Position = new Point2D(sketchLineCenterPoint.X, sketchLineCenterPoint.Y),
                            LineId = sketchLine.Id,
                            Type = PlacePositionType.Inside
                        };
                        placesToAdd.Add(newDocPlace);
                    }

                // All new places are sent in one AddUpdateDocumentPlaces call, and only when at
                // least one was created.
                if (placesToAdd.Any())
                {
                    _sketchService.AddUpdateDocumentPlaces(placesToAdd);
                }
            }
        }

        public bool AddSceneFromGalleryToPlace(DocumentPlace place, Scene scene, DistoFile sceneFile)
        {
            // A file whose content is not DocumentAndScenes is converted before the scene is
            // attached.
            if (_dataContext.File.Content != DistoFileContents.DocumentAndScenes)
            {
                _sketchService.ConvertToDocument(_dataContext.File);
            }

            if (sceneFile == null)
            {
                throw new NullReferenceException("AddSceneToPlace: SceneFile is null!");
            }

            // The memento is pushed before the move so that, if the move fails, Undo pops this
            // same AddedScene entry and unwinds it.
            _documentDrawController.StoreMemento(new PlaceSceneKeyValue<DocumentPlace, IdType>(place, scene.Id), StoreMementoOperation.AddedScene);

            if (!_sketchService.MoveSceneToDocumentPlace(place, scene, sceneFile))
            {
                // Undo looks up the place by Id and a reference with this scene Id; if the failed
                // move left no reference, it only logs a warning and then restores the draw
                // controller's state.
                Undo();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Detaches a scene from the draw controller's selected place and records a RemovedScene
        /// memento; a null reference does nothing.
        /// </summary>
        public void DetachSceneFromCurrentPlace(SceneReference reference)
        {
            try
            {
                if (reference != null)
                {
                    var documentPlace = DocumentDrawController.SelectedPlace;
                    // The memento is stored even when the selected place turns out not to hold
                    // this scene.
                    DocumentDrawController.StoreMemento(new PlaceSceneKeyValue<DocumentPlace, IdType>(documentPlace, reference.SceneId), StoreMementoOperation.RemovedScene);

                    if (documentPlace.SceneReferences.Any(r => r.SceneId.Equals(reference.SceneId)))
                    {
                        // Detaches only when the place holds a reference with the same SceneId,
                        // then redraws the place.
                        _sketchService.DetachSceneFromDocumentPlace(documentPlace, reference, true);
                        DocumentDrawController.UpdatePlace(documentPlace);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so callers get no failure signal.
                Logger.Error("Failed to delete scene", e);
            }
        }

        public void Undo()
        {
            // With an empty undo stack, Undo does nothing at all.
            if (DocumentDrawController.GetUndoStackSize > 0)
            {
                var document = DocumentDrawController.UndoMemento();

                // Scene-level reversal runs only when the memento has a current scene with a place
                // and a SceneId; otherwise only the draw controller's undo below runs.
                if (document?.CurrentScene?.DocumentPlace != null && document.CurrentScene?.SceneId != null)
                {
                    if (document.StoreMementoOperation == StoreMementoOperation.AddedScene)
                    {
                        var placeScene = document.CurrentScene;
                        // The place is found again by Id in the file's document, so the change is
                        // made to the live place rather than to the memento's copy.
                        var reversedDocumentPlace =
                            _dataContext.File.Document.Places.FirstOrDefault(p => p.Id.Equals(placeScene.DocumentPlace.Id));

                        if (reversedDocumentPlace != null)
                        {
                            var reversedSceneReference =
                                reversedDocumentPlace.SceneReferences.FirstOrDefault(
                                    sceneReference => sceneReference.SceneId.Equals(placeScene.SceneId));
                            if (reversedSceneReference != null)
                            {
                                // Reverses an attach by detaching the reference; false is passed
                                // here where the user-triggered detach passes true.
                                _sketchService.DetachSceneFromDocumentPlace(reversedDocumentPlace,
                                    reversedSceneReference, false);
                            }
                            else
                            {
                                Logger.Warn("Undo Document AddedScene: Can't find sceneReference from memento");
                            }
                        }
                        else
                        {
                            Logger.Warn("Undo Document AddedScene: Can't find documentPlace from memento");
                        }
                    }
                    else if (document.StoreMementoOperation == StoreMementoOperation.RemovedScene)
                    {
                        var placeScene = document.CurrentScene;
                        var reversedDocumentPlace =
                            _dataContext.File.Document.Places.FirstOrDefault(p => p.Id.Equals(placeScene.DocumentPlace.Id));

                        if (reversedDocumentPlace != null)
                        {
                            // The reference is searched on the place held by the memento, where it
                            // was recorded before the detach, not on the live place.
                            var reversedSceneReference =
                                placeScene.DocumentPlace.SceneReferences.FirstOrDefault(
                                    sceneReference => sceneReference.SceneId.Equals(placeScene.SceneId));
                            if (reversedSceneReference != null)
                            {
                                // The scene file is reloaded by its CmiFileName, and its first
                                // scene is moved back onto the live place.
                                var file = _fileService.LoadDistoFileForName(reversedSceneReference.CmiFileName);
                                _sketchService.MoveSceneToDocumentPlace(reversedDocumentPlace, file.Scenes.FirstOrDefault(), file);
                            }
                            else
                            {
                                Logger.Warn("Undo Document RemovedScene: Can't find sceneReference from memento");
                            }
                        }
                        else
                        {
                            Logger.Warn("Undo Document RemovedScene: Can't find documentPlace from memento");
                        }
                    }

                }
                // Always called once the stack was non-empty, whether or not a scene change was
                // reversed, so the draw controller restores its state from the popped memento.
                _documentDrawController.Undo(document);
            }
        }

        public ViewArea CalculateViewBounds()
        {
            // The padded 2D bounding box of the active layer becomes the view area, passed as
            // MinX, MaxX, MinY, MaxY in that order.
            var bb = _documentDrawController.ActiveLayer.GetPaddedBoundingBox2D(false);
            var viewArea = new ViewArea(bb.MinX, bb.MaxX, bb.MinY, bb.MaxY);
            return viewArea;
        }
    }
}
