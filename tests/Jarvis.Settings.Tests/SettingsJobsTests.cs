using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Jarvis.Settings.Tests
{
	/// <summary>The settings, onboarding, help, about and store jobs run through the host as a user runs them.</summary>
	public partial class SettingsJobsTests : IDisposable
	{
		const string FirstStart = "drag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\n";
		/// <summary>Later starts may open with the review prompt: cancel it, then open the side menu.</summary>
		const string Menu = "tap ButtonNo\ntap tvTitle\n";
		readonly string home = Directory.CreateTempSubdirectory ("settings").FullName;

		public void Dispose () => Directory.Delete (home, true);

		/// <summary>Runs the host with the app's files under this test's HOME and returns what it printed.</summary>
		string Run (string commands)
		{
			var output = HostProcess.Run (home, commands + "quit\n", 120000, out int exitCode);
			Assert.Equal (0, exitCode);
			return output;
		}

		[Fact]
		public void UnitLanguageUserDataAndLogoAreKeptAfterRestart ()
		{
			var logo = Path.Combine (home, "logo.png");
			File.WriteAllBytes (logo, Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
			Run (FirstStart + "tap tvTitle\ntap menuList 10\ntap settings_unit\ntap recyclerView 3\nback\ntap settings_language\ntap recyclerView 0\nback\n"
				+ "tap settings_user\ntext settings_user_name Anna\npick " + logo + "\ntap settings_user_company_logo\nback\n");
			var again = Run (Menu + "tap menuList 10\nscreen\ntap settings_user\nscreen\n");
			Assert.Contains ("settings_unit_preview CustomTextView \"mm\"", again);
			Assert.Contains ("settings_language_preview CustomTextView \"Deutsch\"", again);
			Assert.Contains ("settings_user_name CustomEditText \"Anna\"", again);
			Assert.Contains ("settings_user_logo_preview CustomTextView \"Aktuelles Logo: logo.png\"", again);
			// the area unit follows the length unit
			Assert.Contains ("<value>SquareMillimeter</value>", File.ReadAllText (Path.Combine (home, "Documents", "Settings.xml")));
		}

		/// <summary>A metric length unit picked in the unit list brings its own area unit: 0.1 cm gives cm², then 0.001 m gives m².</summary>
		[Fact]
		public void PickedMetricLengthUnitSetsItsOwnAreaUnit ()
		{
			var settings = Path.Combine (home, "Documents", "Settings.xml");
			Run (FirstStart + "tap tvTitle\ntap menuList 10\ntap settings_unit\ntap recyclerView 2\nback\n");
			Assert.Contains ("<id>unit.area</id>\n    <value>SquareCentimeter</value>", File.ReadAllText (settings));
			Run (Menu + "tap menuList 10\ntap settings_unit\ntap recyclerView 0\nback\n");
			Assert.Contains ("<id>unit.area</id>\n    <value>SquareMeter</value>", File.ReadAllText (settings));
		}

		[Fact]
		public void SwitchesAreKeptAfterRestartAndResetAfterYes ()
		{
			Run (FirstStart + "tap tvTitle\ntap menuList 10\ntap settings_sketch\ntap settingsDrawSnappingSwitch\ntap tvTitle\n"
				+ "tap settings_accessories\ntap settingsAccessoriesDeviceAutoConnectSwitch\ntap tvTitle\n"
				+ "tap settings_onboarding\ntap settingsOnboardingMeasurePlanSettingsSwitch\ntap tvTitle\ntap settings_sounds\ntap SettingsSoundsSwitch\ntap tvTitle\n");
			var again = Run (Menu + "tap menuList 10\ntap settings_sketch\nscreen\ntap tvTitle\ntap settings_accessories\nscreen\ntap tvTitle\n"
				+ "tap settings_onboarding\nscreen\ntap tvTitle\ntap settings_sounds\nscreen\ntap tvTitle\n"
				+ "tap toolbar_third_section 0\nscreen\ntap ButtonYes\ntap settings_sounds\nscreen\n");
			Assert.Contains ("settingsDrawSnappingSwitch CustomSwitch unchecked", again);
			Assert.Contains ("settingsAccessoriesDeviceAutoConnectSwitch Switch checked", again);
			Assert.Contains ("settingsOnboardingMeasurePlanSettingsSwitch Switch unchecked", again);
			Assert.Contains ("SettingsSoundsSwitch Switch unchecked", again);
			Assert.Contains ("TextViewTitle TextView \"Reset settings\"", again);
			Assert.EndsWith ("SettingsSoundsSwitch Switch checked", again.Split ('\n').Last (l => l.Contains ("SettingsSoundsSwitch")));
		}

		/// <summary>A new sketch on grid opens with its hint; with Settings → Onboarding "Sketch on grid" switched off the next
		/// one opens without, also after a restart; switched on again, the next one opens with it.</summary>
		[Fact]
		public void GridHintFollowsItsOnboardingSwitch ()
		{
			const string Switch = "tap toolbar_first_section 1\ntap menuList 10\ntap settings_onboarding\ntap settingsOnboardingSketchPlanSettingsSwitch\n"
				+ "tap tvTitle\ntap tvTitle\ntap recycler_view 1\nscreen\n";
			var output = Run (FirstStart + "tap recycler_view 1\nscreen\ntap ButtonYes\n" + Switch) + Run ("tap ButtonNo\ntap recycler_view 1\nscreen\n" + Switch);
			var hints = output.Split ("activity ").Skip (1).Select (screen => screen.Contains ("fragment OnboardingDialog"));
			Assert.Equal (new [] { true, false, false, true }, hints);
		}

		/// <summary>Start and what's-new screens come on the first start only; the review prompt comes on the second,
		/// and once cancelled it waits (a week) so the third start shows none. An unpaid user sees no subscription message.</summary>
		[Fact]
		public void OnboardingOnFirstStartReviewPromptOnSecondOnly ()
		{
			var first = Run ("drag scrollView 540 2000 540 200\ntap agreeBtn\nscreen\ntap start_screen_skip_btn\nscreen\ntap start_screen_skip_btn\nscreen\n");
			var second = Run ("screen\ntap ButtonNo\n");
			var third = Run ("screen\n");
			Assert.Contains ("fragment StartScreenFragment", first);
			Assert.Contains ("fragment WhatsNewScreenFragment", first);
			Assert.DoesNotContain ("AppReviewDialog", first);
			Assert.DoesNotContain ("SubscriptionMessageFragment", first);
			Assert.DoesNotContain ("StartScreenFragment", second + third);
			Assert.DoesNotContain ("WhatsNewScreenFragment", second + third);
			Assert.Contains ("TextViewDescription TextView \"Do you like DistoPlan?\"", second);
			Assert.Contains ("fragment HomeFragment", third);
			Assert.DoesNotContain ("AppReviewDialog", third);
		}

		[Fact]
		public void HelpListsTheConfiguredVideoAndOpensItAndContact ()
		{
			var output = Run (FirstStart + "tap tvTitle\ntap menuList 11\nscreen\ntap HelpVideoTitle\ntap toolbar_third_section 0\n");
			Assert.Contains ("HelpVideoTitle TextView \"Getting started\"", output);
			Assert.Contains ("open: android.intent.action.VIEW http://localhost/help/getting_started", output);
			Assert.Contains ("open: android.intent.action.VIEW mailto:support@localhost", output);
		}

		[Fact]
		public void AboutShowsVersionCopiesLogsAsProtectedZipAndOpensPrivacyPolicy ()
		{
			var output = Run (FirstStart + "tap tvTitle\ntap menuList 12\nscreen\ntap AboutCopyLogsButton\ntap AboutPrivacyButton\n");
			var zip = Path.Combine (home, "sdcard", "Documents", "Alrinor", "DistoPlan", "Data", "Logs.zip");
			Assert.Contains ("AboutVersionTextView TextView \"1.0 (1)\"", output);
			Assert.Contains ("toast: Saved in " + zip, output);
			Assert.Contains ("open: android.intent.action.VIEW http://localhost/privacy", output);
			using var archive = ZipFile.OpenRead (zip);
			Assert.Contains (archive.Entries, e => e.FullName == "logs/SDK.log");
			Assert.Contains (archive.Entries, e => e.FullName.StartsWith ("logs/LogPlan"));
			Assert.True (archive.Entries.Single (e => e.FullName.StartsWith ("logs/LogPlan")).IsEncrypted);
		}

		/// <summary>A locked tile leads an unpaid user to the store, which offers nothing bought; my purchases lists none
		/// and restoring finds none, so nothing is stored to remind of.</summary>
		[Fact]
		public void StoreAndMyPurchasesShowNothingBoughtForAnUnpaidUser ()
		{
			var output = Run (FirstStart + "tap recycler_view 2\nscreen\ntap pager_tabs 1\ntap restoreBtn\nscreen\n");
			Assert.Contains ("activity InAppPurchaseActivity", output);
			Assert.Contains ("store_rv RecyclerView\n            #0 - LinearLayout\n              message_tv TextView \"No purchases\"", output);
			Assert.Contains ("headerTv TextView \"Active subscriptions\"", output);
			Assert.Contains ("toast: No purchases to restore.", output);
			Assert.Empty (Directory.GetFiles (home, "Store.xml", SearchOption.AllDirectories));
		}
	}
}
