using static Jarvis.Sketch.Tests.SketchToolTests;

namespace Jarvis.Sketch.Tests
{
	/// <summary>An opening's distance typed on its selection mark, with the renderer's hit answers played by `callback`.</summary>
	public class WallOpeningDistanceTests
	{
		/// <summary>The opening's left mark asks for the distance from the line's start, kept in the .cmi.</summary>
		[Fact]
		public void DistanceTypedOnTheLeftMarkIsTheDistanceFromTheStart ()
		{
			var xml = Saved (SketchTests.ToSketchPlan + "drag sketchView 200 800 800 800\ntap btnLine\n" + Hit ("poly0_l0", 500) + "tap btnAddOpening\n"
				+ Hit ("poly0_l0_wp0_left", 300) + "tap ItemListView 1\ntext EditTextInput 1.5\ntap ButtonYes\n", out _);
			Assert.Contains ("DistanceFromStart=\"1.5\"", xml);
		}
	}
}
