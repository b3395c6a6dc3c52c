/*
 * Runs a stereo capture and measurement workflow over a stereo imaging library and keeps the
 * active scene in step with it. A dataset is first created or loaded into the library. Image pairs
 * are then added one by one: each waits for its preview on a background task and then gets a pose
 * check. Finally, capture is completed or stored, which writes metadata, distance, thumbnail and
 * scene state. DatasetReady is the shared gate: loads and image adds clear it, success sets it,
 * and measurement and computation calls check it. Each real change of DatasetReady raises
 * StateChanged. A frame counter tracks the added pairs alongside the library's own frame count.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.Core.DistoMath;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Common.Settings;
using System.Collections.Generic;

namespace Zalvalix.Service.DistoStereo
{
	/// <summary>
	/// Serves both as the stereo workflow service and as a source of image tiles. Most public
	/// members pass through to the stereo library and add readiness checks, logging and scene
	/// updates.
	/// </summary>
	public class StereoService : IStereoService, ITilesProviderService
	{
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(StereoService));
		/// <summary>
		/// Passed to WaitForDistoCoreResumed before every create or load, so the library is resumed
		/// before the dataset is touched.
		/// </summary>
		private const int DistoCoreResumeTimeout = 500;

		private readonly IDistoCore _distoCore;
		private readonly IDistoStereo _distoStereo;
		private readonly IDistoSensor _distoSensor;
		private readonly IDistoCalibration _distoCalibration;
		private readonly ISettingsService _settingsService;
		private readonly DataContext _dataContext;
		private readonly DeviceInfo _deviceInfo;
		private readonly ILocationProvider _locationProvider;
		private readonly IExportLocationProvider _exportLocationProvider;

		/// <summary>
		/// Counts stereo pairs. It is set from Info.FrameCount on create or load, incremented by
		/// AddImage, decremented by RemoveStereoImage, and reset to 0 after CompleteStereoCapture
		/// or StoreStereo.
		/// </summary>
		private int _frameNr;
		/// <summary>
		/// Backing field only; assign through DatasetReady so that StateChanged fires.
		/// </summary>
		private bool _datasetReady;
		/// <summary>
		/// Only CachePreviewImage with the primary cache updates this; LoadStereo caching frame 0
		/// does not.
		/// </summary>
		private int _primaryCachedFrameIndex;

		public event EventHandler StateChanged;
		public event EventHandler StereoInformationChanged;
		public event StereoPoseCheckCallback PoseCheckComplete;

		/// <summary>
		/// StereoPreviewReady and StereoError are invoked from the task started by AddImage, so
		/// handlers can run off the caller's thread.
		/// </summary>
		public StereoPreviewReadyCallback StereoPreviewReady { get; set; }

		public StereoCalculationReadyCallback StereoCalculationReady { get; set; }

		public StereoErrorCallback StereoError { get; set; }
		/// <summary>
		/// Reset to a new Pose on each create or load; MultiShotComputation replaces it with the
		/// pose of frame 0, left view.
		/// </summary>
		public Pose BasePose { get; set; }

		public int ProcessedFrame { get { return _distoStereo.ProcessedFrame; } }

		public StereoService(IDistoCore distoCore, IDistoStereo distoStereo, IDistoSensor distoSensor, IDistoCalibration distoCalibration,
		                     ISettingsService settingsService, DataContext dataContext, DeviceInfo deviceInfo, ILocationProvider locationProvider)
		{
			_distoCore = distoCore;
			_distoStereo = distoStereo;
			_distoSensor = distoSensor;
			_distoCalibration = distoCalibration;
			_dataContext = dataContext;
			_deviceInfo = deviceInfo;
			// The data context receives the library's working directory here, at construction.
			_dataContext.StereoDirectory = distoStereo.WorkingDirectory;

			_locationProvider = locationProvider;
			_exportLocationProvider = new ExportLocationProvider(_locationProvider);
			_settingsService = settingsService;

			BasePose = new Pose();
		}

		public StereoInformation Info => _distoStereo.Info;

		public DistoImagingMode ImagingOperationMode => _distoStereo.ImagingOperatingMode;

		public bool DatasetReady
		{
			get => _datasetReady;
			// Raises StateChanged only on a real transition, so AddImage clearing an already false
			// flag twice raises nothing.
			private set
			{
				if (_datasetReady != value)
				{
					_datasetReady = value;
					NotifyStateChanged();
				}
			}
		}

		public int FrameNr
		{
			get { return _frameNr; }
		}

		/// <summary>
		/// Returns false only when the calibration date or the last accuracy check is strictly
		/// later than the last free fall. Example: free fall on day 5, calibration on day 1, check
		/// on day 10 gives false because the check is later. Equal timestamps, or any exception
		/// while reading the dates, give true.
		/// </summary>
		public bool IsCalibrationRequired
		{
			get
			{
				try
				{
					DateTime lastFreeFall = _distoSensor.GetLastFreeFall();
					Logger.Info($"last free fall: {lastFreeFall}");
					DateTime lastCalibration = _distoCalibration.GetCalibrationDate();
					Logger.Info($"last calibration date: {lastCalibration}");
					DateTime lastCheck = _settingsService.GetSettingDateTimeValue("reality_capture.calibration_accuracy.last_check");
					Logger.Info($"last check date: {lastCheck}");
					if (lastCalibration > lastFreeFall || lastCheck > lastFreeFall)
					{
						Logger.Info("calibration not required");
						return false;
					}
				}
				catch (Exception ex)
				{
					Logger.Error("Failed to check calbration adjustment", ex);
				}

				Logger.Info("calibration required");
				return true;
			}
		}

		/// <summary>
		/// The StereoDirectory of this scene is the path used by both create and load.
		/// </summary>
		private DataModel.Common.DistoFileModel.Scene ActiveStereo => _dataContext.ActiveScene.Scene;

		private bool EdgeDetectionEnabled => _settingsService.GetSettingBoolValue("reality_capture.enable_auto_edge_detection");

		public void InvalidateDataset()
		{
			DatasetReady = false;
		}

		/// <summary>
		/// Loads the dataset, caches frame 0 left into the primary tile cache for display, and
		/// builds a thumbnail only when the scene metadata lacks one. Running inside
		/// CreateOrLoadStereo gives it readiness handling and the frame count sync.
		/// </summary>
		public void LoadStereo()
		{
			CreateOrLoadStereo(() =>
			{
				Logger.Info("Load stereo from " + ActiveStereo.StereoDirectory);
				_distoStereo.DistoStereoLoad(ActiveStereo.StereoDirectory);

				_distoStereo.CacheImage(0, StereoViewPoint.Left, EDistoImageTileCache.Primary);
				
				if (!MetadataHelper.HasThumbnail(ActiveStereo))
				{
					TryUpdateThumbnail();
				}
			});
		}

		/// <summary>
		/// Marks the dataset ready without loading anything, and only for a valid active scene;
		/// otherwise the flag is left unchanged.
		/// </summary>
		public void HoldDataset()
		{
			if(_dataContext.ActiveScene.IsValid)
				DatasetReady = true;
		}

		public void CreateNewStereo(bool createNewDocument)
		{
			// An empty dataset is created in the scene directory; the frame counter then comes
			// from the library's Info.
			CreateOrLoadStereo(() =>
			{
				_distoStereo.DistoStereoCreate(ActiveStereo.StereoDirectory);
			});
		}

		public JpgImage GetThumbnail(int pictureIndex, StereoViewPoint viewPoint)
		{
			return _distoStereo.GetThumbnail(pictureIndex, viewPoint);
		}

		public PoseCheckResult PoseCheck(int frame)
		{
			return _distoStereo.PoseCheck(frame);
		}

		/// <summary>
		/// Readiness is cleared first so that measurement calls fail during the swap, and the base
		/// pose is reset. Info is captured before the action so that StereoInformationChanged fires
		/// only if image width or height changed; a 4000x3000 dataset replaced by another 4000x3000
		/// one raises nothing. On failure readiness stays false and the exception is rethrown to
		/// the caller.
		/// </summary>
		private void CreateOrLoadStereo(Action createOrLoadAction)
		{
			try
			{
				DatasetReady = false;
				BasePose = new Pose();

				_distoCore.WaitForDistoCoreResumed(DistoCoreResumeTimeout);
				var oldInfo = Info;

				createOrLoadAction.Invoke();

				Logger.Info("DistoStereoLoaded");
				if (oldInfo.ImageHeight != Info.ImageHeight || oldInfo.ImageWidth != Info.ImageWidth)
				{
					NotifyStereoInformationChanged();
				}
				// Syncing the counter with the loaded count makes the next AddImage number its
				// frame after the existing ones.
				_frameNr = Info.FrameCount;

				DatasetReady = true;
			}
			catch (Exception exception)
			{
				Logger.Error("Failed to load dataset!", exception);
				DatasetReady = false;
				throw;
			}
		}

		/// <summary>
		/// Stores the library thumbnail as Base64 text under the "Thumbnail" metadata key. A
		/// failure is only logged, so callers carry on.
		/// </summary>
		private void TryUpdateThumbnail()
		{
			try
			{
				JpgImage image = _distoStereo.GetThumbnail();
				_dataContext.ActiveScene.SetMetataDataItem("Thumbnail", Convert.ToBase64String(image.Data), false);
			}
			catch (Exception ex)
			{
				Logger.Warn(ex.Message, ex);
			}
		}

		/// <summary>
		/// If GetSalientLines succeeds, every line is added even when its own calculation fails
		/// (see AddProminentLines); only a failure to get the lines is logged here.
		/// </summary>
		private void TryUpdateSalientLines()
		{
			try
			{
				var prominentLines = GetSalientLines();
				AddProminentLines(prominentLines);
			}
			catch (Exception ex)
			{
				Logger.Warn(ex.Message, ex);
			}
		}

		public void LaserOn()
		{
			_distoSensor.LateralLaserOn();
		}

		public void LaserOff()
		{
			_distoSensor.LaserOff();
		}

		public void PrepareShot(EShotPrepareOptions option)
		{
			_distoStereo.PrepareShot(option);
		}

		/// <summary>
		/// Readiness stays false until the background preview wait succeeds. The counter value is
		/// passed before it is incremented: with 0 frames, the wait targets frame 0 and the counter
		/// becomes 1. If AddStereoImage throws, the counter does not change.
		/// </summary>
		public void AddImage(CaptureDataset left, CaptureDataset right)
		{
			try
			{
				DatasetReady = false;
				_distoStereo.AddStereoImage(left, right);
				StartWaitingForPreviewReady(_frameNr++);
			}
			catch (Exception exception)
			{
				Logger.Error("Failed to add stereo image!", exception);
				DatasetReady = false;
				throw;
			}
		}

		private bool IsCalibrationModeEnabled
		{
			get
			{
				return _distoStereo.ImagingOperatingMode == DistoImagingMode.Calibration;
			}
		}

		public int PrimaryCachedFrameIndex
		{
			get { return _primaryCachedFrameIndex; }
		}

		/// <summary>
		/// Runs the preview wait and then the pose check off the caller's thread. A failed wait
		/// skips the pose check, because WaitForPreviewReady has already reported through
		/// StereoError and rethrown.
		/// </summary>
		private void StartWaitingForPreviewReady(int frame)
		{
			Task.Factory.StartNew(() =>
			{
				try
				{
					WaitForPreviewReady(frame);
					CheckPoseIfEnabled(frame);
				}
				catch (Exception)
				{
					//Since we are in a Task.Factory.StartNew, we have to catch exceptions,
					// so DistoStereo lib don't crash
				}
			});
		}

		/// <summary>
		/// In calibration mode the preview wait is skipped, but stereo info is still updated.
		/// Readiness is set before StereoPreviewReady so handlers can query right away. On failure
		/// readiness is left as it was, and the callback gets the core status, or -1 for any other
		/// exception.
		/// </summary>
		private void WaitForPreviewReady(int frame)
		{
			try
			{
				if (!IsCalibrationModeEnabled)
				{
					_distoStereo.WaitForPreviewReady(frame);
				}

				_distoStereo.UpdateStereoInfo();

				DatasetReady = true;
				StereoPreviewReady?.Invoke(frame);
			}
			catch (DistoCoreException distoCoreException)
			{
				Logger.Warn("Imaging processing failed " + distoCoreException.DistoStatus);
				StereoError?.Invoke(frame, distoCoreException.DistoStatus);
				throw;
			}
			catch (Exception exception)
			{
				Logger.Warn("Imaging processing failed", exception);
				StereoError?.Invoke(frame, -1);
				throw;
			}
		}

		private void CheckPoseIfEnabled(int frame)
		{
			// In calibration mode the library pose check is bypassed and Successful is reported.
			if (!IsCalibrationModeEnabled)
			{
				NotifyPoseCheckComplete(frame, PoseCheck(frame));
			}
			else
			{
				NotifyPoseCheckComplete(frame, PoseCheckResult.Successful);
			}
		}

		public double GetNextFrameDistance()
		{
			return _distoStereo.GetNextFrameDistance();
		}

		public double GetPreviewDistance(int pictureIndex)
		{
			return _distoStereo.GetPreviewDistance(pictureIndex);
		}

		public PoseInfo[] GetPoseInfos()
		{
			// Drops the frame 0 left entry and reverses the order: (0,L),(0,R),(1,L) becomes
			// (1,L),(0,R).
			return _distoStereo.GetPoseDistances().Where(p => p.ViewPoint != StereoViewPoint.Left || p.Frame != 0).Reverse().ToArray();
		}

		/// <summary>
		/// Waits on frame 0 synchronously on the caller's thread, so a processing error surfaces
		/// here before metadata is written.
		/// </summary>
		public void CompleteStereoCapture()
		{
			WaitForPreviewReady(0);
			SetMetaData();
			_frameNr = 0;
		}

		/// <summary>
		/// Writes the export location and device version strings into the active scene metadata;
		/// both completion paths call it.
		/// </summary>
		private void SetMetaData()
		{
			var location = _exportLocationProvider.GetLocation();
			MetaDataHelper.SetLocation(_dataContext.ActiveScene.Scene.MetaData, location);
			_dataContext.ActiveScene.SetMetataDataItem("ApplicationVersionName", _deviceInfo.ApplicationVersionName, false);
			_dataContext.ActiveScene.SetMetataDataItem("ApplicationVersionCode", _deviceInfo.ApplicationVersionCode.ToString(), false);
			_dataContext.ActiveScene.SetMetataDataItem("DistoCoreVersion", _deviceInfo.DistoCoreVersion.ToString(), false);
			_dataContext.ActiveScene.SetMetataDataItem("ImagingVersion", _deviceInfo.ImagingVersion.ToString(), false);
			_dataContext.ActiveScene.SetMetataDataItem("BspVersion", _deviceInfo.BspVersion, false);
			_dataContext.ActiveScene.SetMetataDataItem("AndroidVersion", _deviceInfo.AndroidVersion, false);
		}

		/// <summary>
		/// Metadata, free fall dates, EDM distance and the optional thumbnail are all handled
		/// before the optional library close, and CompleteCapture comes after it. The distance and
		/// thumbnail steps only log their failures.
		/// </summary>
		public void StoreStereo(bool updateThumbnail, bool closeStereo)
		{
			SetMetaData();
			SetFreeFallStatus();
			Logger.Info("--__--Capture Timing New--__-- after meta data set" + DateTime.Now.TimeOfDay.TotalMilliseconds);
			TrySetEdmDistance();
			Logger.Info("--__--Capture Timing New--__-- after edm distance set " + DateTime.Now.TimeOfDay.TotalMilliseconds);
			if (updateThumbnail)
			{
				TryUpdateThumbnail();
			}
			if (closeStereo)
			{
				_distoStereo.DistoStereoClose();
			}
			Logger.Info("--__--Capture Timing New--__-- after close stereo" + DateTime.Now.TimeOfDay.TotalMilliseconds);
			_dataContext.ActiveScene.CompleteCapture();
			Logger.Info("--__--Capture Timing New--__-- after complete capture " + DateTime.Now.TimeOfDay.TotalMilliseconds);
			_frameNr = 0;
		}

		public void CloseDataset()
		{
			_distoStereo.DistoStereoClose();
		}

		/// <summary>
		/// Failure is swallowed after readiness is cleared, so callers see it only through
		/// DatasetReady and StateChanged.
		/// </summary>
		public void LoadImage(int imageWidth, int imageHeight, byte[] imageData, EDistoImageTileCache cache)
		{
			try
			{
				_distoStereo.CacheImage(imageWidth, imageHeight, imageData, cache);
				DatasetReady = true;
			}
			catch(Exception)
			{
				Logger.Error("Can't cache image in loadImage");
				DatasetReady = false;
			}
		}

		public void RemoveImageTiles(EDistoImageTileCache cache)
		{
			try
			{
				// The cache is passed as its integer enum value.
				_distoStereo.RemoveTilesFromCache((int)cache);
			}
			catch (Exception)
			{
				Logger.Error("Can't remove image in RemoveImageTiles");
				DatasetReady = false;
			}
		}

		private void SetFreeFallStatus()
		{
			try
			{
				DateTime freeFall = _distoSensor.GetLastFreeFall();
				SetDateTimeIfValid("LastFreeFall", freeFall);

				DateTime lastCalibrationCheckDate = _settingsService.GetSettingDateTimeValue("reality_capture.calibration_accuracy.last_check");
				SetDateTimeIfValid("LastCalibrationCheckDate", lastCalibrationCheckDate);

				DateTime lastCalibrationAdjustmentDate = _distoCalibration.GetCalibrationDate();
				SetDateTimeIfValid("LastCalibrationAdjustmentDate", lastCalibrationAdjustmentDate);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to set free fall status", ex);
			}
		}

		/// <summary>
		/// Values not later than DateTime.MinValue, such as a default DateTime, leave the key
		/// untouched.
		/// </summary>
		private void SetDateTimeIfValid(string key, DateTime value)
		{
			if (value > DateTime.MinValue)
			{
				_dataContext.ActiveScene.Scene.MetaData.SetDateValue(key, value);
			}
		}

		private void TrySetEdmDistance()
		{
			try
			{
				double distance = GetPreviewDistance(0);
				_dataContext.ActiveScene.SetEdmDistance(distance);
			}
			catch (Exception e)
			{
				Logger.Error("Failed to get the preview distance", e);
			}
		}

		/// <summary>
		/// Processes frame 0. Readiness is checked again after each slow step so that a dataset
		/// invalidated meanwhile, by InvalidateDataset or a failed LoadImage for instance, stops
		/// before the scene state changes. Only an Empty scene gets distance, optional edge lines,
		/// thumbnail and the Captured state.
		/// </summary>
		public void SingleShotComputation()
		{
			if(!DatasetReady)
				throw new SceneNotReadyException();

			var now = DateTime.Now;
			_distoStereo.ProcessFrame(0);
			Logger.Info($"__--Scene computation--__ single shot computation duration={DateTime.Now.Subtract(now).TotalMilliseconds}ms");
			
			if(!DatasetReady)
				throw new SceneNotReadyException();
			if(_dataContext.ActiveScene.Scene.SceneState == SceneStates.Empty)
			{
				// Unlike TrySetEdmDistance, a failure here propagates and leaves the scene Empty.
				double distance = GetPreviewDistance(0);
				_dataContext.ActiveScene.SetEdmDistance(distance);

				if (EdgeDetectionEnabled)
				{
					TryUpdateSalientLines();
				}
				if(!DatasetReady)
					throw new SceneNotReadyException();
				TryUpdateThumbnail();
				if(!DatasetReady)
					throw new SceneNotReadyException();
				_dataContext.ActiveScene.Scene.SceneState = SceneStates.Captured;
				_dataContext.ActiveScene.CompleteCapture();
			}
		}

		/// <summary>
		/// Processes the last frame only when there are two or more frames: a FrameCount of 3 gives
		/// ProcessFrame(2), and 1 skips processing. A count of 3 or 2 sets the state, and
		/// CompleteCapture is called only when the state actually changes, so repeated calls do not
		/// save again. Other counts leave the state as is.
		/// </summary>
		public void MultiShotComputation()
		{
			if(!DatasetReady)
				throw new SceneNotReadyException();

			if (Info.FrameCount > 1)
			{
				var now = DateTime.Now;
				_distoStereo.ProcessFrame(Info.FrameCount - 1);
				Logger.Info($"__--Scene computation--__ multi shot computation duration={DateTime.Now.Subtract(now).TotalMilliseconds}ms, frame count={Info.FrameCount}");
			}
			
			BasePose = _distoStereo.GetPose(0, StereoViewPoint.Left);
			Logger.Info($"Base pose: {BasePose}");
			
			if(!DatasetReady)
				throw new SceneNotReadyException();
			if (_distoStereo.Info.FrameCount == 3 && _dataContext.ActiveScene.Scene.SceneState != SceneStates.ComputationOfAllCaptures)
			{
				_dataContext.ActiveScene.Scene.SceneState = SceneStates.ComputationOfAllCaptures;
				_dataContext.ActiveScene.CompleteCapture();
			}
			if (_distoStereo.Info.FrameCount == 2 && _dataContext.ActiveScene.Scene.SceneState != SceneStates.Multishot)
			{
				_dataContext.ActiveScene.Scene.SceneState = SceneStates.Multishot;
				_dataContext.ActiveScene.CompleteCapture();
			}
		}

		public void RemoveStereoImage(int pictureIndex)
		{
			_distoStereo.RemoveStereoImage(pictureIndex);
			// The counter drops only after the library removal succeeds; readiness is not touched.
			_frameNr--;
		}

		public void CachePreviewImage(int frame, StereoViewPoint viewPoint, EDistoImageTileCache cache)
		{
			_distoStereo.CacheImage(frame, viewPoint, cache);
			// Only the primary cache updates PrimaryCachedFrameIndex.
			if (cache == EDistoImageTileCache.Primary)
			{
				_primaryCachedFrameIndex = frame;
			}
		}

		public DistoCoreImage GetImagePreview(int pictureIndex, StereoViewPoint viewPoint)
		{
			CheckDatasetReady();
			return _distoStereo.GetStereoImage(pictureIndex, viewPoint);
		}

		public JpgImage GetImage(int index, StereoViewPoint viewPoint)
		{
			return _distoStereo.GetJpgImage(index, viewPoint);
		}

		/// <summary>
		/// Opens another scene's directory in the library, reads one JPEG and closes the library in
		/// finally, on success as well. Any failure is rethrown as OutOfMemoryException with the
		/// original as inner exception. DatasetReady is not changed.
		/// </summary>
		public JpgImage LoadAndGetImage(Scene scene, int index, StereoViewPoint viewPoint)
		{
			try
			{
				_distoStereo.DistoStereoLoad(scene.StereoDirectory);
				Logger.Info("Scene deployed!");
				var jpgImage = _distoStereo.GetJpgImage(index, viewPoint);
				Logger.Info($"Succeeded to load jpg-Image!");
				return jpgImage;
			}
			catch (Exception ex)
			{
				Logger.Warn("Failed to get image from imaging lib!", ex);
				throw new OutOfMemoryException("Failed to get image from imaging lib!", ex);
			}
			finally
			{
				_distoStereo.DistoStereoClose();
			}
		}

		public void GetDistoImageTile(DistoCoreImageTile tile)
		{
			CheckDatasetReady();
			_distoStereo.GetDistoStereoImageTile(tile);
		}

		/// <summary>
		/// Both points are computed before the length. A failure propagates before
		/// ComputationResult is assigned, so the line keeps its previous result.
		/// </summary>
		public void Calculate(SceneLine line)
		{
			CheckDatasetReady();
			LineComputationResult lineComputationResult = new LineComputationResult();
			lineComputationResult.StartPoint = CalculatePoint(line.StartPoint);
			lineComputationResult.EndPoint = CalculatePoint(line.EndPoint);
			lineComputationResult.Length = CalculateLength(lineComputationResult.StartPoint, lineComputationResult.EndPoint);
			line.ComputationResult = lineComputationResult;
		}

		/// <summary>
		/// Not-ready also yields false, because CalculatePoint checks readiness inside this try.
		/// </summary>
		public bool CheckPointCalulation(PicturePoint point)
		{
			try
			{
				CalculatePoint(point);
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		public void Calculate(SceneArea area)
		{
			CheckDatasetReady();

			// The existing vertices are reused and only the area is recomputed.
			var areaComputationResult = new AreaComputationResult
			{
				Vertices = area.ComputationResult.Vertices,
				Area = GetSlopeArea(area.ComputationResult.Vertices)
			};

			area.ComputationResult = areaComputationResult;
		}

		/// <summary>
		/// Fits a plane through the first three vertices, projects every vertex into 2D on it, and
		/// takes the polygon area there.
		/// </summary>
		public static double GetSlopeArea(IList<ScenePoint> vertices)
		{
			Plane plane = GetSlopePlane(vertices);
			Projection projection = plane.GetProjection();

			var projectedVertices = GetProjectedVertices(vertices, projection);
			CPolygon2D surfaceArea = new CPolygon2D(projectedVertices);
			return surfaceArea.GetPolygonArea();
		}

		public static Point2D[] GetProjectedVertices(IList<ScenePoint> vertices, Projection projection)
		{
			Point2D[] projectedVertices = new Point2D[vertices.Count];
			for (int i = 0; i < vertices.Count; i++)
			{
				projectedVertices[i] = projection.Transform(vertices[i]);
			}

			return projectedVertices;
		}

		/// <summary>
		/// Any failure, including fewer than three vertices, falls back to the plane with normal
		/// (0,0,1) and offset 0.
		/// </summary>
		public static Plane GetSlopePlane(IList<ScenePoint> vertices)
		{
			Plane plane;
			try
			{
				Triangle radTrg = new Triangle(vertices[0], vertices[1], vertices[2]);
				plane = radTrg.GetPlane();
			}
			catch
			{
				plane = new Plane(new Vector(0.0, 0.0, 1.0), 0.0);
			}

			return plane;
		}

		public ScenePoint CalculatePoint(PicturePoint point)
		{
			// This readiness check sits outside the try, so a DatasetNotReadyException is not
			// logged here.
			CheckDatasetReady();
			try
			{
				DateTime time = DateTime.Now;
				ScenePoint computeScenePoint;
				// With matching points, all observations go to the library together, with the
				// clicked point first; otherwise only the point itself is used.
				if (point.MatchingPoints.Any())
				{
					PicturePoint[] picturePoints = GetPicturePoints(point, point.MatchingPoints);
					computeScenePoint = _distoStereo.GetStereoPosition(picturePoints);
				}
				else
				{
					computeScenePoint = _distoStereo.GetStereoPosition(point);
				}
				var duration = (DateTime.Now - time).TotalMilliseconds;
				Logger.Info($"Point calculation duration: {duration:F0}");
				return computeScenePoint;
			}
			catch (DistoCoreException exception)
			{
				Logger.Warn($"Failed to calculate point. DistoStatus = {exception.DistoStatus}", exception);
				throw;
			}
			catch (Exception exception)
			{
				Logger.Warn("Failed to calculate point.", exception);
				throw;
			}
		}

		/// <summary>
		/// Shifts indices by one: with two matches the array holds 3 points, points[1] =
		/// matchingPoints[0] and points[2] = matchingPoints[1]. Only index, X, Y and ViewPoint are
		/// copied.
		/// </summary>
		private PicturePoint[] GetPicturePoints(PicturePoint point, XmlSerializableList<MatchingPoint> matchingPoints)
		{
			PicturePoint[] points = new PicturePoint[matchingPoints.Count + 1];
			points[0] = point;
			for (int i = 1; i < matchingPoints.Count + 1; i++)
			{
				var mp = matchingPoints[i - 1];
				PicturePoint pp = new PicturePoint();
				pp.PictureIndex = mp.PictureIndex;
				pp.X = mp.X;
				pp.Y = mp.Y;
				pp.ViewPoint = mp.ViewPoint;
				points[i] = pp;
			}

			return points;
		}

		public ScenePoint CalculatePoint(PicturePoint[] points)
		{
			CheckDatasetReady();
			try
			{
				return _distoStereo.GetStereoPosition(points);
			}
			catch (DistoCoreException exception)
			{
				Logger.Warn($"Failed to calculate point from {points.Length} ImagePoints. DistoStatus = {exception.DistoStatus}", exception);
				throw;
			}
			catch (Exception exception)
			{
				Logger.Warn("Failed to calculate point.", exception);
				throw;
			}
		}

		public SceneLength CalculateLength(ScenePoint startPoint, ScenePoint endPoint)
		{
			CheckDatasetReady();
			try
			{
				return _distoStereo.GetStereoDistance(startPoint, endPoint);
			}
			catch (DistoCoreException exception)
			{
				Logger.Warn($"Failed to calculate line length. DistoStatus = {exception.DistoStatus}", exception);
				throw;
			}
			catch (Exception exception)
			{
				Logger.Warn("Failed to calculate line length.", exception);
				throw;
			}
		}

		/// <summary>
		/// The search window comes from dimension. An unsnapped result becomes
		/// SnappingNotAbleException, which the catch logs and rethrows, so callers get an exception
		/// both for no snap and for library errors.
		/// </summary>
		public PicturePoint TryGetSnappedPoint(PicturePoint point, SnapViewDimension dimension)
		{
			try
			{
				DateTime time = DateTime.Now;
				PicturePoint snappedPicturePoint;
				bool snapped = _distoStereo.TryGetSnappedPoint(
						point,
						dimension.StartX,
						dimension.StartY,
						dimension.EndX,
						dimension.EndY,
						out snappedPicturePoint);
				var duration = (DateTime.Now - time).TotalMilliseconds;
				Logger.Info($"Snapping duration: {duration:F0}");
				if (!snapped)
				{
					throw new SnappingNotAbleException();
				}
				return snappedPicturePoint;
			}
			catch (Exception exception)
			{
				Logger.Warn("Failed to get snapped point.", exception);
				throw;
			}
		}

		/// <summary>
		/// The search window is the whole image, from (0,0) to the current width and height. The
		/// library also supplies the scene point of the snapped position.
		/// </summary>
		public PicturePoint TryGetSnappedMeasurablePoint(PicturePoint point, out ScenePoint scenePoint)
		{
			try
			{
				PicturePoint snappedPoint;
				var startX = 0;
				var startY = 0;
				var width = _distoStereo.Info.ImageWidth;
				var height = _distoStereo.Info.ImageHeight;
				DateTime time = DateTime.Now;
				bool snapped = _distoStereo.TryGetMeasurableSnappingPoint(point, startX, startY, width, height, out snappedPoint, out scenePoint);
				var duration = (DateTime.Now - time).TotalMilliseconds;
				Logger.Info($"Measurable snapping duration: {duration:F0}");
				if (!snapped)
				{
					throw new SnappingNotAbleException();
				}

				return snappedPoint;
			}
			catch (Exception exception)
			{
				Logger.Warn("Failed to get snapped point.", exception);
				throw;
			}
		}

		public void GetEpipolarLine(PicturePoint point, int pictureIndex, StereoViewPoint viewPoint,
		                            out PicturePoint p1, out PicturePoint p2)
		{
			// Like the other measurement calls, a not-ready dataset throws
			// DatasetNotReadyException before the library is asked.
			CheckDatasetReady();
			try
			{
				_distoStereo.GetEpipolarLine(point, pictureIndex, viewPoint, out p1, out p2);
			}
			catch (DistoCoreException exception)
			{
				Logger.Warn($"Failed to get epipolar line. DistoStatus = {exception.DistoStatus}", exception);
				throw;
			}
			catch (Exception exception)
			{
				Logger.Warn("Failed to get epipolar line.", exception);
				throw;
			}
		}

		/// <summary>
		/// Always searches frame 0, left view, and passes 5 to the library as given.
		/// </summary>
		public PictureLine[] GetSalientLines()
		{
			return _distoStereo.GetSalientLines(0, StereoViewPoint.Left, 5);
		}

		public PicturePoint GetMeasurableAreaCornerPoint()
		{
			try
			{
				return _distoStereo.GetBottomLeftMeasurablePicturePoint();
			}
			catch (DistoCoreException exception)
			{
				Logger.Warn($"Failed to get measurable corner point. DistoStatus = {exception.DistoStatus}", exception);
				throw;
			}
			catch (Exception exception)
			{
				Logger.Warn("Failed to get measurable corner point.", exception);
				throw;
			}
		}

		/// <summary>
		/// Throws DatasetNotReadyException, a different type from the SceneNotReadyException used
		/// by the computation methods.
		/// </summary>
		private void CheckDatasetReady()
		{
			if (!DatasetReady)
			{
				throw new DatasetNotReadyException();
			}
		}

		private void NotifyStereoInformationChanged()
		{
			if (StereoInformationChanged != null)
			{
				StereoInformationChanged(this, EventArgs.Empty);
			}
		}

		private void NotifyStateChanged()
		{
			if (StateChanged != null)
			{
				Logger.Info("StereoService.NotifyStateChanged");
				StateChanged(this, EventArgs.Empty);
			}
		}

		public string GetErrorMessage(int errorCode)
		{
			return _distoStereo.GetErrorMessage(errorCode);
		}

		/// <summary>
		/// Each line is added to the scene even when Calculate fails; such a line keeps whatever
		/// ComputationResult a new SceneLine has.
		/// </summary>
		private void AddProminentLines(PictureLine[] prominentLines)
		{
			foreach (var prominentLine in prominentLines)
			{
				var sceneLine = new SceneLine
				{
					StartPoint = prominentLine.StartPoint,
					EndPoint = prominentLine.EndPoint
				};
				try
				{
					Calculate(sceneLine);
				}
				catch (Exception)
				{
					Logger.Info("Failed to calculate scene line");
					// Ignored.
				}
				_dataContext.ActiveScene.Scene.Lines.Add(sceneLine);
			}
		}

		public JpgImage GetPreviewImage(int frameIndex, StereoViewPoint viewPoint, int desiredWidth, int desiredHeight)
		{
			return _distoStereo.GetPreviewImage(frameIndex, viewPoint, desiredWidth, desiredHeight);
		}

		/// <summary>
		/// Called from the background task started by AddImage, so subscribers run off the caller's
		/// thread.
		/// </summary>
		private void NotifyPoseCheckComplete(int frame, PoseCheckResult result)
		{
			if (PoseCheckComplete != null)
			{
				PoseCheckComplete(frame, result);
			}
		}
	}
}
