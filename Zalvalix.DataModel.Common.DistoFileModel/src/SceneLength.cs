/*
 * A length value paired with its accuracy, both zero by default.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class SceneLength
    {
        public double Value { get; set; }

        public double Accuracy { get; set; }        
    }
}
