using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Views;
using AndroidStandIn;
using AndroidX.Fragment.App;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens;

namespace Zalvalix.Jarvis.Tests
{
	/// <summary>The app started in-process as stubs/AndroidHost starts it (its [Application] class, then the launcher),
	/// once for every test of the "app" collection, with its files under a fresh HOME; the first start is agreed and
	/// skipped to the home screen as a user does.</summary>
	static class App
	{
		static DistoApplication app;
		/// <summary>The views the startup activity and the licence page left unfound on the first start.</summary>
		public static string [] StartupMissing;

		public static DistoApplication Start ()
		{
			if (app != null)
				return app;
			var home = Directory.CreateTempSubdirectory ("jarvis-tests").FullName;
			Environment.SetEnvironmentVariable ("HOME", home);
			var log = new StreamWriter (Path.Combine (home, "app.log")) { AutoFlush = true };  // the app's log, as the host's stderr
			Console.SetError (log);
			Console.SetOut (log);
			Platform.DataPath = home;
			app = (DistoApplication) Platform.CreateApplication (typeof (DistoApplication));
			Platform.Launch (typeof (StartupActivity));
			Until (() => Find (Resource.Id.agreeBtn) != null);
			StartupMissing = Missing (Platform.CurrentActivity).Concat (Fragments ().SelectMany (Missing)).ToArray ();
			Tap (Resource.Id.agreeBtn);
			Tap (Resource.Id.start_screen_skip_btn);
			Until (() => Page () is WhatsNewScreenFragment);
			Tap (Resource.Id.start_screen_skip_btn);
			Until (() => Page () is HomeFragment);
			return app;
		}

		/// <summary>Runs the UI thread until the condition holds (at most 20 s), then lets the app settle briefly.</summary>
		public static void Until (Func<bool> condition)
		{
			for (var end = Environment.TickCount64 + 20000; !condition () && Environment.TickCount64 < end;)
				Platform.RunFor (100, 20);
			Platform.RunFor (300, 100);
		}

		/// <summary>The view with that id in the top dialog, or else in the current activity.</summary>
		public static View Find (int id) => (Platform.Dialogs.LastOrDefault ()?.Window.DecorView ?? Platform.CurrentActivity?.Window.DecorView)?.FindViewById (id);

		/// <summary>A tap on the view with that id once it is on screen.</summary>
		public static void Tap (int id)
		{
			Until (() => Find (id) != null);
			(Find (id) ?? throw new InvalidOperationException ("no view " + id + " on screen")).PerformClick ();
			Platform.RunFor (300, 100);
		}

		/// <summary>Opens the module's page through the app (TryActivateModulePage, as its tiles and menus do) and waits for its fragment.</summary>
		public static PageFragment Open (Type module, Type page, Type fragment)
		{
			Start ().TryActivateModulePage (module, page, new ActivationArgs ());
			Until (() => Page ()?.GetType () == fragment);
			return Page ();
		}

		public static IList<Fragment> Fragments () => (Platform.CurrentActivity as FragmentActivity)?.SupportFragmentManager.Fragments ?? new List<Fragment> ();

		public static PageFragment Page () => Fragments ().OfType<PageFragment> ().LastOrDefault ();

		/// <summary>The view fields the screen's own classes declare that its layout left null (a view it looked up and did not find).</summary>
		public static IEnumerable<string> Missing (object screen)
		{
			for (var t = screen.GetType (); t.Assembly == typeof (DistoApplication).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof (View).IsAssignableFrom (f.FieldType) && f.GetValue (screen) == null && Assigned (f, screen.GetType ()))
						yield return t.Name + "." + f.Name;
		}
	
		/// <summary>Whether the screen's code stores into the field (a stfld naming it in a method of the screen's classes).</summary>
		static bool Assigned (FieldInfo f, Type screen)
		{
			var all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			var types = new List<Type> ();
			for (var t = screen; t.Assembly == f.DeclaringType.Assembly; t = t.BaseType)
				types.AddRange (t.GetNestedTypes (BindingFlags.NonPublic).Append (t.IsGenericType ? t.GetGenericTypeDefinition () : t));
			foreach (var m in types.SelectMany (t => t.GetMethods (all).Cast<MethodBase> ().Concat (t.GetConstructors (all)))) {
				var il = m.GetMethodBody ()?.GetILAsByteArray () ?? new byte [0];
				for (int i = 0; i + 4 < il.Length; i++)
					if (il [i] == 0x7D && Resolve (m, BitConverter.ToInt32 (il, i + 1)) is FieldInfo s && s.Name == f.Name && s.DeclaringType.Name == f.DeclaringType.Name)
						return true;
			}
			return false;
		}

		static FieldInfo Resolve (MethodBase m, int token)
		{
			try {
				return m.Module.ResolveField (token, m.DeclaringType.GetGenericArguments (), m.IsGenericMethod ? m.GetGenericArguments () : null);
			} catch (Exception) {
				return null;
			}
		}
	}
}
