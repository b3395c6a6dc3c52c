namespace Jarvis.Settings.Tests
{
	public partial class SettingsJobsTests
	{
		/// <summary>On a first start Agree stays disabled until the licence is scrolled to its end: tapped part way down it does
		/// nothing; at the end it is enabled and leads to the start screen.</summary>
		[Fact]
		public void AgreeIsEnabledOnlyOnceTheLicenceIsScrolledToItsEnd ()
		{
			var screens = Run ("drag scrollView 540 1000 540 600\ntap agreeBtn\nscreen\ndrag scrollView 540 2000 540 200\nscreen\ntap agreeBtn\nscreen\n").Split ("activity ");
			Assert.Contains ("agreeBtn Button \"Agree\" disabled", screens [1]);
			Assert.Contains ("agreeBtn Button \"Agree\"\n", screens [2]);
			Assert.Contains ("fragment StartScreenFragment", screens [3]);
		}
	}
}
