/*
 * Lets the user place a document marker on a sketch, select an existing one with a tap or long
 * press, and drag it to a new spot. The touch handlers SingleTap, LongPress, Contact, SingleMove
 * and NoContact move a small state machine forward through SetState. SetState writes the state
 * manager's NextState and sets the Selected flag on everything in _elements. SetPlacePosition does
 * the positioning: it snaps the place onto the first tapped sketch line, taking the direction from
 * the polygon that owns that line, and otherwise leaves the place floating. The base overloads of
 * SingleTap, Contact and NoContact always throw, so callers must use the overloads that take
 * element collections and polygons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrenex.Api.Service;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Core.DistoMath;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class DocumentPlaceBuilder : DrawingSketchBuilder
    {
        /// <summary>
        /// Selection states: PlaceDocumentPlace waits for the tap that positions a new place;
        /// ShortSelected and LongSelected come from a tap and a long press; Moving lasts while
        /// dragging; Complete follows a placement or drop; Idle means nothing is active.
        /// </summary>
        public enum DocumentPlaceBuilderState
        {
            PlaceDocumentPlace,
            ShortSelected,
            LongSelected,
            Moving,
            Complete,
            Idle
        }

        /// <summary>
        /// The place being created or edited; it stays null after the converter-only constructor
        /// until a selection assigns it.
        /// </summary>
        private DrawingDocumentPlace _place;
        private readonly BuilderStateManager<DocumentPlaceBuilderState> _stateManager;
        /// <summary>
        /// Working set whose Selected flags SetSelection toggles; outside code sees it through
        /// Elements only while neither idle nor complete.
        /// </summary>
        private readonly ElementCollection _elements = new ElementCollection();
        /// <summary>
        /// Set in the ShortSelected, LongSelected and Moving branches of SetState; SelectedElement
        /// and GetElementsToMove depend on it.
        /// </summary>
        private bool _isPlaceSelected;
        /// <summary>
        /// Makes the first SingleMove after construction, or after a drop in NoContact, raise one
        /// element-changed flag.
        /// </summary>
        private bool _refresh = true;
        private readonly ICoordinateConverter _coordinateConverter;

        #region Properties

        public override BuilderStateManager StateManager
        {
            get { return _stateManager; }
        }

        public override bool IsComplete
        {
            // Reads NextState while IsIdle and the other checks read CurrentState, so this turns
            // true as soon as SetState(Complete) runs.
            get { return _stateManager.NextState == DocumentPlaceBuilderState.Complete; }
        }

        public override bool IsIdle
        {
            get { return _stateManager.CurrentState == DocumentPlaceBuilderState.Idle; }
        }

        public override bool NoCustomToolbar
        {
            get { return _stateManager.CurrentState == DocumentPlaceBuilderState.Idle || _stateManager.CurrentState == DocumentPlaceBuilderState.Complete; }
        }

        /// <summary>
        /// Only a long-press selection counts as a valid move selection; a short tap does not.
        /// </summary>
        public override bool HasValidMoveSelection
        {
            get { return _stateManager.CurrentState == DocumentPlaceBuilderState.LongSelected; }
        }

        public override ElementCollection Elements
        {
            get
            {
                // In any other state a fresh empty collection is returned, so callers that change
                // the result don't touch _elements.
                if (!IsIdle && !IsComplete)
                {
                    return _elements;
                }
                return new ElementCollection();
            }
        }

        public override DrawingElement RootElement
        {
            get { return _place; }
        }

        public override DrawingElement SelectedElement
        {
            get
            {
                // When nothing is selected this returns a new empty DrawingElement, not null.
                if (_isPlaceSelected)
                {
                    return _place;
                }
                return new DrawingElement();
            }
        }

        public DocumentPlaceBuilderState State
        {
            get { return _stateManager.CurrentState; }
        }

        public DrawingDocumentPlace DocumentPlace
        {
            get
            {
                return _place;
            }
        }

        public bool IsDocumentPlaceIconSelected
        {
            get { return _stateManager.CurrentState == DocumentPlaceBuilderState.PlaceDocumentPlace; }
        }
        #endregion

        #region methods

        public bool IsInMove
        {
            get { return State == DocumentPlaceBuilderState.Moving; }
        }

        public bool IsSelected()
        {
            return _stateManager.CurrentState == DocumentPlaceBuilderState.LongSelected || _stateManager.CurrentState == DocumentPlaceBuilderState.ShortSelected;
        }

        /// <summary>
        /// Returns a one-item list holding the place only when _isPlaceSelected is set and the
        /// selected element is a DrawingDocumentPlace; otherwise the list is empty.
        /// </summary>
        public IList<DrawingElement> GetElementsToMove()
        {
            var list = new List<DrawingElement>();
            if (SelectedElement == null)
            {
                return list;
            }

            if (_isPlaceSelected && SelectedElement is DrawingDocumentPlace)
            {
                list.Add(SelectedElement);
            }

            return list;
        }

        /// <summary>
        /// Raises element and layer changes and returns to Idle, which deselects _elements; _place
        /// itself is kept.
        /// </summary>
        public override void Remove()
        {
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
            SetState(DocumentPlaceBuilderState.Idle);
        }

        /// <summary>
        /// Placing or selected states finish as Complete; Moving, Complete and Idle fall back to
        /// Idle.
        /// </summary>
        public override void Done()
        {
            if (_stateManager.CurrentState == DocumentPlaceBuilderState.PlaceDocumentPlace || IsSelected())
            {
                SetState(DocumentPlaceBuilderState.Complete);
            }
            else
            {
                SetState(DocumentPlaceBuilderState.Idle);
            }
        }

        #endregion
        /// <summary>
        /// Starts a new place with the given index and goes straight into PlaceDocumentPlace, so
        /// the next SingleTap positions it.
        /// </summary>
        public DocumentPlaceBuilder(int documentPlaceIndex, ICoordinateConverter coordinateConverter)
        {
            _coordinateConverter = coordinateConverter;
            _stateManager = new BuilderStateManager<DocumentPlaceBuilderState>(DocumentPlaceBuilderState.Idle);

           _place = new DrawingDocumentPlace(documentPlaceIndex,coordinateConverter);

            SetState(DocumentPlaceBuilderState.PlaceDocumentPlace);

            _stateManager.SetLayerChanged();
            _stateManager.SetElementChanged();
        }

        /// <summary>
        /// Wraps an existing place attached to a line and selects it at once; selectionState must
        /// be ShortSelected or LongSelected, since SelectPlace ignores other values and leaves
        /// _place null in Idle.
        /// </summary>
        public DocumentPlaceBuilder(int placeIndex, int polygonIndex, DocumentPlace place,
            DrawingSketchLine line, EPolygonDirection direction,
            DocumentPlaceBuilderState selectionState, ICoordinateConverter coordinateConverter)
        {
            _coordinateConverter = coordinateConverter;
            _stateManager = new BuilderStateManager<DocumentPlaceBuilderState>(DocumentPlaceBuilderState.Idle);
            SelectPlace(new DrawingDocumentPlace(place, placeIndex,polygonIndex, line, direction), selectionState);

        }

        /// <summary>
        /// Starts Idle with no place; a later tap or long press on an existing place selects it.
        /// </summary>
        public DocumentPlaceBuilder(ICoordinateConverter coordinateConverter)
        {
            _coordinateConverter = coordinateConverter;
            _stateManager = new BuilderStateManager<DocumentPlaceBuilderState>(DocumentPlaceBuilderState.Idle);
        }

        /// <summary>
        /// Always throws; taps must arrive through the overload that also takes the polygon list.
        /// </summary>
        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position)
        {
            throw new NotImplementedException("Use NoContact overload");
        }

        /// <summary>
        /// Has three outcomes: while placing, it positions the place at the tap, snapping it to the
        /// first tapped line, and completes; from Idle with a tapped place, it short-selects the
        /// first one; in every other case it drops to Idle and deselects.
        /// </summary>
        public void SingleTap(string[] ids, ElementCollection elements, World2DPoint position, IList<DrawingSketchPolygon> allPolygons)
        {
            var places = elements.GetElements<DrawingDocumentPlace>();

            if (_stateManager.CurrentState == DocumentPlaceBuilderState.PlaceDocumentPlace)
            {
                var lines = elements.GetElements<DrawingSketchLine>();
                SetPlacePosition(position, lines, allPolygons);
                // Added before SetState(Complete), so the following SetSelection(false) also
                // clears this place's Selected flag.
                _elements.Add(_place);
                SetState(DocumentPlaceBuilderState.Complete);

                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
            else if (_stateManager.CurrentState == DocumentPlaceBuilderState.Idle && places.Any())
            {
                SelectPlace(places.First(), DocumentPlaceBuilderState.ShortSelected);
            }
            else
            {
                SetState(DocumentPlaceBuilderState.Idle);
                _stateManager.SetLayerChanged();
                _stateManager.SetElementChanged();
            }
        }

        /// <summary>
        /// Acts only from Idle and only when a place was pressed; in any other state a long press
        /// is ignored.
        /// </summary>
        public override void LongPress(string[] elements, ElementCollection clickedElements, World2DPoint position)
        {
            var places = clickedElements.GetElements<DrawingDocumentPlace>();

            if (places.Any() && _stateManager.CurrentState == DocumentPlaceBuilderState.Idle)
            {
                SelectPlace(places.First(), DocumentPlaceBuilderState.LongSelected);
            }
        }


        /// <summary>
        /// The place joins _elements before SetState so that SetSelection marks it selected; any
        /// selectType other than the two selection states does nothing.
        /// </summary>
        private void SelectPlace(DrawingDocumentPlace place, DocumentPlaceBuilderState selectType)
        {
            if (selectType == DocumentPlaceBuilderState.LongSelected || selectType == DocumentPlaceBuilderState.ShortSelected)
            {
                _place = place;
                _elements.Add(_place);
                SetState(selectType);

                _stateManager.SetLayerChanged();
                _stateManager.SetElementChanged();
            }
        }


        public override void Contact(World2DPoint position)
        {
            throw new NotImplementedException("Use Contact overload");
        }

        /// <summary>
        /// Starts a drag only when something is selected and the touched places include the
        /// selected one, matched by Id; a touch elsewhere changes nothing.
        /// </summary>
        internal void Contact(World2DPoint position, ElementCollection clickedElements)
        {
            var clickedPlaces = clickedElements.GetElements<DrawingDocumentPlace>();

            if (IsSelected() && clickedPlaces.Any(p => p.Id == _place.Id))
            {
                SetState(DocumentPlaceBuilderState.Moving);
            }
        }

        public override void NoContact(World2DPoint position)
        {
            throw new NotImplementedException("Use NoContact overload");
        }

        /// <summary>
        /// On release during a move, the place is positioned again from its current floating
        /// position, snapping onto the first line under the release point if there is one, and the
        /// builder completes; outside Moving a release does nothing.
        /// </summary>
        public void NoContact(World2DPoint position, ElementCollection elements, IList<DrawingSketchPolygon> allPolygons)
        {
            var lines = elements.GetElements<DrawingSketchLine>();
            if (IsInMove)
            {
                SetPlacePosition(_place.Position, lines, allPolygons);
                SetState(DocumentPlaceBuilderState.Complete);
                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
                // Re-arms the one-time element-changed flag for the next SingleMove.
                _refresh = true;
            }
        }

        /// <summary>
        /// Whatever the state, the first call after a refresh raises element-changed, and only
        /// Moving actually repositions the place.
        /// </summary>
        public override void SingleMove(World2DPoint position, World2DPoint contactPosition)
        {
            if (_refresh)
            {
                _stateManager.SetElementChanged();
                _refresh = false;
            }

            if (IsInMove)
            {
                Move(position);
            }
        }

        /// <summary>
        /// A null position skips repositioning but still raises position-changed.
        /// </summary>
        private void Move(World2DPoint newPosition)
        {
            if (newPosition != null)
            {
                _place.SetFloatingPosition(newPosition);
            }
            _stateManager.SetPositionChanged();
        }
        /// <summary>
        /// With lines, only the first is used: GetTouchPointOnLine gives the translation and an
        /// offset, and the direction comes from the first polygon in allPolygons whose nested lines
        /// contain that line. If no polygon holds it, the direction stays CounterClockwise.
        /// </summary>
        private void SetPlacePosition(World2DPoint inputPosition, IList<DrawingSketchLine> lines, IList<DrawingSketchPolygon> allPolygons)
        {
            if (lines != null && lines.Any())
            {
                var sketchLine = lines.First();
                int offset;
                var translation = SketchLineCalculationHelper.GetTouchPointOnLine(sketchLine,inputPosition, out offset);

                EPolygonDirection newDirection = EPolygonDirection.CounterClockwise;
                foreach (var polygons in allPolygons)
                {
                    if (polygons.NestedElements.GetElements<DrawingSketchLine>().Contains(sketchLine))
                    {
                        newDirection = polygons.SketchPolygon.GetPolygonDirection(_coordinateConverter);
                        break;
                    }
                }

                _place.SetLinePosition(sketchLine,newDirection, translation, offset);
            }
            else
            {
                _place.SetFloatingPosition(inputPosition);
            }
        }

        #region state

        /// <summary>
        /// Marks every element in _elements, including the place once added, as selected or not.
        /// </summary>
        private void SetSelection(bool selected)
        {
            foreach (DrawingElement element in _elements)
            {
                element.Selected = selected;
            }
        }

        private void SetState(DocumentPlaceBuilderState state)
        {
            // Only NextState is written here; the CurrentState checks elsewhere see the new state
            // through the state manager.
            _stateManager.NextState = state;

            switch (state)
            {
                case DocumentPlaceBuilderState.PlaceDocumentPlace:
                    break;
                case DocumentPlaceBuilderState.ShortSelected:
                    SetSelection(true);
                    _isPlaceSelected = true;
                    break;
                case DocumentPlaceBuilderState.LongSelected:
                    _isPlaceSelected = true;
                    SetSelection(true);
                    break;
                case DocumentPlaceBuilderState.Idle:
                    SetSelection(false);
                    break;
                case DocumentPlaceBuilderState.Complete:
                    SetSelection(false);
                    break;
                case DocumentPlaceBuilderState.Moving:
                    SetSelection(true);
                    _isPlaceSelected = true;
                    break;
                // Reached only by enum values outside the declared members, for example a cast
                // integer.
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        #endregion
        /// <summary>
        /// Clears before switching to Idle; when the collection was exposed, the
        /// SetSelection(false) pass then has nothing left to deselect.
        /// </summary>
        public override void Cancel()
        {
            Elements.Clear();
            SetState(DocumentPlaceBuilderState.Idle);
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

    }
}
