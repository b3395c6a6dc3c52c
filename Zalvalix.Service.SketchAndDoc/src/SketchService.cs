/*
 * Provides the editing operations for the sketch-and-document file held in a shared DataContext:
 * sketch polygons, points, labels and markers, document places, and the scene references attached
 * to those places. Most mutating methods first call UpdateLastModify, which stamps the file with
 * the configured user name and a new modification date and raises the modified flag. Any
 * DataChanged event from the context also raises that flag, and only ResetSketchModified clears
 * it. When an open polygon is added or updated, its line endpoints are snapped onto matching loose
 * points, and it is merged with open polygons whose ends touch it. CombineSketches performs that
 * merge, carrying wall openings and document-place sides across line by line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.SketchAndDoc
{
    /// <summary>
    /// The constructor subscribes to the context's DataChanged event, so the modified flag also
    /// tracks changes made outside this service.
    /// </summary>
    public class SketchService : ISketchService
    {
        private readonly DataContext _dataContext;
        private readonly IDistoFileService _fileService;
        private readonly DeviceInfo _deviceInfo;
        private readonly ILocationProvider _locationProvider;
        private readonly IExportLocationProvider _exportLocationProvider;
        private readonly ISettingsService _settingsService;
        private readonly ITextLocalization _textLocalization;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SketchService));
        /// <summary>
        /// Static, so it is shared by every instance, but only SetAllPolygonsRoomHeight takes it.
        /// </summary>
        private static readonly object ActivateLock = new object();

        /// <summary>
        /// Starts false. UpdateLastModify, SetSketchModified and OnDataChanged set it, and
        /// ResetSketchModified clears it.
        /// </summary>
        private bool _sketchModified;
        /// <summary>
        /// The cap behind CanAddSceneToActiveDocument and MaxScenesInDocument.
        /// </summary>
        private const int MaxScenesInDocumentAmount = 500;

        public SketchService(DataContext dataContext, IDistoFileService fileService, DeviceInfo deviceInfo,
            ILocationProvider locationProvider, ISettingsService settingsService, ITextLocalization textLocalization)
        {
            _dataContext = dataContext;
            _fileService = fileService;
            _deviceInfo = deviceInfo;
            _locationProvider = locationProvider;
            // Backs the LocationData property, which asks it for a fresh location on each read.
            _exportLocationProvider = new ExportLocationProvider(_locationProvider);
            _settingsService = settingsService;
            _textLocalization = textLocalization;
            _sketchModified = false;

            _dataContext.DataChanged += OnDataChanged;
        }

        public OsType OsType => _deviceInfo.OSType;

        /// <summary>
        /// Both accessors return null when the context has no active document.
        /// </summary>
        public Sketch ActiveSketch => _dataContext.ActiveDocument?.Sketch;
        public Document ActiveDocument => _dataContext.ActiveDocument?.Document;
        /// <summary>
        /// Strict comparison on the document's scene count: 499 scenes gives true and 500 gives
        /// false.
        /// </summary>
        public bool CanAddSceneToActiveDocument => _dataContext.File.Document.NumberOfScenes < MaxScenesInDocumentAmount;
        public bool SketchModified => _sketchModified;


        /// <summary>
        /// True when there is no active sketch, or when the sketch has any measured line or any
        /// measured point. False only for an existing sketch with neither.
        /// </summary>
        public bool IsScaled
        {
            get
            {
                if (ActiveSketch == null)
                {
                    return true;
                }

                if (ActiveSketch.HasAnyMeasuredLine)
                {
                    return true;
                }

                if (ActiveSketch.HasAnyMeasuredPoint)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Shared bookkeeping step for edits: it writes the "user.user_name" setting as
        /// LastModifiedBy, refreshes the file's modified date and sets _sketchModified.
        /// </summary>
        private void UpdateLastModify()
        {
            var userName = _settingsService.GetSettingValue("user.user_name");

            _dataContext.File.LastModifiedBy = userName;
            _dataContext.File.UpdateLastModifiedDate();

            _sketchModified = true;
        }


        /// <summary>
        /// Creates a fresh single file in the context, then adds a default document to it stamped
        /// with this device's serial number.
        /// </summary>
        public void SetupNewSingleDocument()
        {
            _dataContext.CreateSingleFile(EFileItemType.SketchAndDocument);
            SetupNewDocument(_deviceInfo.SerialNumber);
        }

        /// <summary>
        /// A null project is ignored silently, and a file whose content is not Project is logged
        /// and ignored. Otherwise a new FlyWithMe file is activated and given a default document.
        /// </summary>
        public void SetupNewProjectDocument(DistoFile project)
        {
            if (project == null)
            {
                return;
            }

            if (project.Content != DistoFileContents.Project)
            {
                Logger.Error($"SetupNewDocument can't create document because file is not a project: {project.LocalPath}");
                return;
            }

            var flyWithMeProject = new DistoFile
            {
                Content = DistoFileContents.FlyWithMe
            };

            _dataContext.ActivateFile(flyWithMeProject, EFileItemType.SketchAndDocument);
            SetupNewDocument(_deviceInfo.SerialNumber);
            // Runs after activation so that _dataContext.File is the new file. Its path is built
            // from the project's path and the new file's name.
            _dataContext.File.LocalPath = _fileService.GetNewFilePath(project.LocalPath, _dataContext.File.Name);
        }

        /// <summary>
        /// The document gets a localized default name, the device serial and the current export
        /// location. NewDocumentEvent fires only after the document has been added to the context.
        /// </summary>
        private void SetupNewDocument(string deviceSerialNumber)
        {
            var exportLocationProvider = new ExportLocationProvider(_locationProvider);
            var location = exportLocationProvider.GetLocation();
            _dataContext.AddNewDocument(DefaultNameHelper.GetDefaultDocumentName(_textLocalization), deviceSerialNumber, location);
            NewDocumentEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The modification stamp is applied even when the height is rejected. Heights of zero or
        /// below are only logged, and no polygon changes.
        /// </summary>
        public void SetAllPolygonsRoomHeight(double roomHeight)
        {
            UpdateLastModify();

            if (roomHeight > 0)
            {
                lock (ActivateLock)
                {
                    // Iterates over a copy, because AddUpdatePolygon can merge open polygons,
                    // which adds to and removes from ActiveSketch.Polygons during the loop.
                    foreach (var polygon in ActiveSketch.Polygons.ToList())
                    {
                        polygon.RoomHeight = roomHeight;
                        AddUpdatePolygon(polygon);
                    }
                }
            }
            else
            {
                Logger.Error("Invalid room height!");
            }
        }

        public void RemoveLabel(SketchLabel label)
        {
            UpdateLastModify();
            ActiveSketch.RemoveLabel(label);
        }

        public void AddUpdateLabel(SketchLabel label)
        {
            UpdateLastModify();
            ActiveSketch.UpdateLabel(label);
        }

        public void AddUpdateMarker(SketchMarker marker)
        {
            UpdateLastModify();
            ActiveSketch.AddUpdateMarker(marker);
        }

        public void RemoveMarker(SketchMarker marker)
        {
            UpdateLastModify();
            ActiveSketch.RemoveMarker(marker);
        }

        /// <summary>
        /// Places belong to the active document rather than the sketch. Like the other wrappers
        /// here, it stamps the modification and then delegates.
        /// </summary>
        public void AddUpdateDocumentPlace(DocumentPlace place)
        {
            UpdateLastModify();
            ActiveDocument.AddUpdatePlace(place);
        }
        public void AddUpdateDocumentPlaces(IList<DocumentPlace> places)
        {
            UpdateLastModify();
            ActiveDocument.AddUpdatePlaces(places);
        }

        public void RemoveDocumentPlace(DocumentPlace place)
        {
            UpdateLastModify();
            ActiveDocument.RemovePlace(place);
        }

        public void RemoveDocumentPlaces(List<DocumentPlace> places)
        {
            UpdateLastModify();
            ActiveDocument.RemovePlaces(places);
        }

        /// <summary>
        /// Returns false with no side effects once the document is at the scene cap. Otherwise the
        /// scene file leaves the recent list, joins the document file and is referenced from the
        /// place.
        /// </summary>
        public bool MoveSceneToDocumentPlace(DocumentPlace place, Scene scene, DistoFile sceneFile)
        {
            if (CanAddSceneToActiveDocument == false)
            {
                return false;
            }

            _fileService.RemoveRecentFromFile(sceneFile);
            _fileService.AddSceneToDocument(_dataContext.File, sceneFile);
            AddSceneToDocumentPlace(place, sceneFile, scene);
            return true;
        }

        /// <summary>
        /// Returns false only when the file already holds more scenes than MaxScenesInDocument, for
        /// example 501 against 500. Otherwise the reference is added and the place is saved.
        /// </summary>
        public bool AddSceneToDocumentPlace(DocumentPlace place, DistoFile sceneFile, Scene scene)
        {
            if (_dataContext.File.Scenes.Count > MaxScenesInDocument)
            {
                return false;
            }

            // The reference keeps both the scene file name and the scene id.
            // DetachSceneFromDocumentPlace matches places by SceneId and finds the scene file by
            // CmiFileName.
            place.AddScene(new SceneReference { CmiFileName = sceneFile.Name, SceneId = scene.Id });
            UpdateLastModify();
            AddUpdateDocumentPlace(place);
            return true;
        }

        /// <summary>
        /// The file's recent entries are removed before conversion and added back afterwards from
        /// the converted file.
        /// </summary>
        public void ConvertToDocument(DistoFile file)
        {
            _fileService.RemoveRecentFromFile(file);
            _fileService.ConvertToDocument(file);
            _fileService.AddRecentsFromFile(file);
        }

        public void DetachSceneFromDocumentPlace(DocumentPlace place, SceneReference reference, bool updatePlaceholder)
        {
            // Only when updatePlaceholder is set does the place lose its reference. It drops the
            // first reference with the same SceneId and is saved only when one was found.
            if (updatePlaceholder)
            {
                var removeReference = place.SceneReferences.FirstOrDefault(sceneReference =>
                    sceneReference.SceneId.Equals(reference.SceneId));
                if (removeReference != null)
                {
                    UpdateLastModify();
                    place.RemoveScene(removeReference);
                    AddUpdateDocumentPlace(place);
                }
            }

            // If the detached scene is the one currently active, the active scene is invalidated
            // so that it does not remain active.
            if (_dataContext.ActiveScene.Scene != null && _dataContext.ActiveScene.Scene.Id.Equals(reference.SceneId))
            {
                _dataContext.ActiveScene.Invalidate();
            }

            // Runs regardless of updatePlaceholder. The scene is looked up by its file name, and
            // the detach happens only when that lookup finds it.
            var scene = _fileService.GetDocumentScene(_dataContext.File, reference.CmiFileName);
            if (scene != null)
            {
                _fileService.DetachSceneFromDocument(_dataContext.File, scene);
            }
        }

        /// <summary>
        /// Stores the polygon first, then snaps its endpoints onto loose points so that shared
        /// positions use the same point objects. Only open polygons are merged with neighbours, and
        /// a merge exception is logged and swallowed, leaving the polygon stored but unmerged.
        /// </summary>
        public void AddUpdatePolygon(SketchPolygon polygon)
        {
            UpdateLastModify();
            ActiveSketch.AddUpdatePolygon(polygon);
            TryToCombineWithExistingPoints(polygon);
            if (!polygon.IsClosed)
            {
                try
                {
                    TryToCombineWithExistingPolygons(polygon);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
        }

        public void RemovePolygon(SketchPolygon polygon)
        {
            UpdateLastModify();
            ActiveSketch.RemovePolygon(polygon);
        }

        public void AddPoint(SketchPoint point)
        {
            UpdateLastModify();
            ActiveSketch.AddPoint(point);
        }

        public void RemovePoint(SketchPoint point)
        {
            UpdateLastModify();
            ActiveSketch.RemovePoint(point);
        }

        /// <summary>
        /// Read fresh from the export location provider on every access.
        /// </summary>
        public LocationData LocationData => _exportLocationProvider.GetLocation();

        public event EventHandler NewDocumentEvent;

        /// <summary>
        /// Swaps the given sketch into the active document and pushes that document back through
        /// Update.
        /// </summary>
        public void UndoSketch(Sketch sketch)
        {
            UpdateLastModify();
            _dataContext.ActiveDocument.Document.Sketch = sketch;
            _dataContext.ActiveDocument.Update(_dataContext.ActiveDocument.Document, true);
        }


        public void UndoDocument(Document document)
        {
            UpdateLastModify();
            _dataContext.ActiveDocument.Update(document, true);
        }

        /// <summary>
        /// Builds a new centered 3D model from the active sketch on each call. The ground grid is
        /// generated from that model before the origin is added.
        /// </summary>
        public Sketch3D GetSketch3D()
        {
            Sketch3D sketch = Sketch3DFactory.GenerateAndCenter(_dataContext.ActiveDocument.Sketch);
            sketch.Grid = GroundGridFactory.GenerateGrid(sketch);
            sketch.AddOrigin();
            return sketch;
        }
        /// <summary>
        /// Scales every polygon vertex, label and marker position about the sketch origin. Each
        /// line's start point is scaled once, and each end point is then re-pointed at the next
        /// line's start, so every shared vertex is scaled exactly once.
        /// </summary>
        public void ApplyOverallScale(double scaleFactor)
        {
            UpdateLastModify();
            foreach (var polygon in ActiveSketch.Polygons)
            {
                for (var i = 0; i < polygon.PolyLines.Count; i++)
                {
                    ApplyScaling(polygon.PolyLines[i].StartPoint, scaleFactor);
                }

                if (!polygon.IsClosed)
                {
                    for (var i = 0; i < polygon.PolyLines.Count - 1; i++)
                    {
                        polygon.PolyLines[i].EndPoint = polygon.PolyLines[(i + 1) % polygon.PolyLines.Count].StartPoint;
                    }

                    ApplyScaling(polygon.PolyLines.Last().EndPoint, scaleFactor);
                }
                else
                {
                    // Closed example with lines A→B, B→C and C→A: the modulo wraps the last line's
                    // end to the first start, so A, B and C are each scaled once.
                    for (var i = 0; i < polygon.PolyLines.Count; i++)
                    {
                        polygon.PolyLines[i].EndPoint = polygon.PolyLines[(i + 1) % polygon.PolyLines.Count].StartPoint;
                    }
                }
            }

            foreach (var label in ActiveSketch.Labels)
            {
                ApplyScaling(label, scaleFactor);
            }

            foreach (var marker in ActiveSketch.Markers)
            {
                ApplyScaling(marker, scaleFactor);
            }

            // Labels and markers are moved by the same factor before the document is pushed back
            // through Update.
            _dataContext.ActiveDocument.Update(ActiveDocument, true);
        }

        public void ResetSketchModified()
        {
            _sketchModified = false;
        }

        public void SetSketchModified()
        {
            _sketchModified = true;
        }

        /// <summary>
        /// Multiplies both coordinates in place: factor 2 turns (1.5, 3) into (3, 6).
        /// </summary>
        private static void ApplyScaling(SketchPoint point, double scaleFactor)
        {
            point.X = point.X * scaleFactor;
            point.Y = point.Y * scaleFactor;
        }

        private static void ApplyScaling(SketchLabel label, double scaleFactor)
        {
            label.Position.X = label.Position.X * scaleFactor;
            label.Position.Y = label.Position.Y * scaleFactor;
        }

        private static void ApplyScaling(SketchMarker marker, double scaleFactor)
        {
            marker.Position.X = marker.Position.X * scaleFactor;
            marker.Position.Y = marker.Position.Y * scaleFactor;
        }

        /// <summary>
        /// A non-empty LocalPath replaces the passed file with one freshly loaded from disk. The
        /// document is picked by id with FirstOrDefault, so an unknown id passes null to Update.
        /// </summary>
        public void ActivateDocument(DistoFile file, IdType documentId)
        {
            if (!string.IsNullOrEmpty(file.LocalPath))
            {
                file = _fileService.LoadDistoFile(file.LocalPath);
            }

            _dataContext.ActivateFile(file, EFileItemType.SketchAndDocument);
            var document = file.Documents.FirstOrDefault(d => d.Id.Equals(documentId));
            _dataContext.ActiveDocument.Update(document, true);
        }
        /// <summary>
        /// Reloads the active document's file from its path, reactivates it and re-selects the same
        /// document id. Load errors and a missing id, which makes First throw, are logged and give
        /// false. An invalid active document gives false without loading.
        /// </summary>
        public bool ActiveLastDocument()
        {
            if (!_dataContext.ActiveDocument.IsValid)
            {
                return false;
            }

            try
            {
                var file = _fileService.LoadDistoFile(_dataContext.ActiveDocument.LocalFilePath);

                _dataContext.ActivateFile(file, EFileItemType.SketchAndDocument);
                var document = file.Documents.First(d => d.Id.Equals(_dataContext.ActiveDocument.Document.Id));
                _dataContext.ActiveDocument.Update(document, true);
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to load last active document", e);
            }

            return false;
        }

        /// <summary>
        /// Compares each line's start and end with every loose sketch point, using converted world
        /// coordinates. A matching endpoint is replaced by that point object.
        /// </summary>
        private void TryToCombineWithExistingPoints(SketchPolygon polygon)
        {
            if (polygon.PolyLines.Count == 0)
            {
                return;
            }

            var allPoints = ActiveSketch.Points;
            var removedPoints = new List<SketchPoint>();
            var converter = ActiveSketch.GetCoordinateConverter();

            // sets StartPoint/EndPoint of polygons if points overlap to a new structure
            foreach (var sketchLine in polygon.PolyLines)
            {
                foreach (var point in allPoints)
                {
                    if (World2DPoint.IsSamePosition(converter.Convert(sketchLine.StartPoint), converter.Convert(point)))
                    {
                        sketchLine.StartPoint = point;
                        removedPoints.Add(point);
                    }

                    if (World2DPoint.IsSamePosition(converter.Convert(sketchLine.EndPoint), converter.Convert(point)))
                    {
                        sketchLine.EndPoint = point;
                        removedPoints.Add(point);
                    }
                }
            }

            // remove already existing Points in the structure because it was replaced
            foreach (var sketchPoint in removedPoints)
            {
                ActiveSketch.RemovePoint(sketchPoint);
            }
        }

        /// <summary>
        /// Looks for open polygons touching the new polygon's first start point or last end point.
        /// If several match, the last one in the sketch wins.
        /// </summary>
        private void TryToCombineWithExistingPolygons(SketchPolygon polygon)
        {
            if (polygon.PolyLines.Count == 0)
            {
                return;
            }

            var allPolygons = ActiveSketch.Polygons;
            var converter = ActiveSketch.GetCoordinateConverter();
            var pointStart = polygon.PolyLines.First().StartPoint;
            var pointEnd = polygon.PolyLines.Last().EndPoint;

            SketchPolygon connectWithStart = null;
            SketchPolygon connectWithEnd = null;
            // Each flag records whether an end met the opposite kind of end (start-to-end or
            // end-to-start), where no reversal is needed. False means like met like, so the
            // neighbour is reversed when merged.
            var startPointInNewPolygonIsNotFirst = true;
            var endPointInNewPolygonIsNotFirst = true;

            // determine Polygons to connect with
            foreach (var existentPolygon in allPolygons)
            {
                if (existentPolygon == polygon)
                {
                    continue;
                }

                if (existentPolygon.IsClosed)
                {
                    continue;
                }

                // A start-to-end match is checked first, so a polygon whose start and end both sit
                // on the new start point is taken as unreversed.
                if (World2DPoint.IsSamePosition(converter.Convert(pointStart), converter.Convert(existentPolygon.PolyLines.Last().EndPoint)))
                {
                    connectWithStart = existentPolygon;
                    startPointInNewPolygonIsNotFirst = true;
                }
                else if (World2DPoint.IsSamePosition(converter.Convert(pointStart), converter.Convert(existentPolygon.PolyLines.First().StartPoint)))
                {
                    connectWithStart = existentPolygon;
                    startPointInNewPolygonIsNotFirst = false;
                }

                if (World2DPoint.IsSamePosition(converter.Convert(pointEnd), converter.Convert(existentPolygon.PolyLines.First().StartPoint)))
                {
                    connectWithEnd = existentPolygon;
                    endPointInNewPolygonIsNotFirst = true;
                }
                else if (World2DPoint.IsSamePosition(converter.Convert(pointEnd), converter.Convert(existentPolygon.PolyLines.Last().EndPoint)))
                {
                    connectWithEnd = existentPolygon;
                    endPointInNewPolygonIsNotFirst = false;
                }
            }

            // merge Polygons
            if (connectWithStart == null && connectWithEnd == null)
            {
                return;
            }

            // Both ends touch the same polygon, so joining closes a loop. replaceFirstByLast makes
            // the first start point the same object as the last end point.
            if (connectWithStart == connectWithEnd)
            {
                CombineSketches(polygon, false, connectWithEnd, !endPointInNewPolygonIsNotFirst, false, true);
            }
            else if (connectWithEnd == null)
            {
                // Example: the new polygon runs from (0,0) to (5,0) and an existing polygon ends
                // at (0,0). The existing polygon goes first, unreversed, and its end point becomes
                // the junction.
                CombineSketches(connectWithStart, !startPointInNewPolygonIsNotFirst, polygon, false, true, false);
            }
            else if (connectWithStart == null)
            {
                CombineSketches(polygon, false, connectWithEnd, !endPointInNewPolygonIsNotFirst, false, false);
            }
            else
            {
                // Both ends touch different polygons. The start neighbour is merged first, and the
                // result is merged with the end neighbour.
                var tempPolygon = CombineSketches(connectWithStart, !startPointInNewPolygonIsNotFirst, polygon, false, true, false);
                CombineSketches(tempPolygon, false, connectWithEnd, !endPointInNewPolygonIsNotFirst, false, false);
            }
        }

        /// <summary>
        /// Builds a new polygon holding sketch1's lines followed by sketch2's, replacing either
        /// sequence with inverted copies in reverse order when its flag is set. It then replaces
        /// both inputs in the sketch. The new polygon is added first so that it has an index the
        /// per-line place and opening updates can address.
        /// </summary>
        private SketchPolygon CombineSketches(SketchPolygon sketch1, bool reverse1, SketchPolygon sketch2, bool reverse2, bool middlePointTakenFromSketch1, bool replaceFirstByLast)
        {
            var polygon1Index = ActiveSketch.Polygons.IndexOf(sketch1);
            var polygon2Index = ActiveSketch.Polygons.IndexOf(sketch2);

            // create new Polygon
            var newSketch = new SketchPolygon();
            ActiveSketch.AddUpdatePolygon(newSketch);
            var newPolygonIndex = ActiveSketch.Polygons.IndexOf(newSketch);

            // combine LineIds
            var lineIndex = 0;
            if (reverse1)
            {
                for (var i = sketch1.PolyLines.Count - 1; i >= 0; i--, lineIndex++)
                {
                    newSketch.PolyLines.Add(SketchLine.GetInvertedSketchLine(sketch1.PolyLines[i]));
                    HandleMoveLineToNewPolygon(polygon1Index, sketch1, i, newPolygonIndex, lineIndex, true);
                }
            }
            else
            {
                for (var i = 0; i < sketch1.PolyLines.Count; i++, lineIndex++)
                {
                    newSketch.PolyLines.Add(sketch1.PolyLines[i]);
                    HandleMoveLineToNewPolygon(polygon1Index, sketch1, i, newPolygonIndex, lineIndex, false);
                }
            }

            if (reverse2)
            {
                for (var i = sketch2.PolyLines.Count - 1; i >= 0; i--, lineIndex++)
                {
                    newSketch.PolyLines.Add(SketchLine.GetInvertedSketchLine(sketch2.PolyLines[i]));
                    HandleMoveLineToNewPolygon(polygon2Index, sketch2, i, newPolygonIndex, lineIndex, true);
                }
            }
            else
            {
                for (var i = 0; i < sketch2.PolyLines.Count; i++, lineIndex++)
                {
                    newSketch.PolyLines.Add(sketch2.PolyLines[i]);
                    HandleMoveLineToNewPolygon(polygon2Index, sketch2, i, newPolygonIndex, lineIndex, false);
                }
            }

            // rejoin polyline elements end/start points
            var middlePointMarkerIndex = sketch1.PolyLines.Count - 1;
            if (middlePointTakenFromSketch1)
            {
                newSketch.PolyLines[middlePointMarkerIndex + 1].StartPoint = newSketch.PolyLines[middlePointMarkerIndex].EndPoint;
            }
            else
            {
                newSketch.PolyLines[middlePointMarkerIndex].EndPoint = newSketch.PolyLines[middlePointMarkerIndex + 1].StartPoint;
            }

            if (replaceFirstByLast)
            {
                newSketch.PolyLines.First().StartPoint = newSketch.PolyLines.Last().EndPoint;
            }

            // Keeps the larger room height, so 2.5 and 2.7 give 2.7.
            newSketch.RoomHeight = Math.Max(sketch1.RoomHeight, sketch2.RoomHeight);
            ActiveSketch.AddUpdatePolygon(newSketch);
            ActiveSketch.RemovePolygon(sketch1);
            ActiveSketch.RemovePolygon(sketch2);
            return newSketch;
        }

        /// <summary>
        /// Places are reoriented before wall openings are copied for each line moved into the
        /// merged polygon.
        /// </summary>
        public void HandleMoveLineToNewPolygon(int oldPolygonIndex, SketchPolygon oldPolygon, int oldLineIndex, int newPolygonIndex, int newLineIndex, bool inverted)
        {
            OrderPlaces(oldPolygon, newPolygonIndex, newLineIndex, inverted);
            UpdateWallOpenings(oldPolygon, oldLineIndex, newPolygonIndex, newLineIndex, inverted);
        }

        /// <summary>
        /// First adjusts openings if the polygon's closed state differs from the old one. Then it
        /// copies each opening of the old line into the same slot on the new line, inverting the
        /// copy when the line was reversed, and saves the polygon after each slot.
        /// </summary>
        private void UpdateWallOpenings(SketchPolygon oldPolygon, int oldLineIndex, int newPolygonIndex, int newLineIndex, bool inverted)
        {
            var polygon = ActiveSketch.Polygons[newPolygonIndex];
            DrawCalculationHelper.ChangeWallOpeningIfPolygonClosed(polygon, oldPolygon.IsClosed, ActiveSketch.GetCoordinateConverter());
            var line = polygon.PolyLines[newLineIndex];
            var openings = oldPolygon.PolyLines[oldLineIndex].WallOpening;
            for (var i = openings.Count - 1; i >= 0; i--)
            {
                var wallOpening = openings[i];
                var wallOpeningCopy = wallOpening.Copy();
                if (inverted)
                {
                    wallOpeningCopy.Invert();
                }
                line.WallOpening[i] = wallOpeningCopy;
                polygon.PolyLines[newLineIndex] = line;
                ActiveSketch.AddUpdatePolygon(polygon);
            }
        }

        /// <summary>
        /// Places attached to a reversed line are inverted. If the merge flipped the polygon's
        /// orientation, every place on any of its lines switches side. A polygon that has just
        /// closed triggers a full reorder.
        /// </summary>
        private void OrderPlaces(SketchPolygon oldPolygon, int newPolygonIndex, int newLineIndex, bool inverted)
        {
            if (inverted)
            {
                var sketchLine = ActiveSketch.Polygons[newPolygonIndex].PolyLines[newLineIndex];
                var changedDocumentPlaces = ActiveDocument.Places.Where(place => place.LineId != null && place.LineId.Equals(sketchLine.Id)).ToList();
                foreach (var changedDocumentPlace in changedDocumentPlaces)
                {
                    changedDocumentPlace.Invert();
                    AddUpdateDocumentPlace(changedDocumentPlace);
                }
            }

            var polygon = ActiveSketch.Polygons[newPolygonIndex];
            var switched = DrawCalculationHelper.CheckIfPolygonSwitchedOrientation(polygon, oldPolygon.IsClosed, ActiveSketch.GetCoordinateConverter());
            if (switched)
            {
                foreach (var sketchLine in polygon.PolyLines)
                {
                    foreach (var documentPlace in ActiveDocument.Places)
                    {
                        if (documentPlace.LineId != null && documentPlace.LineId.Equals(sketchLine.Id))
                        {
                            documentPlace.SwitchSide(); // Positioning right <-> left
                            AddUpdateDocumentPlace(documentPlace);
                        }
                    }
                }
            }

            if (polygon.IsClosed && !oldPolygon.IsClosed)
            {
                ReorderDocumentPlacesByActivSketch();
            }
        }

        /// <summary>
        /// True only when the active sketch has no polygons, labels, markers or points and no
        /// excavation.
        /// </summary>
        public bool IsSketchEmpty
        {
            get
            {
                var sketch = _dataContext.ActiveDocument.Sketch;
                return !sketch.Polygons.Any() && !sketch.Labels.Any() && !sketch.Markers.Any() && !sketch.Points.Any() &&
                    sketch.Excavation == null;
            }
        }

        public int MaxScenesInDocument => MaxScenesInDocumentAmount;

        /// <summary>
        /// Any data change counts, whatever its sender or arguments.
        /// </summary>
        private void OnDataChanged(object sender, DataChangeEventArgs eventArgs)
        {
            _sketchModified = true;
        }

        public void InvalidateActiveDocument()
        {
            _dataContext.ActiveDocument.Invalidate();
        }

        /// <summary>
        /// True when the file service reports no missing scenes. Otherwise the out list pairs each
        /// affected place with its missing reference.
        /// </summary>
        public bool CanFindAllScenesConsistencyCheck(out List<Tuple<DocumentPlace, SceneReference>> missingScenes)
        {
            missingScenes = _fileService.CheckAndGetNoneExistentScenes(_dataContext.File);
            return missingScenes.Count == 0;
        }

        /// <summary>
        /// For each closed polygon, it collects the first place on each line and moves those
        /// positioned CENTER_LEFT to the other side. The batch save runs once per closed polygon,
        /// even when it is empty, so it also stamps the modification.
        /// </summary>
        public void ReorderDocumentPlacesByActivSketch()
        {
            if (_dataContext.ActiveDocument.Document != null && _dataContext.ActiveDocument.Sketch != null)
            {
                var document = _dataContext.ActiveDocument.Document;
                var sketch = document.Sketch;
                foreach (var polygon in sketch.Polygons)
                {
                    if (polygon.IsClosed)
                    {
                        var placesId = new List<IdType>();
                        var changedPlaces = new List<DocumentPlace>();

                        foreach (var sketchLine in polygon.PolyLines)
                        {
                            var documentPlace = document.Places.FirstOrDefault(place =>
                                place.LineId != null && place.LineId.Equals(sketchLine.Id));
                            if (documentPlace != null)
                            {
                                placesId.Add(documentPlace.Id);
                            }
                        }
                        foreach (var placeId in placesId)
                        {
                            var place = document.Places.FirstOrDefault(p => p.Id.Equals(placeId));
                            if (place != null && place.Type == PlacePositionType.CENTER_LEFT)
                            {
                                place.SwitchSide(); // Positioning right <-> left
                                changedPlaces.Add(place);
                            }
                        }
                        AddUpdateDocumentPlaces(changedPlaces);
                    }
                }
            }
        }
    }
}
