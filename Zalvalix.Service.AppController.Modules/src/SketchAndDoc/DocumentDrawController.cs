/*
 * Routes touch input on one sketch layer (contact, no contact, long press, single tap, move) to a
 * DocumentPlaceBuilder, which the controller creates when needed. After each input,
 * UpdateActiveSketchAndLayers commits the builder's next state, raises BuilderStateChanged,
 * PositionChanged and ElementChanged, and, once the builder is complete, adds or updates the
 * document place through the sketch service. When the builder turns idle or complete, it is
 * swapped back to the shared empty builder and the layer selection is cleared. A DocumentMemento
 * of the active document is pushed onto an undo history before a place is added or removed and
 * when a move ends. SetupBinding and ReleaseBinding must be called in pairs so that data changes
 * rebuild the drawing model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class DocumentDrawController
    {
        public event EventHandler BuilderStateChanged;
        public event EventHandler ElementChanged;
        public event EventHandler PositionChanged;
        private readonly DataContext _dataContext;
        private readonly ISketchService _sketchService;
        private readonly DrawingSketchModel _model;
        private readonly DrawingSketchLayer _activeLayer;
        private DrawingSketchBuilder _activeBuilder;
        /// <summary>
        /// Set by every OnContact, even when no builder is active, and later passed to SingleMove
        /// as the origin of a drag.
        /// </summary>
        private World2DPoint _contactPosition;
        private double _longPressMoveRadius;
        private readonly MementoHistory<DocumentMemento> _undoStack;

        public DocumentDrawController(DataContext dataContext, ISketchService sketchService, DrawingSketchModel model)
        {
            _dataContext = dataContext;
            _sketchService = sketchService;
            _model = model;
         
            // Starts on the shared empty sentinel, so IsAnyBuilderActive is false until an input
            // or DrawDocumentPlace installs a real builder.
            _activeBuilder = DrawingSketchBuilder.SketchEmptyBuilder;
            _activeLayer = model.GetLayer(10);

            _undoStack = new MementoHistory<DocumentMemento>();
            _longPressMoveRadius = 0;
        }

        public DrawingSketchBuilder ActiveBuilder
        {
            get { return _activeBuilder; }
            set { _activeBuilder = value; }
        }

        public DrawingSketchLayer ActiveLayer
        {
            get { return _activeLayer; }
        }

        public bool ShowDefaultToolbar
        {
            // True when no builder is active, when the active builder sets NoCustomToolbar, or
            // when it is idle; for example, a busy place builder that has its own toolbar gives
            // false.
            get { return !(IsAnyBuilderActive && !_activeBuilder.NoCustomToolbar) || _activeBuilder.IsIdle; }
        }

        public double LongPressMoveRadius{get{return _longPressMoveRadius;} set{_longPressMoveRadius = value;}}

        public int GetUndoStackSize => _undoStack.GetHistoryCount();
               
        /// <summary>
        /// Starts placing a new place: the builder gets the current place count, which stays 0 when
        /// there is no active document, plus the sketch's coordinate converter, and the state is
        /// committed at once.
        /// </summary>
        public void DrawDocumentPlace()
        {
            var currentPlaceCount = 0;
            if (_dataContext.ActiveDocument.Document != null)
            {
                currentPlaceCount = _dataContext.ActiveDocument.Document.Places.Count;
            }
            _activeBuilder = new DocumentPlaceBuilder(currentPlaceCount, _dataContext.ActiveDocument.Sketch.GetCoordinateConverter());
            UpdateActiveSketchAndLayers();
        }

        public void Initalize()
        {
            _activeBuilder = DrawingSketchBuilder.SketchEmptyBuilder;
            _activeLayer.ClearSelection();
        }

        /// <summary>
        /// Runs after every input: it finishes a completed builder, commits the builder's pending
        /// state with the four notification callbacks, then falls back to the empty builder when
        /// idle or complete.
        /// </summary>
        private void UpdateActiveSketchAndLayers()
        {
            if (_activeBuilder.IsComplete)
            {
                // Done runs before DocumentPlace is read, so the builder finalises its place
                // first.
                _activeBuilder.Done();
                if (IsDocumentPlaceBuilderActive)
                {
                    var place = ((DocumentPlaceBuilder)_activeBuilder).DocumentPlace;

                    // A drawing place without a model Place is newly drawn and gets added; one
                    // that has a model Place was moved and gets updated.
                    if (place.Place == null)
                    {
                        AddDocumentPlace(place);
                    }
                    else
                    {
                        UpdateDocumentPlace(place);
                    }
                }
            }

            if (IsAnyBuilderActive)
            {
                _activeBuilder.StateManager.CommitNextState(NotifyActiveBuilderStateChanged, NotifyPositionChanged, NotifyElementChanged, () => _activeLayer.NotifyLayerChanged());
            }

            // Reached even after the place is stored, so a completed builder never stays active
            // into the next input.
            if (_activeBuilder.IsIdle || _activeBuilder.IsComplete)
            {
                _activeBuilder = DrawingSketchBuilder.SketchEmptyBuilder;
                _activeLayer.ClearSelection();
            }
        }

        public bool IsDocumentPlaceBuilderActive
        {
            // Exact type comparison, so a subclass of DocumentPlaceBuilder would not count; the
            // null-conditional makes a null builder give false.
            get { return _activeBuilder?.GetType() == typeof(DocumentPlaceBuilder); }
        }

        public bool IsAddDocumentPlaceActive
        {
            get { return IsDocumentPlaceBuilderActive && ((DocumentPlaceBuilder)_activeBuilder).State == DocumentPlaceBuilder.DocumentPlaceBuilderState.PlaceDocumentPlace; }
        }

        public bool IsDocumentPlaceShortSelected
        {
            get { return IsDocumentPlaceBuilderActive && ((DocumentPlaceBuilder)_activeBuilder).State == DocumentPlaceBuilder.DocumentPlaceBuilderState.ShortSelected; }
        }

        public bool IsDocumentPlaceLongSelected
        {
            get { return IsDocumentPlaceBuilderActive && ((DocumentPlaceBuilder)_activeBuilder).State == DocumentPlaceBuilder.DocumentPlaceBuilderState.LongSelected; }
        }

        public bool IsDocumentPlaceInMove
        {
            get { return IsDocumentPlaceBuilderActive && ((DocumentPlaceBuilder)_activeBuilder).IsInMove; }
        }

        public bool IsPlaceingPlace
        {
            get { return IsDocumentPlaceBuilderActive && ((DocumentPlaceBuilder)_activeBuilder).IsDocumentPlaceIconSelected; }
        }

        public bool PlaceHasScenes
        {
            get
            {
                if (!IsDocumentPlaceBuilderActive) return false;
                var drawingDocumentPlace = ((DocumentPlaceBuilder)_activeBuilder).DocumentPlace;
                // False when no place builder is active, when it has no drawing place, or when
                // that place has no model Place behind it.
                return drawingDocumentPlace?.Place != null && drawingDocumentPlace.Place.SceneReferences.Any();
            }
        }

        public DocumentPlace SelectedPlace
        {
            get
            {
                if (!IsDocumentPlaceBuilderActive) return null;

                var drawingDocumentPlace = ((DocumentPlaceBuilder)_activeBuilder).DocumentPlace;
                if (drawingDocumentPlace != null && drawingDocumentPlace.Place != null)
                {
                    return drawingDocumentPlace.Place;
                }
                return null;
            }
        }

        /// <summary>
        /// Reference comparison with the sentinel instance, not a state check; an idle real builder
        /// still counts as active.
        /// </summary>
        public bool IsAnyBuilderActive => _activeBuilder != DrawingSketchBuilder.SketchEmptyBuilder;

        /// <summary>
        /// Builds a new model place from the drawn one, records an undo memento and hands the place
        /// to the service.
        /// </summary>
        private void AddDocumentPlace(DrawingDocumentPlace place)
        {
            var documentPlace = new DocumentPlace();
            try
            {
                if (place.Line != null)
                {
                    //snaps a placed Doc-Place onto the nearest line
                    var closestPoint = SketchLineCalculationHelper.GetTouchPointOnLine(place.Line, place.Position);
                    var point = new Zalvalix.Core.DistoMath.Point2D(closestPoint.X, closestPoint.Y);
                    var lineLength = SketchLineCalculationHelper.CalculateLineLength(place.Line.StartPoint.Position, closestPoint);
                    // Fraction along the line; for example, a snap point 2 units from the start on
                    // a line with a projected length of 8 gives 0.25.
                    var pct = lineLength / place.Line.ProjectedLength;
                    documentPlace.SetLinePosition(place.Line.SketchLine, point, pct, type: place.Type);
                }
                else
                {
                    // Without a line the place is detached and positioned freely at the drawn
                    // coordinates.
                    documentPlace.DetachPlaceholder();
                    documentPlace.Position = new Core.DistoMath.Point2D(place.Position.X, place.Position.Y);
                }

            }
            catch (Exception e)
            {
                Logger.Error("Cannot parse the root element of the line (a polygon): " + e.Message);
            }
            // Reached even when positioning threw and was only logged, so a memento is stored and
            // the place is still sent to the service.
            StoreMemento();
            _sketchService.AddUpdateDocumentPlace(documentPlace);
        }

        /// <summary>
        /// Writes the builder's position back into the existing model place; unlike
        /// AddDocumentPlace, it stores no memento and uses the raw position on the line rather than
        /// a snapped touch point.
        /// </summary>
        private void UpdateDocumentPlace(DrawingDocumentPlace place)
        {
            var documentPlace = place.Place;
            if (place.Line != null)
            {
                var p = new Core.DistoMath.Point2D(place.Position.X, place.Position.Y);
                var pct = LineCalculationHelper.GetPositionOnLine(p, place.Line.SketchLine);

                documentPlace.SetLinePosition(place.Line.SketchLine, p, pct, type: place.Type);
            }
            else
            {
                documentPlace.SetFloatingPosition(place.Position.X, place.Position.Y);
            }

            _sketchService.AddUpdateDocumentPlace(documentPlace);
        }

        /// <summary>
        /// Deletes only when the builder's root element is a drawing place backed by a model place,
        /// storing a memento first. The update still runs either way, so a finished builder is
        /// reset.
        /// </summary>
        public void Remove()
        {
            if (IsAnyBuilderActive)
            {
                var place = _activeBuilder.RootElement as DrawingDocumentPlace;
                if (place?.Place != null)
                {
                    StoreMemento();
                    _activeBuilder.Remove();
                    _sketchService.RemoveDocumentPlace(place.Place);
                    _activeLayer.ClearSelection();
                }

                UpdateActiveSketchAndLayers();
            }
        }        

        /// <summary>
        /// Feeds a touch-down to the place builder, together with the touched layer elements
        /// resolved from their ids; errors are logged, not thrown.
        /// </summary>
        public void OnContact(string[] elements, World2DPoint position)
        {
            _contactPosition = position;
            if (IsAnyBuilderActive)
            {
                if (IsDocumentPlaceBuilderActive)
                {
                    try
                    {
                        var el = _activeLayer.Elements.GetElements(elements);
                        var ec = new ElementCollection(el);
                        ((DocumentPlaceBuilder)_activeBuilder).Contact(position, ec);
                        UpdateActiveSketchAndLayers();
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Not able to update documentplace builder OnContact Method ",e);

                    }
                }
            }
        }

        /// <summary>
        /// Ends a drag: only when the place builder is moving does it store a memento, then pass
        /// the release position, the touched elements and all polygons on the layer to the builder.
        /// </summary>
        public void OnNoContact(string[] elements, World2DPoint position)
        {
            if (!_activeBuilder.IsIdle)
            {
                if (IsDocumentPlaceInMove)
                {
                    try
                    {
                        StoreMemento();
                        var el = _activeLayer.Elements.GetElements(elements);
                        var ec = new ElementCollection(el);
                        var pla = _activeLayer.Elements.GetElements<DrawingSketchPolygon>();

                        ((DocumentPlaceBuilder)_activeBuilder).NoContact(position, ec, pla);
                        UpdateActiveSketchAndLayers();
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Not able to update documentplace builder OnNoContact Method ",e);
                    }
                }
            }
        }

        /// <summary>
        /// A long press replaces any current builder with a fresh one, but only when the pressed
        /// elements include a drawing place.
        /// </summary>
        public void OnLongPress(string[] elements, World2DPoint position)
        {
            var el = _activeLayer.Elements.GetElements(elements);
            var ec = new ElementCollection(el);
            var dp = ec.GetElements<DrawingDocumentPlace>();
            if (dp.Any())
            {
                _activeBuilder = new DocumentPlaceBuilder(_dataContext.ActiveDocument.Sketch.GetCoordinateConverter());
                _activeBuilder.LongPress(elements, ec, position);
                UpdateActiveSketchAndLayers();
            }
        }

        /// <summary>
        /// A tap goes to the current builder if it is active and not idle, assuming it is a
        /// DocumentPlaceBuilder (failures are logged). Otherwise a fresh builder is created only
        /// when a drawing place was hit. The update always runs.
        /// </summary>
        public void OnSingleTap(string[] elements, World2DPoint position)
        {
            var el = _activeLayer.Elements.GetElements(elements);
            var ec = new ElementCollection(el);
            var lines = _activeLayer.Elements.GetElements<DrawingSketchPolygon>();
            var dp = ec.GetElements<DrawingDocumentPlace>();

            if (IsAnyBuilderActive && !_activeBuilder.IsIdle)
            {
                try
                {                    
                    ((DocumentPlaceBuilder) _activeBuilder).SingleTap(elements, ec, position, lines);
                }
                catch (Exception e)
                {
                    Logger.Error("Not able to update documentPlace builder OnSingleTap Method ", e);
                }
            }
            else
            {
                if (dp.Any())
                {
                    _activeBuilder = new DocumentPlaceBuilder(_dataContext.ActiveDocument.Sketch.GetCoordinateConverter());
                    ((DocumentPlaceBuilder) _activeBuilder).SingleTap(elements, ec, position, lines);
                }
            }

            UpdateActiveSketchAndLayers();
        }

        /// <summary>
        /// Both checks are evaluated in turn within one call. A long-selected place first gets a
        /// contact on itself; if the committed state then reports a move, the second block drags it
        /// from _contactPosition in the same call.
        /// </summary>
        public void OnSingleMove(World2DPoint position)
        {
            if (IsAnyBuilderActive && !_activeBuilder.IsIdle)
            {
                // Read before the first block, so the second block uses the same drawing place
                // even after the builder's state has changed.
                var dp = ((DocumentPlaceBuilder)_activeBuilder).DocumentPlace;

                if (IsDocumentPlaceBuilderActive && IsDocumentPlaceLongSelected)
                {
                    _activeLayer.UpdateVisibility(dp, false);
                    ((DocumentPlaceBuilder) _activeBuilder).Contact(position, new ElementCollection() {dp});
                    UpdateActiveSketchAndLayers();
                }
                if (IsDocumentPlaceBuilderActive && IsDocumentPlaceInMove)
                {
                    try
                    {  
                        _activeLayer.UpdateVisibility(dp, true);
                        _activeBuilder.SingleMove(position, _contactPosition);
                        UpdateActiveSketchAndLayers();
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Not able to update document place builder OnSingleMove Method ",e);
                    }
                }
            }
        }

        private void NotifyActiveBuilderStateChanged()
        {
            BuilderStateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyElementChanged()
        {
            ElementChanged?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyPositionChanged()
        {
            PositionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builder errors are logged, and the update is skipped when Done throws.
        /// </summary>
        public void Done()
        {
            if (IsAnyBuilderActive)
            {
                try
                {
                    _activeBuilder.Done();
                    UpdateActiveSketchAndLayers();
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to set controller done", e);
                }
            }
        }

        public void Cancel()
        {
            if (IsAnyBuilderActive)
            {
                _activeBuilder.Cancel();
                UpdateActiveSketchAndLayers();
            }
        }

        /// <summary>
        /// Same result as PlaceHasScenes, but taken from the builder's RootElement instead of the
        /// place builder's DocumentPlace.
        /// </summary>
        public bool CurrentPlaceContainsScenes()
        {
            if (IsAnyBuilderActive)
            {
                var place = _activeBuilder.RootElement as DrawingDocumentPlace;
                if (place != null && place.Place != null)
                {
                    return place.Place.SceneReferences.Count > 0;
                }
            }
            return false;
        }

        #region Bindings

        /// <summary>
        /// Each call adds another handler, so repeated setup without ReleaseBinding makes every
        /// data change rebuild the model more than once.
        /// </summary>
        public void SetupBinding()
        {
            _dataContext.DataChanged += OnDataChanged;
        }

        public void ReleaseBinding()
        {
            _dataContext.DataChanged -= OnDataChanged;
        }

        private void OnDataChanged(object sender, DataChangeEventArgs e)
        {
            UpdateModel();
        }

        /// <summary>
        /// Does nothing when there is no active document; otherwise it wraps the document and its
        /// sketch and pushes them into the drawing model.
        /// </summary>
        internal void UpdateModel()
        {
            if (_dataContext.ActiveDocument.Document != null)
            {
                var document = new SketchDocument(_dataContext.ActiveDocument.Document, _dataContext.ActiveDocument.Sketch);
                _model.Update(document, false, false);
            }
        }

        #endregion
        /// <summary>
        /// Returns the same value as SelectedPlace.
        /// </summary>
        public DocumentPlace GetSelectedPlace()
        {
            if (!IsDocumentPlaceBuilderActive) return null;
            return ((DocumentPlaceBuilder)_activeBuilder).DocumentPlace?.Place;
        }

        private static readonly Zalvatia.Framework.Logging.ILogger Logger = Zalvatia.Framework.Logging.LogManager.GetLogger(typeof(DocumentDrawController));

        /// <summary>
        /// A null memento sends a null document to the service; afterwards listeners are told that
        /// the elements and the builder state changed.
        /// </summary>
        public void Undo(DocumentMemento memento)
        {
            _sketchService.UndoDocument(memento?.Document);
            RefreshEditLayer();
            NotifyActiveBuilderStateChanged();
        }
        /// <summary>
        /// Passes an empty place/scene pair, so the stored memento has no CurrentScene.
        /// </summary>
        public void StoreMemento()
        {
            StoreMemento(new PlaceSceneKeyValue<DocumentPlace, IdType>());
        }
        public void StoreMemento(PlaceSceneKeyValue<DocumentPlace, DataModel.Common.DistoFileModel.IdType> currentAddedOrRemovedScene, StoreMementoOperation operation = StoreMementoOperation.None)
        {
            var docMemento = new DocumentMemento
            {
                Document = _dataContext.ActiveDocument.Document,
                StoreMementoOperation = operation
            };
            // CurrentScene is set only when both the place and the scene id are present; otherwise
            // it is left unset.
            if (currentAddedOrRemovedScene.DocumentPlace != null && currentAddedOrRemovedScene.SceneId != null)
            {
                docMemento.CurrentScene = currentAddedOrRemovedScene;
            }
            _undoStack.StoreMemento(docMemento);
        }
        public void ResetUndoStack()
        {
            _undoStack.ClearHistory();
        }

        public void RefreshEditLayer()
        {
            NotifyElementChanged();
        }

        /// <summary>
        /// Returns whatever the history's UndoMemento yields, for the caller to pass into Undo.
        /// </summary>
        public DocumentMemento UndoMemento()
        {
            return _undoStack.UndoMemento();
        }

        /// <summary>
        /// Rebuilds the builder around the given place, keeping the selected drawing place's
        /// polygon index, line, direction and selection state, and its index in the file's place
        /// list.
        /// </summary>
        public void UpdatePlace(DocumentPlace place)
        {
            var currentSelectedElement = _activeBuilder.SelectedElement;
            var oldPlace = currentSelectedElement as DrawingDocumentPlace;
            if (oldPlace != null)
            {
                // First throws if no place in the file has the selected place's id.
                var currentDocPlace = _dataContext.File.Document.Places.First(documentPlace => documentPlace.Id.Equals(oldPlace.Place.Id));
                var index = _dataContext.File.Document.Places.IndexOf(currentDocPlace);

                // A place without scene references leaves the current builder unchanged.
                if (!place.SceneReferences.Any())
                {
                    return;
                }

                DocumentPlaceBuilder.DocumentPlaceBuilderState state;

                if (IsDocumentPlaceLongSelected)
                {
                    state = DocumentPlaceBuilder.DocumentPlaceBuilderState.LongSelected;
                }
                else if (IsDocumentPlaceShortSelected)
                {
                    state = DocumentPlaceBuilder.DocumentPlaceBuilderState.ShortSelected;
                }
                else
                {
                    // Only a long-selected or short-selected place can be rebuilt; any other
                    // builder state throws.
                    throw new InvalidOperationException("Placeholder is not selected");
                }
                _activeBuilder = new DocumentPlaceBuilder(index, oldPlace.PolygonIndex, place, oldPlace.Line,oldPlace.Direction,state, _dataContext.ActiveDocument.Sketch.GetCoordinateConverter());

                UpdateActiveSketchAndLayers();
            }
        }
    }
}
