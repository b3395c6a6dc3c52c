using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// App-level stereo service over the engine: capture, computation, measurement and storage of
	/// stereo datasets.
	/// </summary>
	public interface IStereoService : ITilesProviderService
	{
		#region events

		/// <summary>
		/// Raised when the service state changes.
		/// </summary>
		event EventHandler StateChanged;
		/// <summary>
		/// Raised when Info changes.
		/// </summary>
		event EventHandler StereoInformationChanged;
		/// <summary>
		/// Raised with the result of a pose check.
		/// </summary>
		event StereoPoseCheckCallback PoseCheckComplete;

		#endregion

		#region properties

		/// <summary>
		/// Set-only callback for a ready preview; setting it replaces the previous one.
		/// </summary>
		StereoPreviewReadyCallback StereoPreviewReady { set; }
		/// <summary>
		/// Set-only callback for a finished calculation.
		/// </summary>
		StereoCalculationReadyCallback StereoCalculationReady { set; }
		/// <summary>
		/// Set-only callback for a frame that failed.
		/// </summary>
		StereoErrorCallback StereoError { set; }

		/// <summary>
		/// Information about the current dataset.
		/// </summary>
		StereoInformation Info { get; }

		/// <summary>
		/// True once the dataset can be used.
		/// </summary>
		bool DatasetReady { get; }

		/// <summary>
		/// Current imaging mode.
		/// </summary>
		DistoImagingMode ImagingOperationMode { get; }

		/// <summary>
		/// True when a calibration must run first.
		/// </summary>
		bool IsCalibrationRequired { get; }

		/// <summary>
		/// Pose the others are related to.
		/// </summary>
		Pose BasePose { get; }

		/// <summary>
		/// Index of the last processed frame.
		/// </summary>
		int ProcessedFrame { get; }

		/// <summary>
		/// Frame index held in the primary tile cache.
		/// </summary>
		int PrimaryCachedFrameIndex { get; }

		#endregion

		/// <summary>
		/// Preview image of one frame and view point.
		/// </summary>
		DistoCoreImage GetImagePreview(int pictureIndex, StereoViewPoint viewPoint);

		/// <summary>
		/// Computes the given area.
		/// </summary>
		void Calculate(SceneArea area);

		/// <summary>
		/// Computes the given line.
		/// </summary>
		void Calculate(SceneLine line);

		/// <summary>
		/// Scene point of one picture point.
		/// </summary>
		ScenePoint CalculatePoint(PicturePoint point);

		/// <summary>
		/// Distance between two scene points.
		/// </summary>
		SceneLength CalculateLength(ScenePoint startPoint, ScenePoint endPoint);

		/// <summary>
		/// Rounds the measurable area origin point to the nearest measurable point
		/// </summary>
		/// <param name="point">The potentially non-measurable point</param>
		/// <returns>The input point if it is measurable, rounded coordinates of the passed
		/// point if it belongs to the level p plane, or an invalid point if
		/// other measurable area points must be considered</returns>
		PicturePoint TryGetSnappedPoint(PicturePoint point, SnapViewDimension dimension);

		/// <summary>
		/// Obtain a snapped measurable point.
		/// </summary>
		/// <param name="point">original point</param>
		/// <param name="scenePoint">the evaluated point if the method returns a valid
		/// PicturePoint. Otherwise the unchanged passed reference</param>
		/// <returns>The snapped point if valid, an invalid PicturePoint otherwise.</returns>
		PicturePoint TryGetSnappedMeasurablePoint(PicturePoint point, out ScenePoint scenePoint);

		/// <summary>
		/// Switches on the laser.
		/// </summary>
		void LaserOn();

		/// <summary>
		/// Switches off the laser.
		/// </summary>
		void LaserOff();

		/// <summary>
		/// Prepares the next shot.
		/// </summary>
		void PrepareShot(EShotPrepareOptions option);

		/// <summary>
		/// Adds a stereo pair from two capture datasets.
		/// </summary>
		void AddImage(CaptureDataset left, CaptureDataset right);

		/// <summary>
		/// Finishes capturing.
		/// </summary>
		void CompleteStereoCapture();

		/// <summary>
		/// Creates a new dataset, and a new document as well when requested.
		/// </summary>
		void CreateNewStereo(bool createNewDocument);

		/// <summary>
		/// Loads the dataset.
		/// </summary>
		void LoadStereo();

		/// <summary>
		/// One scene point from several picture points.
		/// </summary>
		ScenePoint CalculatePoint(PicturePoint[] points);

		/// <summary>
		/// Marks the dataset as no longer valid.
		/// </summary>
		void InvalidateDataset();

		/// <summary>
		/// Removes one frame.
		/// </summary>
		void RemoveStereoImage(int pictureIndex);

		/// <summary>
		/// Gets the next frame distance.
		/// <remarks>The next frame is the frame that can be added and is under evaluation by the framework. This can have
		/// also a different value if it is in the bottom right corner. Therefore the return value of this function.
		/// </remarks>
		/// </summary>
		/// <returns></returns>
		double GetNextFrameDistance();

		/// <summary>
		/// Caches a frame preview in the chosen tile cache.
		/// </summary>
		void CachePreviewImage(int frame, StereoViewPoint viewPoint, EDistoImageTileCache cache);

		/// <summary>
		/// Preview distance of the frame.
		/// </summary>
		double GetPreviewDistance(int pictureIndex);

		/// <summary>
		/// True when the point can be computed.
		/// </summary>
		bool CheckPointCalulation(PicturePoint point);

		/// <summary>
		/// End points of the epipolar line for the point.
		/// </summary>
		void GetEpipolarLine(PicturePoint point, int pictureIndex,
			StereoViewPoint viewPoint, out PicturePoint p1, out PicturePoint p2);

		/// <summary>
		/// Maps a stereo error code to its message.
		/// </summary>
		string GetErrorMessage(int errorCode);

		/// <summary>
		/// Salient lines of the current image.
		/// </summary>
		PictureLine[] GetSalientLines();

		/// <summary>
		/// Pose information of all frames.
		/// </summary>
		PoseInfo[] GetPoseInfos();

		/// <summary>
		/// Computes from one shot.
		/// </summary>
		void SingleShotComputation();

		/// <summary>
		/// Computes from several shots.
		/// </summary>
		void MultiShotComputation();

		/// <summary>
		/// Stores the dataset, optionally updating the thumbnail and closing it.
		/// </summary>
		void StoreStereo(bool updateThumbnail, bool closeStereo);

		/// <summary>
		/// Thumbnail of one frame image.
		/// </summary>
		JpgImage GetThumbnail(int pictureIndex, StereoViewPoint viewPoint);

		/// <summary>
		/// Checks whether the frame has a usable pose.
		/// </summary>
		PoseCheckResult PoseCheck(int frame);

		/// <summary>
		/// Keeps the dataset open.
		/// </summary>
		void HoldDataset();

		/// <summary>
		/// Closes the dataset.
		/// </summary>
		void CloseDataset();

		/// <summary>
		/// Loads raw image data into a tile cache.
		/// </summary>
		void LoadImage(int imageWidth, int imageHeight, byte[] imageData, EDistoImageTileCache primary);

		/// <summary>
		/// Removes the tiles of one cache.
		/// </summary>
		void RemoveImageTiles(EDistoImageTileCache cache);
	}
}
