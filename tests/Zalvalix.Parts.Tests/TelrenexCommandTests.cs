/*
 * Checks the JSON built for an image create-layer command, and how TelrenexService turns a
 * depth-click answer from a faked ITelrenex into a position.
 */
using Newtonsoft.Json.Linq;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;

namespace Zalvalix.Parts.Tests
{
    public class TelrenexCommandTests
    {
        [Fact]
        public void HandWrittenCreateLayerJsonMatchesTheAttributeNamesAndNestsTheImageConfiguration()
        {
            var layer = CommandHelper.CreateImageLayer(new ImageLayer { Id = 7, Name = "Image", Priority = 3, Width = 1024, Height = 512, Tilesize = 256 });
            var command = new CreateLayerCommand(layer);

            var json = JObject.Parse(SerializerHelper.Serialize(command));

            // The serializer's output must equal what JObject.FromObject builds from the same
            // command. On a mismatch, the JSON is shown as the failure message.
            Assert.True(JToken.DeepEquals(JObject.FromObject(command), json), json.ToString());
            var configure = json["createLayer"]["execute"]["configure"];
            Assert.Equal(new[] { 0, 0, 1024, 512 }, configure["maxExtent"].ToObject<int[]>());
            // start-y equals the layer height of 512 and scale-y is -1, so the image's y axis is
            // flipped inside its extent of 0, 0, 1024, 512.
            Assert.Equal((512, -1.0), ((int)configure["start-y"], (double)configure["scale-y"]));
            Assert.Equal(7, (int)json["createLayer"]["id"]);
        }

        [Fact]
        public void PositionQueryGivesTheLayerHitAndAnInvalidPointWhenItMisses()
        {
            var answer = "{\"action\":\"depthClick\",\"x\":10,\"y\":20,\"hits\":[{\"layerId\":3,\"x\":5.5,\"y\":2.25}]}";
            // The fake Execute writes the answer into argument 3 and returns true. The lambda
            // captures the answer variable, so reassigning it below changes later replies.
            TelrenexService.CreateInstance(Fake.Of<ITelrenex>(("Execute", a => { a[3] = answer; return true; })));
            var service = TelrenexService.Instance;

            var hit = service.GetPosition(0, 3, 10, 20);
            // Layer 3's hit at 5.5, 2.25 comes back with the fractions dropped, as 5, 2.
            Assert.Equal((5.0, 2.0), (hit.X, hit.Y));
            // A layer missing from the hits and an empty answer both give a point whose IsValid is
            // false.
            Assert.False(service.GetPosition(0, 4, 10, 20).IsValid);
            answer = "";
            Assert.False(service.GetPosition(0, 3, 10, 20).IsValid);
        }
    }
}
