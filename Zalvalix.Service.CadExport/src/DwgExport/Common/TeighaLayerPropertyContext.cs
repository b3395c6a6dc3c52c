/*
 * Carries the name, color and linetype a layer is created with. All three are set once, in the
 * constructor.
 */
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.Service.CadExport.DwgExport.Common
{
    public class TeighaLayerPropertyContext
    {
		public TeighaLayerPropertyContext(string layerName, TeighaColor color, TeighaLinetype linetype)
		{
			LayerName = layerName;
			Linetype = linetype;
			Color = color;
		}

        public string LayerName { get; }

        public TeighaColor Color { get; }

        public TeighaLinetype Linetype { get; }
    }
}
