/*
 * Keeps the drawing layers keyed by an int id and forwards each Update overload to every layer.
 * The constructor creates only layer 10, so GetLayer with any other id throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
	public class DrawingSketchModel
	{
		private readonly Dictionary<int, DrawingSketchLayer> _layers;

		public DrawingSketchLayer GetLayer(int layerId)
		{
			return _layers[layerId];
		}

		public DrawingSketchModel()
		{
			_layers = new Dictionary<int, DrawingSketchLayer>
			{
				{ 10, new DrawingSketchLayer() }
			};
		}

		public void Update(Sketch sketch, bool isScaled, bool showSecurePoints)
		{
			foreach (var layerId in _layers.Keys)
			{
				_layers[layerId].Update(sketch, isScaled, showSecurePoints);
			}
		}

		public void Update(SketchDocument document, bool isScaled, bool showSecurePoints)
		{
			foreach (var layerId in _layers.Keys)
			{
				_layers[layerId].Update(document, isScaled, showSecurePoints);
			}
		}

		/// <summary>
		/// For a 3D sketch the second flag controls labels rather than scaling. It is passed
		/// through unchanged to each layer.
		/// </summary>
		public void Update(Sketch3D sketch, bool showLabels, bool showSecurePoints)
		{
			foreach (var layerId in _layers.Keys)
			{
				_layers[layerId].Update(sketch, showLabels, showSecurePoints);
			}
		}
	}
}
