/*
 * Declares the operations on the active Scene: creating, activating, renaming, deleting and
 * undoing scenes, editing their lines, areas and enhanced areas, and computing points, lengths and
 * areas. Readiness is exposed through DatasetReady and IsComputationReady, with InvalidateDataset
 * beside them. The setup methods differ by target: a standalone single scene, a scene inside a
 * project DistoFile, or a numbered lantatec scene.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public interface ISceneService
    {
        Scene ActiveScene { get; }

        string SceneTitle { get; }

        string SceneDate { get; }

        Pose BasePose { get; }

        bool DatasetReady { get; }

        bool IsComputationReady { get; }

        bool DeleteScene();

        void RenameScene(string newName);

        void Undo(Scene document);

        bool ActivateLastScene();

        /// <summary>
        /// Picks one scene inside the given file by its IdType identifier.
        /// </summary>
        void ActivateScene(DistoFile file, IdType sceneId);

        void SetupNewSingleScene();

        void SetupNewProjectScene(DistoFile project);

        /// <summary>
        /// The counter numbers the new scene within the lantatec project.
        /// </summary>
        void SetupNewLantatecScene(DistoFile project, int lantatecSceneCounter);

        void AddNewSceneToCurrentDocument();

        void UpdateSceneLine(SceneLine sceneLine);

        void UpdateSceneArea(SceneArea sceneArea);
        
        void UpdateEnhanceArea(SceneEnhanceArea sceneEnhanceArea);

        void RemoveLine(SceneLine sceneLine);

        void RemoveArea(SceneArea sceneArea);

        void RemoveEnhancedArea(SceneEnhanceArea sceneEnhanceArea);

        void RecalculateScenePoints();
        
        void NotifyDataModelChanged();

        /// <summary>
        /// Calculates a 3D coordinate from a 2D point that exists in the scene pictures
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        ScenePoint CalculatePoint(PicturePoint point);


        /// <summary>
        /// Unlike TryCalculateLine, this returns the SceneLength it builds from the given
        /// computation result.
        /// </summary>
        SceneLength TryCalculateLength(LineComputationResult computationResult);

        void CalculateArea(SceneArea area);

        /// <summary>
        /// Receives both endpoints with the computation result and returns nothing, unlike
        /// TryCalculateLength.
        /// </summary>
        void TryCalculateLine(LineComputationResult computationResult, ScenePoint start, ScenePoint end);

        void AddCurrentFileToRecents();

        void StorePreview(byte[] preview);

        void InvalidateDataset();
    }
}
