using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
	/// <summary>
	/// Low-level stereo dataset access of the core library; a dataset must be created or loaded
	/// before images are added or queried, and closed afterwards.
	/// </summary>
	public interface IDistoStereo
	{
		/// <summary>
		/// Current imaging mode.
		/// </summary>
		DistoImagingMode ImagingOperatingMode { get; }

		/// <summary>
		/// Information about the open stereo dataset; refresh with UpdateStereoInfo.
		/// </summary>
		StereoInformation Info { get; }

		/// <summary>
		/// Folder the stereo engine works in.
		/// </summary>
		string WorkingDirectory { get; }
		
		/// <summary>
		/// Calibration data source in use.
		/// </summary>
		DistoImagingCalibrationMode CalibrationMode { get; }

		/// <summary>
		/// Index of the last processed frame.
		/// </summary>
		int ProcessedFrame { get; }

		/// <summary>
		/// Creates a new dataset in the given directory.
		/// </summary>
		void DistoStereoCreate(string directory);

		/// <summary>
		/// Loads an existing dataset from the given path.
		/// </summary>
		void DistoStereoLoad(string path);

		/// <summary>
		/// Closes the open dataset.
		/// </summary>
		void DistoStereoClose();

		/// <summary>
		/// Adds a stereo pair of equal size; each side carries its own timestamp.
		/// </summary>
		void AddStereoImage(int width, int height, byte[] leftData,
			byte[] rightData, long leftTimestamp, long rightTimestamp);

		/// <summary>
		/// Returns one image of the given frame and view point.
		/// </summary>
		DistoCoreImage GetStereoImage(int pictureIndex,
			StereoViewPoint viewPoint);

		/// <summary>
		/// Fills the tile whose parameters the caller has set.
		/// </summary>
		void GetDistoStereoImageTile(DistoCoreImageTile tile);

		/// <summary>
		/// Try to get snapped measurable point within not selected polyline.
		/// </summary>
		/// <param name="point">Current tapped point</param>
		/// <param name="startX">Start x coordinate boundary</param>
		/// <param name="startY">Start y coordinate boundary</param>
		/// <param name="endX">End x coordinate boundary</param>
		/// <param name="endY">End y coordinate boundary</param>
		/// <param name="snappedPoint">Snapped point if any</param>
		/// <returns>weather or not snap succeded</returns>
		bool TryGetSnappedPoint(PicturePoint point, int startX, int startY, int endX, int endY,
			out PicturePoint snappedPoint);

		/// <summary>
		/// Try to obtain a measurable snapped polyline point within the selected polyline
		/// </summary>
		/// <param name="point">Current tapped point</param>
		/// <param name="startX">Start x coordinate boundary</param>
		/// <param name="startY">Start y coordinate boundary</param>
		/// <param name="endX">End x coordinate boundary</param>
		/// <param name="endY">End y coordinate boundary</param>
		/// <param name="snappedPoint">Unmeasurable snapped image point</param>
		/// <param name="scenePoint">Evaluated point if measurable, unevaluated if unmeasurable</param>
		/// <returns>wether or not snapping succeded</returns>
		bool TryGetMeasurableSnappingPoint(PicturePoint point, int startX, int startY, int endX, int endY,
			out PicturePoint snappedPoint, out ScenePoint scenePoint);

		/// <summary>
		/// Computes the scene position of one picture point.
		/// </summary>
		ScenePoint GetStereoPosition(PicturePoint point);

		/// <summary>
		/// Computes one scene position from several picture points.
		/// </summary>
		ScenePoint GetStereoPosition(PicturePoint[] points);

		/// <summary>
		/// Computes the distance between two scene points.
		/// </summary>
		SceneLength GetStereoDistance(ScenePoint startPoint, ScenePoint endPoint);

		/// <summary>
		/// Returns the dataset thumbnail.
		/// </summary>
		JpgImage GetThumbnail();

		/// <summary>
		/// Prepares the next shot with or without measurement or tracking.
		/// </summary>
		void PrepareShot(EShotPrepareOptions option);

		/// <summary>
		/// Returns a frame image as jpg.
		/// </summary>
		JpgImage GetJpgImage(int pictureIndex, StereoViewPoint viewPoint);

		/// <summary>
		/// Returns the two end points of the epipolar line for the point in the given image.
		/// </summary>
		void GetEpipolarLine(PicturePoint point, int pictureIndex,
			StereoViewPoint viewPoint, out PicturePoint p1, out PicturePoint p2);

		/// <summary>
		/// Removes the frame with the given index.
		/// </summary>
		void RemoveStereoImage(int pictureIndex);

		/// <summary>
		/// Caches a frame image in the primary or secondary tile cache.
		/// </summary>
		void CacheImage(int pictureIndex, StereoViewPoint viewPoint, EDistoImageTileCache cache);

		/// <summary>
		/// Refreshes Info from the engine.
		/// </summary>
		void UpdateStereoInfo();

		/// <summary>
		/// Gets the next frame distance.
		/// <remarks>The next frame is the frame that can be added and is under evaluation by the framework. This can have
		/// also a different value if it is in the bottom right corner. Therefore the return value of this function.
		/// </remarks>
		/// </summary>
		/// <returns></returns>
		double GetNextFrameDistance();

		/// <summary>
		/// Preview distance of the given frame.
		/// </summary>
		double GetPreviewDistance(int pictureIndex);

		/// <summary>
		/// Maps a stereo error code to its message.
		/// </summary>
		string GetErrorMessage(int errorCode);

		/// <summary>
		/// Returns up to the requested number of salient lines of an image.
		/// </summary>
		PictureLine[] GetSalientLines(int pictureIndex, StereoViewPoint viewPoint, int requestedLineCount);

		/// <summary>
		/// Returns the distances of all poses.
		/// </summary>
		PoseInfo[] GetPoseDistances();

		/// <summary>
		/// Blocks until the preview of the frame is ready.
		/// </summary>
		void WaitForPreviewReady(int frame);

		/// <summary>
		/// Blocks until the calculation of the frame is ready.
		/// </summary>
		void WaitForCalculationReady(int frame);

		/// <summary>
		/// Adds a stereo pair from two capture datasets.
		/// </summary>
		void AddStereoImage(CaptureDataset left, CaptureDataset right);

		/// <summary>
		/// Checks whether the frame has a usable pose.
		/// </summary>
		PoseCheckResult PoseCheck(int frame);

		/// <summary>
		/// Pose of the given frame and view point.
		/// </summary>
		Pose GetPose(int pictureIndex, StereoViewPoint viewPoint);

		/// <summary>
		/// Starts processing of the frame.
		/// </summary>
		void ProcessFrame(int frame);

		/// <summary>
		/// Thumbnail of a single frame image.
		/// </summary>
		JpgImage GetThumbnail(int pictureIndex, StereoViewPoint viewPoint);

		/// <summary>
		/// Preview image scaled to the given size.
		/// </summary>
		JpgImage GetPreviewImage(int pictureIndex, StereoViewPoint viewPoint, int width, int height);

		/// <summary>
		/// Bottom-left picture point that can still be measured.
		/// </summary>
		PicturePoint GetBottomLeftMeasurablePicturePoint();

		/// <summary>
		/// Caches raw image data in the chosen tile cache.
		/// </summary>
		void CacheImage(int imageWidth, int imageHeight, byte[] imageArray, EDistoImageTileCache imageCache);

		/// <summary>
		/// Removes the tiles of the cache given by its numeric value.
		/// </summary>
		void RemoveTilesFromCache(int imageCache);
	}
}
