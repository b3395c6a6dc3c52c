using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using System.Collections.Generic;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    /// <summary>
    /// Holds the active sketch and document and changes their contents.
    /// </summary>
    public interface ISketchService
    {
        OsType OsType { get; }
        
        Sketch ActiveSketch { get; }
        
        Document ActiveDocument { get; }
        
        /// <summary>
        /// Takes MaxScenesInDocument into account when deciding whether a scene can be added.
        /// </summary>
        bool CanAddSceneToActiveDocument { get; }

        /// <summary>
        /// Checks if current sketch is already scaled to real world size
        /// </summary>
        /// <returns></returns>
        bool IsScaled { get; }

        /// <summary>
        /// Indicates if there are data in the Sketch
        /// </summary>
        /// <returns></returns>
        bool IsSketchEmpty { get; }

        /// <summary>
        /// Indicates if the Active sketch has been modified
        /// </summary>
        bool SketchModified { get; }
        
        int MaxScenesInDocument { get; }

        /// <summary>
        /// Creates an new empty single document using the current settings
        /// and sets it as the active one
        /// </summary>
        void SetupNewSingleDocument();

        void SetupNewProjectDocument(DistoFile project);

        /// <summary>
        /// Sets the same room height on every polygon of the sketch.
        /// </summary>
        void SetAllPolygonsRoomHeight(double roomHeight);

        void RemoveLabel(SketchLabel label);

        void AddUpdateLabel(SketchLabel label);

        void AddUpdateMarker(SketchMarker marker);

        void RemoveMarker(SketchMarker marker);

        void AddUpdateDocumentPlace(DocumentPlace place);

        void AddUpdateDocumentPlaces(IList<DocumentPlace> places);

        void RemoveDocumentPlace(DocumentPlace place);

        /// <summary>
        /// The result reports whether the scene was moved.
        /// </summary>
        bool MoveSceneToDocumentPlace(DocumentPlace place, Scene scene, DistoFile sceneFile);

        /// <summary>
        /// updatePlaceholder decides whether the place shows a placeholder after the scene is
        /// detached.
        /// </summary>
        void DetachSceneFromDocumentPlace(DocumentPlace place, SceneReference reference, bool updatePlaceholder);

        void AddUpdatePolygon(SketchPolygon polygon);

        void RemovePolygon(SketchPolygon polygon);

        void AddPoint(SketchPoint point);

        void RemovePoint(SketchPoint point);

        Sketch3D GetSketch3D();

        /// <summary>
        /// Returns false when there is no last document to activate.
        /// </summary>
        bool ActiveLastDocument();

        /// <summary>
        /// Changes all points of the active sketch from the model space to the real world space
        /// </summary>
        /// <param name="scaleFactor"></param>
        void ApplyOverallScale(double scaleFactor);

        void ActivateDocument(DistoFile file, IdType documentId);

        void UndoSketch(Sketch sketch);
        
        void UndoDocument(Document document);

        /// <summary>
        /// Flag Sketch to have been saved
        /// </summary>
        void ResetSketchModified();

        /// <summary>
        /// Flag Sketch to have been detected and changed
        /// </summary>
        void SetSketchModified();

        /// <summary>
        /// Adds a Scene (in Document having sceneFileId as reference) to the position (place) provided.
        /// If a scene is already in the given position (place), this scene is replaced.
        /// </summary>
        /// <returns></returns>
        bool AddSceneToDocumentPlace(DocumentPlace place, DistoFile sceneFile, Scene scene);  
        
        void ConvertToDocument(DistoFile file);

        /// <summary>
        /// Returns false and lists every place whose scene reference cannot be resolved.
        /// </summary>
        bool CanFindAllScenesConsistencyCheck(out List<Tuple<DocumentPlace, SceneReference>> missingScenes);

        void RemoveDocumentPlaces(List<DocumentPlace> places);

        /// <summary>
        /// Sorts the document places to match the order in the active sketch.
        /// </summary>
        void ReorderDocumentPlacesByActivSketch();

        void InvalidateActiveDocument();
    }
}
