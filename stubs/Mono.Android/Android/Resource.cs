// Stand-in for Android.Resource of Mono.Android (android.R): the framework resource ids the parts and layouts use
// (@android:id/..., @android:color/..., android.R.layout.simple_list_item_1, attributes, the Theme style).
using System;
using System.Linq;
using System.Reflection;

namespace Android
{
	public sealed class Resource
	{
		public static class Id
		{
			public const int Background = 0x01020000;
			public const int Checkbox = 0x01020001;
			public const int Content = 0x01020002;
			public const int Edit = 0x01020003;
			public const int Empty = 0x01020004;
			public const int Hint = 0x01020005;
			public const int Icon = 0x01020006;
			public const int Input = 0x01020009;
			public const int List = 0x0102000a;
			public const int Message = 0x0102000b;
			public const int Primary = 0x0102000c;
			public const int Progress = 0x0102000d;
			public const int Secondary = 0x0102000f;
			public const int Summary = 0x01020010;
			public const int Tabcontent = 0x01020011;
			public const int Tabhost = 0x01020012;
			public const int Tabs = 0x01020013;
			public const int Text1 = 0x01020014;
			public const int Text2 = 0x01020015;
			public const int Title = 0x01020016;
			public const int Toggle = 0x01020017;
			public const int Widget_frame = 0x01020018;
			public const int Button1 = 0x01020019;
			public const int Button2 = 0x0102001a;
			public const int Button3 = 0x0102001b;
			public const int Home = 0x0102002c;
		}

		public static class Layout
		{
			public const int SimpleListItem1 = 0x01090003;
			public const int SimpleListItem2 = 0x01090004;
			public const int SimpleSpinnerItem = 0x01090008;
			public const int SimpleSpinnerDropDownItem = 0x01090009;
			public const int SimpleListItemSingleChoice = 0x0109000f;
		}

		public static class Color
		{
			public const int Black = 0x0106000c;
			public const int White = 0x0106000b;
			public const int Transparent = 0x0106000d;
			public const int DarkerGray = 0x01060000;
			public const int HoloBlueLight = 0x01060012;
			public const int HoloRedLight = 0x01060016;
		}

		public static class Drawable
		{
			public const int IcDialogAlert = 0x01080027;
			public const int IcDialogInfo = 0x0108009b;
			public const int IcMenuClose = 0x01080038;
		}

		public static class Style
		{
			public const int Theme = 0x01030005;
			public const int ThemeBlack = 0x01030008;
			public const int ThemeDialog = 0x0103000b;
			public const int ThemeTranslucent = 0x0103000f;
			public const int ThemeMaterialLightDialog = 0x01030133;
			public const int ThemeDeviceDefaultLightDialog = 0x0103012d;
			public const int TextAppearanceMedium = 0x01030042;
			public const int TextAppearanceSmall = 0x01030044;
			public const int TextAppearanceLarge = 0x01030040;
		}

		public static class Attribute
		{
			public const int Background = 0x010100d4;
			public const int Checked = 0x01010106;
			public const int Enabled = 0x0101000e;
			public const int Gravity = 0x010100af;
			public const int Id = 0x010100d0;
			public const int LayoutHeight = 0x010100f5;
			public const int LayoutWidth = 0x010100f4;
			public const int Orientation = 0x010100c4;
			public const int Padding = 0x010100d5;
			public const int Src = 0x01010119;
			public const int State_checked = 0x010100a0;
			public const int State_enabled = 0x0101009e;
			public const int State_pressed = 0x010100a7;
			public const int State_selected = 0x010100a1;
			public const int Text = 0x0101014f;
			public const int TextColor = 0x01010098;
			public const int TextSize = 0x01010095;
			public const int TextStyle = 0x01010097;
			public const int Visibility = 0x010100dc;
			public const int Hint = 0x01010150;
			public const int MaxLines = 0x01010153;
			public const int InputType = 0x01010220;
			public const int Tint = 0x01010121;
			public const int Drawable = 0x01010199;
		}

		static readonly Type [] kinds = { typeof (Id), typeof (Layout), typeof (Color), typeof (Drawable), typeof (Style), typeof (Attribute) };

		/// <summary>"android:kind/name" of a framework id (names as android.R spells them), or null.</summary>
		internal static string NameOf (int id)
		{
			foreach (var k in kinds) {
				var f = k.GetFields ().FirstOrDefault (x => (int) x.GetRawConstantValue () == id);
				if (f != null)
					return "android:" + (k == typeof (Attribute) ? "attr" : k.Name.ToLowerInvariant ()) + "/" + Snake (f.Name);
			}
			return null;
		}

		/// <summary>The id of "@android:kind/name".</summary>
		internal static int? IdOf (string kind, string name)
		{
			var k = kinds.FirstOrDefault (t => (t == typeof (Attribute) ? "attr" : t.Name.ToLowerInvariant ()) == kind);
			// A name matches in two ways: as the snake_case form of the field, or as the field
			// name with underscores removed, compared case-insensitively. So ("layout",
			// "simple_list_item_1") finds SimpleListItem1 through the second test, and a kind or
			// name that is not listed gives null.
			var f = k?.GetFields ().FirstOrDefault (x => Snake (x.Name) == name || x.Name.Equals (name.Replace ("_", ""), StringComparison.OrdinalIgnoreCase));
			return f == null ? (int?) null : (int) f.GetRawConstantValue ();
		}

		internal static int? ColorOf (int id)
		{
			switch (id) {
			case Color.Black: return unchecked ((int) 0xff000000);
			case Color.White: return unchecked ((int) 0xffffffff);
			case Color.Transparent: return 0;
			case Color.DarkerGray: return unchecked ((int) 0xffaaaaaa);
			case Color.HoloBlueLight: return unchecked ((int) 0xff33b5e5);
			case Color.HoloRedLight: return unchecked ((int) 0xffff4444);
			}
			return null;
		}

		static string Snake (string pascal)
		{
			var sb = new System.Text.StringBuilder ();
			for (int i = 0; i < pascal.Length; i++) {
				if (char.IsUpper (pascal [i]) && i > 0 && pascal [i - 1] != '_')
					sb.Append ('_');
				sb.Append (char.ToLowerInvariant (pascal [i]));
			}
			return sb.ToString ();
		}
	}
}
