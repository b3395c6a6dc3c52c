/*
 * Abstract base for layers that draw vector features. It wraps the commands that create the layer,
 * move points and remove objects, and sends each one with this layer's id and the composite id.
 * Configure creates the layer through the TelrenexService singleton and sets InitDone. The
 * protected CreateLayer sends the same creation command through the instance executor and does not
 * set InitDone. RemoveAllObjects empties LastAddedIds and clears the remote dynamic features in
 * the same call. GetSubList splits an id list into chunks of at most nSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public abstract class MapFeatureLayer : MapLayer
    {
        #region Fields

        /// <summary>
        /// Subclasses record ids in this list; RemoveAllObjects is the only method here that
        /// changes it.
        /// </summary>
        protected readonly IList<string> LastAddedIds;

        /// <summary>
        /// Starting value for TextZOffset; LineZOffset starts at zero.
        /// </summary>
        private const int DefaultTextOffset = 20;
        /// <summary>
        /// Passed unchanged to both layer-creation paths.
        /// </summary>
        private readonly int _priority;
        private double _lineZOffset;
        private double _textZOffset;

        #endregion Fields

        protected MapFeatureLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera, int priority)
            : base(executor, compositeId, layerId, camera)
        {
            LastAddedIds = new List<string>();
            _textZOffset = DefaultTextOffset;
            _priority = priority;
        }

        #region Properties

        internal double LineZOffset
        {
            get { return _lineZOffset; }
            set { _lineZOffset = value; }
        }

        public double TextZOffset
        {
            get { return _textZOffset; }
            set { _textZOffset = value; }
        }

        /// <summary>
        /// Runs through the TelrenexService singleton. CreateLayer instead runs through this layer's
        /// executor.
        /// </summary>
        public override void Configure()
        {
            var createLayer = CommandHelper.CreateFeatureLayer(LayerId, _priority);
            TelrenexService.Instance.Execute(CompositeId, createLayer);
            InitDone = true;
        }

        protected void MovePointPosition(World2DPoint newPos, string id, int index)
        {
            var movePoint = CommandHelper.CreateMoveString(newPos, id, index, LayerId);
            Executor.ExecuteJsonCommand(movePoint, CompositeId, false);
        }

        /// <summary>
        /// Sends all moves in one layer command, whereas MovePointPosition sends one JSON command
        /// per point.
        /// </summary>
        protected void MovePointsPosition(IList<MovePoint> points)
        {
            var cmd = new LayerCommand(new CmdMovePoints() { MovePoints = points.ToArray() }, LayerId);
            Executor.ExecuteLayerCommand(cmd, CompositeId, false);
        }

        /// <summary>
        /// Z is fixed at zero whatever newPos holds; only X and Y are copied.
        /// </summary>
        protected MovePoint GetMovePoint(World2DPoint newPos, string id, int index)
        {
            return new MovePoint { X = newPos.X, Y = newPos.Y, Z = 0, Id = id, PointIndex = index };
        }

        protected void RemoveAllObjects()
        {
             // The local list is cleared before the command is sent, so it is already empty if the
             // executor call then fails.
             LastAddedIds.Clear();

        
            var cmd = new LayerCommand(new CmdClearAllDynamicFeatures {ClearAllDynamicFeatures = new ClearAllDynamicFeatures()}, LayerId);
            Executor.ExecuteLayerCommand(cmd, CompositeId, false);
        }

        /// <summary>
        /// Example: 120 ids with the default nSize of 50 give chunks covering indices 0–49, 50–99
        /// and 100–119. An empty list gives an empty result.
        /// </summary>
        public static List<List<string>> GetSubList(List<string> ids, int nSize = 50)
        {
            var list = new List<List<string>>();

            for (int i = 0; i < ids.Count; i += nSize)
            {
                // Math.Min shortens the last chunk to the ids that remain, so GetRange never runs
                // past the end.
                list.Add(ids.GetRange(i, Math.Min(nSize, ids.Count - i)));
            }

            return list;
        }

        public void RemoveObject(string id)
        {
            var obj = CommandHelper.RemoveObject(id, LayerId);
            Executor.ExecuteLayerCommand(obj, CompositeId, false);
        }

        #endregion Properties

        /// <summary>
        /// Same command as Configure but sent through this layer's executor; InitDone is left
        /// unchanged.
        /// </summary>
        protected void CreateLayer()
        {
            var createLayer = CommandHelper.CreateFeatureLayer(LayerId, _priority);
            Executor.ExecuteCreateLayerCommand(createLayer, CompositeId, false);
        }
    }
}
