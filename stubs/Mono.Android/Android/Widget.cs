// Stand-in for Android.Widget of Mono.Android: TextView/EditText/Button (text, hint, text events, editor actions),
// CompoundButton/CheckBox/RadioButton/Switch (Checked, CheckedChange, toggling on click), RadioGroup (one checked
// button), ImageView, ProgressBar/SeekBar, the layouts (LinearLayout stacks its children), ScrollView, ListView with
// BaseAdapter/ArrayAdapter (items built from the adapter), Toast. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using AndroidStandIn;

namespace Android.Widget
{
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}

	public enum LayoutRules
	{
		LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
		AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14,
		CenterVertical = 15, StartOf = 16, EndOf = 17, AlignStart = 18, AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21,
		True = -1,
	}

	public enum ImageViewScaleType { Matrix, FitXy, FitStart, FitCenter, FitEnd, Center, CenterCrop, CenterInside }

	[Register ("android/widget/TextView", DoNotGenerateAcw = true)]
	public class TextView : View
	{
		public interface IOnEditorActionListener : IJavaObject
		{
			bool OnEditorAction (TextView v, ImeAction actionId, KeyEvent e);
		}

		string text = "";
		readonly List<ITextWatcher> watchers = new List<ITextWatcher> ();
		IOnEditorActionListener editorActionListener;

		public TextView (Context context) : base (context) { }
		public TextView (Context context, IAttributeSet attrs) : this (context, attrs, 0) { }
		public TextView (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs, defStyleAttr, 0) { }
		public TextView (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
		{
			if (!(attrs is XmlAttributeSet x))
				return;
			text = x.GetResolved ("text", true) ?? "";
			Hint = x.GetResolved ("hint", true);
			var size = x.Get ("textSize", true);
			if (size != null)
				TextSize = AppResources.Dimension (size, Resources.DisplayMetrics);
			var lines = x.Get ("maxLines", true) ?? x.Get ("lines", true);
			if (lines != null && int.TryParse (lines, out var n))
				MaxLines = n;
			if (x.Get ("singleLine", true) == "true")
				MaxLines = 1;
			var color = AppResources.Resolve (x.Get ("textColor", true));
			if (color != null && color.StartsWith ("#", StringComparison.Ordinal))
				CurrentTextColor = AppResources.ParseColor (color);
			var input = x.Get ("inputType", true);
			if (input != null)
				InputType = XmlInputType (input);
		}

		protected TextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		static InputTypes XmlInputType (string v)
		{
			InputTypes t = 0;
			foreach (var part in v.Split ('|')) {
				switch (part.Trim ()) {
				case "text": t |= InputTypes.ClassText; break;
				case "number": t |= InputTypes.ClassNumber; break;
				case "numberDecimal": t |= InputTypes.ClassNumber | InputTypes.NumberFlagDecimal; break;
				case "numberSigned": t |= InputTypes.ClassNumber | InputTypes.NumberFlagSigned; break;
				case "phone": t |= InputTypes.ClassPhone; break;
				case "textPassword": t |= InputTypes.ClassText | InputTypes.TextVariationPassword; break;
				case "textEmailAddress": t |= InputTypes.ClassText | InputTypes.TextVariationEmailAddress; break;
				case "textMultiLine": t |= InputTypes.ClassText | InputTypes.TextFlagMultiLine; break;
				case "textCapSentences": t |= InputTypes.ClassText | InputTypes.TextFlagCapSentences; break;
				}
			}
			return t;
		}

		/// <summary>The text; setting it tells the text watchers and the TextChanged handlers.</summary>
		public virtual string Text {
			get => text;
			set => SetText (value, BufferType.Normal);
		}

		public virtual Java.Lang.ICharSequence TextFormatted {
			get => text is string s && this is EditText ? new SpannableStringBuilder (s) : (Java.Lang.ICharSequence) new Java.Lang.String (text);
			set => SetText (value, BufferType.Normal);
		}

		public void SetText (string value, BufferType type)
		{
			value = value ?? "";
			var old = text;
			// Unchanged text with no text watchers returns here without raising TextChanged or
			// AfterTextChanged, even when handlers for them are attached; Android notifies its
			// listeners on every setText.
			if (old == value && watchers.Count == 0)
				return;
			var before = new Java.Lang.String (old);
			foreach (var w in watchers.ToList ())
				w.BeforeTextChanged (before, 0, old.Length, value.Length);
			text = value;
			var now = new Java.Lang.String (value);
			foreach (var w in watchers.ToList ())
				w.OnTextChanged (now, 0, old.Length, value.Length);
			TextChanged?.Invoke (this, new TextChangedEventArgs (now, 0, old.Length, value.Length));
			var editable = new SpannableStringBuilder (value);
			foreach (var w in watchers.ToList ())
				w.AfterTextChanged (editable);
			AfterTextChanged?.Invoke (this, new AfterTextChangedEventArgs (editable));
			OnTextChanged (now, 0, old.Length, value.Length);
			RequestLayout ();
		}

		public void SetText (Java.Lang.ICharSequence value, BufferType type) => SetText (value?.ToString (), type);
		public void SetText (string value) => SetText (value, BufferType.Normal);
		public void SetText (Java.Lang.ICharSequence value) => SetText (value?.ToString (), BufferType.Normal);
		public void SetText (int resid) => SetText (Context.GetString (resid), BufferType.Normal);
		public void SetText (char [] value, int start, int len) => SetText (new string (value, start, len), BufferType.Normal);
		public void Append (string value) => SetText (text + value, BufferType.Normal);
		public void Append (Java.Lang.ICharSequence value) => Append (value?.ToString ());

		protected virtual void OnTextChanged (Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

		public event EventHandler<TextChangedEventArgs> TextChanged;
		/// <summary>
		/// BeforeTextChanged handlers are never raised by this stub, unlike Mono.Android, where
		/// they run before each text change.
		/// </summary>
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		public void AddTextChangedListener (ITextWatcher watcher) => watchers.Add (watcher);
		public void RemoveTextChangedListener (ITextWatcher watcher) => watchers.Remove (watcher);

		public virtual string Hint { get; set; }
		public Java.Lang.ICharSequence HintFormatted { get => Hint == null ? null : new Java.Lang.String (Hint); set => Hint = value?.ToString (); }
		public void SetHint (int resid) => Hint = Context.GetString (resid);
		public virtual float TextSize { get; set; } = 14 * Resources.System.DisplayMetrics.ScaledDensity;
		public virtual void SetTextSize (ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension (unit, size, Resources.DisplayMetrics);
		public void SetTextSize (float size) => SetTextSize (ComplexUnitType.Sp, size);
		public int CurrentTextColor { get; private set; } = unchecked ((int) 0xde000000);
		public ColorStateList TextColors => ColorStateList.ValueOf (new Color (CurrentTextColor));
		public virtual void SetTextColor (Color color) => CurrentTextColor = color.ToArgb ();
		public virtual void SetTextColor (ColorStateList colors) => CurrentTextColor = colors?.DefaultColor ?? CurrentTextColor;
		/// <summary>
		/// These colour and appearance setters ignore their arguments here, while Android changes
		/// the hint, link or highlight colour or the text style.
		/// </summary>
		public virtual void SetHintTextColor (Color color) { }
		public virtual void SetHintTextColor (ColorStateList colors) { }
		public virtual void SetLinkTextColor (Color color) { }
		public virtual void SetHighlightColor (Color color) { }
		public virtual void SetTextAppearance (int resId) { }
		public virtual void SetTextAppearance (Context context, int resId) { }
		public virtual Typeface Typeface { get; set; } = Typeface.Default;
		public virtual void SetTypeface (Typeface tf) => Typeface = tf;
		/// <summary>
		/// The style argument is ignored here; Android applies bold or italic from it.
		/// </summary>
		public virtual void SetTypeface (Typeface tf, TypefaceStyle style) => Typeface = tf;
		public virtual GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;
		public virtual Android.Text.Method.IMovementMethod MovementMethod { get; set; }
		public virtual int MaxLines { get; set; } = int.MaxValue;
		public void SetMaxLines (int maxLines) => MaxLines = maxLines;
		/// <summary>
		/// Only MaxLines is set here, whereas Android's setLines fixes both the minimum and the
		/// maximum line count; SetMinLines below does nothing.
		/// </summary>
		public void SetLines (int lines) => MaxLines = lines;
		public void SetMinLines (int minLines) { }
		public void SetSingleLine () => MaxLines = 1;
		public void SetSingleLine (bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;
		public void SetMaxEms (int maxEms) { }
		public void SetEms (int ems) { }
		public virtual TextUtils.TruncateAt Ellipsize { get; set; }
		public virtual InputTypes InputType { get; set; }
		public virtual void SetRawInputType (InputTypes type) => InputType = type;
		public virtual ImeAction ImeOptions { get; set; }
		public virtual Android.Text.Method.IKeyListener KeyListener { get; set; }
		public virtual PaintFlags PaintFlags { get; set; }
		public TextPaint Paint { get; } = new TextPaint ();
		public virtual bool LinksClickable { get; set; }
		public virtual bool AutoLinkMask { get; set; }
		public virtual bool TextIsSelectable { get; set; }
		public void SetTextIsSelectable (bool selectable) => TextIsSelectable = selectable;
		/// <summary>
		/// All caps, horizontal scrolling, line spacing and shadow are ignored here; Android
		/// applies each of them to how the text is shown.
		/// </summary>
		public virtual void SetAllCaps (bool allCaps) { }
		public virtual void SetHorizontallyScrolling (bool whether) { }
		public virtual void SetLineSpacing (float add, float mult) { }
		public virtual void SetShadowLayer (float radius, float dx, float dy, Color color) { }
		public virtual void SetFilters (IInputFilter [] filters) => Filters = filters;
		public IInputFilter [] Filters { get; private set; } = new IInputFilter [0];
		public virtual ActionMode.ICallback CustomSelectionActionModeCallback { get; set; }
		public virtual ActionMode.ICallback CustomInsertionActionModeCallback { get; set; }
		public virtual int CompoundDrawablePadding { get; set; }
		public Drawable [] GetCompoundDrawables () => compound;
		Drawable [] compound = new Drawable [4];
		public void SetCompoundDrawablesWithIntrinsicBounds (int left, int top, int right, int bottom)
			=> compound = new [] { left, top, right, bottom }.Select (id => id == 0 ? null : AppResources.Drawable (id)).ToArray ();
		public void SetCompoundDrawablesWithIntrinsicBounds (Drawable left, Drawable top, Drawable right, Drawable bottom) => compound = new [] { left, top, right, bottom };
		public void SetCompoundDrawables (Drawable left, Drawable top, Drawable right, Drawable bottom) => compound = new [] { left, top, right, bottom };
		public void SetCompoundDrawablesRelativeWithIntrinsicBounds (int start, int top, int end, int bottom) => SetCompoundDrawablesWithIntrinsicBounds (start, top, end, bottom);
		public string Error { get; set; }
		public void SetError (string error, Drawable icon) => Error = error;
		public Java.Lang.ICharSequence ErrorFormatted { get => Error == null ? null : new Java.Lang.String (Error); set => Error = value?.ToString (); }
		public int SelectionStart { get; private set; }
		public int SelectionEnd { get; private set; }
		internal void Select (int start, int stop) { SelectionStart = start; SelectionEnd = stop; }
		public int Length () => text.Length;

		/// <summary>The lines the text takes at this view's width (about 0.55 em per character).</summary>
		public int LineCount {
			get {
				int width = Math.Max (1, Width - PaddingLeft - PaddingRight);
				int perLine = Math.Max (1, (int) (width / (TextSize * 0.55f)));
				int lines = text.Split ('\n').Sum (l => Math.Max (1, (l.Length + perLine - 1) / perLine));
				return Math.Min (lines, MaxLines);
			}
		}

		internal override (int width, int height) ContentSize (int availableWidth)
		{
			var t = text.Length > 0 ? text : Hint ?? "";
			int longest = t.Split ('\n').Max (l => l.Length);
			int w = (int) (longest * TextSize * 0.55f);
			int avail = Math.Max (1, availableWidth - PaddingLeft - PaddingRight);
			int perLine = Math.Max (1, (int) (avail / (TextSize * 0.55f)));
			int lines = Math.Min (MaxLines, t.Split ('\n').Sum (l => Math.Max (1, (l.Length + perLine - 1) / perLine)));
			return (Math.Min (w, avail), (int) (lines * TextSize * 1.2f));
		}

		public void SetOnEditorActionListener (IOnEditorActionListener l) => editorActionListener = l;

		/// <summary>The keyboard's action key (Done, Next ...): the listener and EditorAction handlers, then OnEditorAction.</summary>
		public virtual void OnEditorAction (ImeAction actionCode)
		{
			if (editorActionListener != null && editorActionListener.OnEditorAction (this, actionCode, null))
				return;
			var h = EditorAction;
			if (h != null) {
				var args = new EditorActionEventArgs (true, actionCode, null);
				h (this, args);
				if (args.Handled)
					return;
			}
			// Only Done has an effect here; Android also moves focus to the next or previous view
			// for Next and Previous.
			if (actionCode == ImeAction.Done)
				InputMethodManager.Instance.HideSoftInputFromWindow (WindowToken, HideSoftInputFlags.None);
		}

		public event EventHandler<EditorActionEventArgs> EditorAction;

		public override string ToString () => base.ToString () + "\"" + text + "\"";

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs (bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
			public KeyEvent Event { get; }
		}

		[Register ("android/widget/TextView$BufferType", DoNotGenerateAcw = true)]
		public sealed class BufferType : Java.Lang.Object
		{
			BufferType () { }
			public static BufferType Normal { get; } = new BufferType ();
			public static BufferType Spannable { get; } = new BufferType ();
			public static BufferType Editable { get; } = new BufferType ();
		}
	}

	[Register ("android/widget/EditText", DoNotGenerateAcw = true)]
	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { Focusable = true; FocusableInTouchMode = true; }
		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { Focusable = true; FocusableInTouchMode = true; }
		public EditText (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { Focusable = true; FocusableInTouchMode = true; }
		public EditText (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { Focusable = true; FocusableInTouchMode = true; }
		protected EditText (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>
		/// Each read builds a new copy of the text, so editing it leaves the view's text unchanged;
		/// in Android it is the view's live buffer.
		/// </summary>
		public IEditable EditableText => new SpannableStringBuilder (Text);
		public void SetSelection (int index) => Select (index, index);
		public void SetSelection (int start, int stop) => Select (start, stop);
		public void SelectAll () => Select (0, Length ());
		public void ExtendSelection (int index) => Select (SelectionStart, index);

		public override bool OnTouchEvent (MotionEvent e)
		{
			if (Enabled && e.ActionMasked == MotionEventActions.Up) {
				RequestFocus ();
				InputMethodManager.Instance.ShowSoftInput (this, ShowFlags.Implicit);
			}
			return base.OnTouchEvent (e) || Enabled;
		}
	}

	[Register ("android/widget/AutoCompleteTextView", DoNotGenerateAcw = true)]
	public class AutoCompleteTextView : EditText
	{
		public AutoCompleteTextView (Context context) : base (context) { }
		public AutoCompleteTextView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public IListAdapter Adapter { get; set; }
		public int Threshold { get; set; }
	}

	[Register ("android/widget/Button", DoNotGenerateAcw = true)]
	public class Button : TextView
	{
		public Button (Context context) : base (context) { Clickable = true; }
		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { Clickable = true; }
		public Button (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { Clickable = true; }
		public Button (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { Clickable = true; }
		protected Button (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal override (int width, int height) ContentSize (int availableWidth)
		{
			var (w, h) = base.ContentSize (availableWidth);
			return (w, Math.Max (h, (int) (36 * Resources.DisplayMetrics.Density)));
		}
	}

	public interface ICheckable : IJavaObject
	{
		bool Checked { get; set; }
		void Toggle ();
	}

	[Register ("android/widget/CompoundButton", DoNotGenerateAcw = true)]
	public abstract class CompoundButton : Button, ICheckable
	{
		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged (CompoundButton buttonView, bool isChecked);
		}

		bool isChecked, broadcasting;
		IOnCheckedChangeListener listener;
		internal Action<CompoundButton, bool> groupListener;

		protected CompoundButton (Context context) : base (context) { }
		protected CompoundButton (Context context, IAttributeSet attrs) : this (context, attrs, 0) { }
		protected CompoundButton (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs, defStyleAttr, 0) { }
		protected CompoundButton (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
		{
			if (attrs is XmlAttributeSet x && x.Get ("checked", true) == "true")
				isChecked = true;
		}
		protected CompoundButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>Setting a new value tells the listener and the CheckedChange handlers (once, not re-entrantly).</summary>
		public virtual bool Checked {
			get => isChecked;
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				RefreshDrawableState ();
				if (broadcasting)
					return;
				broadcasting = true;
				try {
					listener?.OnCheckedChanged (this, value);
					CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
					groupListener?.Invoke (this, value);
				} finally {
					broadcasting = false;
				}
			}
		}

		public virtual void Toggle () => Checked = !Checked;

		public override bool PerformClick ()
		{
			Toggle ();
			bool handled = base.PerformClick ();
			return handled;
		}

		public void SetOnCheckedChangeListener (IOnCheckedChangeListener l) => listener = l;
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public virtual void SetButtonDrawable (int resId) => ButtonDrawable = resId == 0 ? null : AppResources.Drawable (resId);
		public virtual void SetButtonDrawable (Drawable drawable) => ButtonDrawable = drawable;
		public Drawable ButtonDrawable { get; private set; }
		public ColorStateList ButtonTintList { get; set; }

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	[Register ("android/widget/CheckBox", DoNotGenerateAcw = true)]
	public class CheckBox : CompoundButton
	{
		public CheckBox (Context context) : base (context) { }
		public CheckBox (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public CheckBox (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public CheckBox (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { }
		protected CheckBox (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/widget/RadioButton", DoNotGenerateAcw = true)]
	public class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context) { }
		public RadioButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public RadioButton (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public RadioButton (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { }
		protected RadioButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>A checked radio button stays checked when clicked.</summary>
		public override void Toggle ()
		{
			if (!Checked)
				base.Toggle ();
		}
	}

	[Register ("android/widget/Switch", DoNotGenerateAcw = true)]
	public class Switch : CompoundButton
	{
		public Switch (Context context) : base (context) { }
		public Switch (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public Switch (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public Switch (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { }
		protected Switch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public string TextOn { get; set; }
		public string TextOff { get; set; }
		public bool ShowText { get; set; }
		public int SwitchMinWidth { get; set; }
		public Drawable ThumbDrawable { get; set; }
		public Drawable TrackDrawable { get; set; }
		public ColorStateList ThumbTintList { get; set; }
		public ColorStateList TrackTintList { get; set; }
		public void SetThumbResource (int resId) => ThumbDrawable = AppResources.Drawable (resId);
		public void SetTrackResource (int resId) => TrackDrawable = AppResources.Drawable (resId);
		public void SetSwitchTextAppearance (Context context, int resid) { }
	}

	[Register ("android/widget/ToggleButton", DoNotGenerateAcw = true)]
	public class ToggleButton : CompoundButton
	{
		public ToggleButton (Context context) : base (context) { }
		public ToggleButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public string TextOn { get; set; }
		public string TextOff { get; set; }
	}

	[Register ("android/widget/ImageView", DoNotGenerateAcw = true)]
	public class ImageView : View
	{
		Drawable drawable;

		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, IAttributeSet attrs) : this (context, attrs, 0) { }
		public ImageView (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs, defStyleAttr, 0) { }
		public ImageView (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
		{
			if (attrs is XmlAttributeSet x)
				drawable = XmlAttributeSet.Drawable (x.Get ("src", true) ?? x.Get ("srcCompat", false));
		}
		protected ImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual Drawable Drawable => drawable;
		/// <summary>The resource id last set through SetImageResource (0 otherwise).</summary>
		public int ImageResourceId { get; private set; }
		public virtual void SetImageResource (int resId) { ImageResourceId = resId; drawable = resId == 0 ? null : AppResources.Drawable (resId); RequestLayout (); }
		public virtual void SetImageBitmap (Bitmap bm) { ImageResourceId = 0; drawable = bm == null ? null : new BitmapDrawable (Resources, bm); RequestLayout (); }
		public virtual void SetImageDrawable (Drawable d) { ImageResourceId = 0; drawable = d; RequestLayout (); }
		/// <summary>
		/// No image is loaded here and the view ends up empty, while Android decodes the image the
		/// URI names.
		/// </summary>
		public virtual void SetImageURI (Android.Net.Uri uri) { ImageResourceId = 0; drawable = null; }
		public virtual void SetScaleType (ScaleType scaleType) => ScaleTypeValue = scaleType;
		public ScaleType ScaleTypeValue { get; private set; } = ScaleType.FitCenter;
		public virtual void SetColorFilter (Color color) { }
		public virtual void SetColorFilter (Color color, PorterDuff.Mode mode) { }
		public virtual void SetColorFilter (ColorFilter cf) { }
		public virtual void ClearColorFilter () { }
		public virtual ColorStateList ImageTintList { get; set; }
		public virtual void SetAdjustViewBounds (bool adjustViewBounds) { }
		public virtual Matrix ImageMatrix { get; set; } = new Matrix ();
		public virtual void SetImageAlpha (int alpha) { }

		internal override (int width, int height) ContentSize (int availableWidth)
			=> drawable == null ? (0, 0) : (Math.Max (0, drawable.IntrinsicWidth), Math.Max (0, drawable.IntrinsicHeight));

		[Register ("android/widget/ImageView$ScaleType", DoNotGenerateAcw = true)]
		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType () { }
			public static ScaleType Center { get; } = new ScaleType ();
			public static ScaleType CenterCrop { get; } = new ScaleType ();
			public static ScaleType CenterInside { get; } = new ScaleType ();
			public static ScaleType FitCenter { get; } = new ScaleType ();
			public static ScaleType FitEnd { get; } = new ScaleType ();
			public static ScaleType FitStart { get; } = new ScaleType ();
			public static ScaleType FitXy { get; } = new ScaleType ();
			public static ScaleType Matrix { get; } = new ScaleType ();
		}
	}

	[Register ("android/widget/ImageButton", DoNotGenerateAcw = true)]
	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { Clickable = true; Focusable = true; }
		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { Clickable = true; Focusable = true; }
		public ImageButton (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { Clickable = true; }
		protected ImageButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/widget/ProgressBar", DoNotGenerateAcw = true)]
	public class ProgressBar : View
	{
		int progress, max = 100;

		public ProgressBar (Context context) : base (context) { }
		public ProgressBar (Context context, IAttributeSet attrs) : this (context, attrs, 0) { }
		public ProgressBar (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs, defStyleAttr, 0) { }
		public ProgressBar (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
		{
			if (!(attrs is XmlAttributeSet x))
				return;
			if (int.TryParse (x.Get ("max", true), out var m))
				max = m;
			if (int.TryParse (x.Get ("progress", true), out var p))
				progress = p;
			if (x.Get ("indeterminate", true) == "true")
				Indeterminate = true;
		}
		protected ProgressBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual int Progress { get => progress; set => SetProgress (value, false); }
		/// <summary>
		/// Clamps to 0..Max and ignores Min, unlike Android, which clamps to Min..Max.
		/// </summary>
		public virtual void SetProgress (int value, bool animate) => progress = Math.Max (0, Math.Min (max, value));
		public virtual int Max { get => max; set { max = Math.Max (0, value); if (progress > max) progress = max; } }
		public virtual int Min { get; set; }
		public virtual int SecondaryProgress { get; set; }
		public virtual bool Indeterminate { get; set; }
		public virtual Drawable ProgressDrawable { get; set; }
		public virtual Drawable IndeterminateDrawable { get; set; }
		public virtual ColorStateList ProgressTintList { get; set; }
		public virtual ColorStateList IndeterminateTintList { get; set; }
		public void IncrementProgressBy (int diff) => Progress = progress + diff;
	}

	[Register ("android/widget/SeekBar", DoNotGenerateAcw = true)]
	public class SeekBar : ProgressBar
	{
		public interface IOnSeekBarChangeListener : IJavaObject
		{
			void OnProgressChanged (SeekBar seekBar, int progress, bool fromUser);
			void OnStartTrackingTouch (SeekBar seekBar);
			void OnStopTrackingTouch (SeekBar seekBar);
		}

		IOnSeekBarChangeListener listener;
		public SeekBar (Context context) : base (context) { }
		public SeekBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public void SetOnSeekBarChangeListener (IOnSeekBarChangeListener l) => listener = l;
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

		/// <summary>
		/// Progress changes only through code here, so fromUser is always false and the tracking
		/// callbacks never run; Android's SeekBar also follows drags and then reports fromUser
		/// true.
		/// </summary>
		public override void SetProgress (int value, bool animate)
		{
			var old = Progress;
			base.SetProgress (value, animate);
			if (old != Progress) {
				listener?.OnProgressChanged (this, Progress, false);
				ProgressChanged?.Invoke (this, new ProgressChangedEventArgs (this, Progress, false));
			}
		}

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs (SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}
	}

	[Register ("android/widget/FrameLayout", DoNotGenerateAcw = true)]
	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public FrameLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public FrameLayout (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { }
		protected FrameLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual Drawable ForegroundDrawable { get; set; }
		public virtual GravityFlags ForegroundGravity { get; set; }
		public virtual bool MeasureAllChildren { get; set; }
		protected override void OnLayout (bool changed, int left, int top, int right, int bottom) { }
		public override ViewGroup.LayoutParams GenerateLayoutParams (IAttributeSet attrs) => new LayoutParams (Context, attrs);
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams () => new LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

		[Register ("android/widget/FrameLayout$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, GravityFlags gravity) : base (width, height) { Gravity = gravity; }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
			public LayoutParams (Context c, IAttributeSet attrs) : base (c, attrs) { Gravity = LinearLayout.ParseGravity ((attrs as XmlAttributeSet)?.Get ("layout_gravity", true)); }
			public GravityFlags Gravity { get; set; } = (GravityFlags) (-1);
		}
	}

	[Register ("android/widget/LinearLayout", DoNotGenerateAcw = true)]
	public class LinearLayout : ViewGroup
	{
		public const int Horizontal = 0, Vertical = 1;

		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : this (context, attrs, 0) { }
		public LinearLayout (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs, defStyleAttr, 0) { }
		public LinearLayout (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
		{
			if (!(attrs is XmlAttributeSet x))
				return;
			if (x.Get ("orientation", true) == "vertical")
				Orientation = Orientation.Vertical;
			if (float.TryParse (x.Get ("weightSum", true), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var ws))
				WeightSum = ws;
			var g = x.Get ("gravity", true);
			if (g != null)
				Gravity = ParseGravity (g);
		}
		protected LinearLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal static GravityFlags ParseGravity (string v)
		{
			if (v == null)
				return (GravityFlags) (-1);
			GravityFlags g = 0;
			foreach (var p in v.Split ('|')) {
				switch (p.Trim ()) {
				case "center": g |= GravityFlags.Center; break;
				case "center_horizontal": g |= GravityFlags.CenterHorizontal; break;
				case "center_vertical": g |= GravityFlags.CenterVertical; break;
				case "top": g |= GravityFlags.Top; break;
				case "bottom": g |= GravityFlags.Bottom; break;
				// "start" and "end" become Left and Right here, while Android keeps them as Start
				// and End, which follow the layout direction.
				case "left": case "start": g |= GravityFlags.Left; break;
				case "right": case "end": g |= GravityFlags.Right; break;
				case "fill": g |= GravityFlags.Fill; break;
				}
			}
			return g;
		}

		Orientation orientation = Orientation.Horizontal;
		public virtual Orientation Orientation { get => orientation; set { orientation = value; RequestLayout (); } }
		public virtual float WeightSum { get; set; } = -1f;
		public virtual GravityFlags Gravity { get; set; }
		public virtual void SetGravity (GravityFlags gravity) => Gravity = gravity;
		/// <summary>
		/// These replace the whole gravity here; Android's horizontal and vertical setters change
		/// only the bits of their own axis.
		/// </summary>
		public virtual void SetHorizontalGravity (GravityFlags gravity) => Gravity = gravity;
		public virtual void SetVerticalGravity (GravityFlags gravity) => Gravity = gravity;
		public virtual bool BaselineAligned { get; set; }
		public virtual Drawable DividerDrawable { get; set; }
		public virtual ShowDividers ShowDividers { get; set; }
		internal override StackOrientation Stack => orientation == Orientation.Vertical ? StackOrientation.Vertical : StackOrientation.Horizontal;
		protected override void OnLayout (bool changed, int l, int t, int r, int b) { }
		public override ViewGroup.LayoutParams GenerateLayoutParams (IAttributeSet attrs) => new LayoutParams (Context, attrs);
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams ()
			=> orientation == Orientation.Horizontal ? new LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

		[Register ("android/widget/LinearLayout$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, float weight) : base (width, height) { Weight = weight; }
			public LayoutParams (ViewGroup.LayoutParams p) : base (p) { if (p is LayoutParams l) { Weight = l.Weight; Gravity = l.Gravity; } }
			public LayoutParams (MarginLayoutParams source) : this ((ViewGroup.LayoutParams) source) { }
			public LayoutParams (Context c, IAttributeSet attrs) : base (c, attrs)
			{
				var x = attrs as XmlAttributeSet;
				if (float.TryParse (x?.Get ("layout_weight", true), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var w))
					Weight = w;
				Gravity = ParseGravity (x?.Get ("layout_gravity", true));
			}
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = (GravityFlags) (-1);
		}
	}

	[Flags]
	public enum ShowDividers
	{
		None = 0,
		Beginning = 1,
		Middle = 2,
		End = 4,
	}

	[Register ("android/widget/RelativeLayout", DoNotGenerateAcw = true)]
	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public RelativeLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public RelativeLayout (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { }
		protected RelativeLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual GravityFlags Gravity { get; set; }
		public virtual void SetGravity (GravityFlags gravity) => Gravity = gravity;
		protected override void OnLayout (bool changed, int l, int t, int r, int b) { }
		public override ViewGroup.LayoutParams GenerateLayoutParams (IAttributeSet attrs) => new LayoutParams (Context, attrs);

		[Register ("android/widget/RelativeLayout$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			readonly int [] rules = new int [22];
			public LayoutParams (int w, int h) : base (w, h) { }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { if (source is LayoutParams r) Array.Copy (r.rules, rules, rules.Length); }
			public LayoutParams (MarginLayoutParams source) : this ((ViewGroup.LayoutParams) source) { }
			public LayoutParams (Context c, IAttributeSet attrs) : base (c, attrs) { }
			public void AddRule (LayoutRules verb) => rules [(int) verb] = -1;
			public void AddRule (LayoutRules verb, int subject) => rules [(int) verb] = subject;
			public void RemoveRule (LayoutRules verb) => rules [(int) verb] = 0;
			public int GetRule (LayoutRules verb) => rules [(int) verb];
			public int [] GetRules () => (int []) rules.Clone ();
			public bool AlignWithParent { get; set; }
		}
	}

	[Register ("android/widget/ScrollView", DoNotGenerateAcw = true)]
	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }
		public ScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ScrollView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected ScrollView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public bool FillViewport { get; set; }
		public bool SmoothScrollingEnabled { get; set; } = true;
		public bool FullScroll (FocusSearchDirection direction) { ScrollY = direction == FocusSearchDirection.Down ? Math.Max (0, (GetChildAt (0)?.Height ?? 0) - Height) : 0; return true; }
		/// <summary>
		/// Jumps at once here; Android animates the scroll.
		/// </summary>
		public void SmoothScrollTo (int x, int y) => ScrollTo (x, y);
		public void SmoothScrollBy (int dx, int dy) => ScrollBy (dx, dy);
		public override void ScrollTo (int x, int y)
		{
			int oldY = ScrollY;
			// Only negative positions are clamped here; Android's ScrollView also stops at the
			// bottom of its child.
			base.ScrollTo (x, Math.Max (0, y));
			if (oldY != ScrollY)
				ViewTreeObserver.DispatchOnScrollChanged ();
		}
		internal override StackOrientation Stack => StackOrientation.Vertical;
		public override bool CanScrollVertically (int direction) => direction < 0 ? ScrollY > 0 : (GetChildAt (0)?.Height ?? 0) > Height + ScrollY;

		/// <summary>The child is as tall as its content wants, however tall (measured unbounded, as a scroll view does).</summary>
		internal override void LayoutChildren (int width, int height)
		{
			base.LayoutChildren (width, height);
			if (GetChildAt (0) is View child) {
				child.Measure (MeasureSpec.MakeMeasureSpec (child.Width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec (0, MeasureSpecMode.Unspecified));
				child.Layout (child.Left, child.Top, child.Right, child.Top + child.MeasuredHeight);
			}
		}

		float lastY;

		/// <summary>A finger moved up or down scrolls the content with it, no further than its ends.</summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			if (e.ActionMasked == MotionEventActions.Move)
				ScrollTo (0, Math.Min ((int) (ScrollY + lastY - e.GetY ()), Math.Max (0, (GetChildAt (0)?.Height ?? 0) - Height)));
			lastY = e.GetY ();
			return true;
		}
	}

	[Register ("android/widget/HorizontalScrollView", DoNotGenerateAcw = true)]
	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView (Context context) : base (context) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected HorizontalScrollView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		/// <summary>
		/// Scrolls nowhere here and still reports true; Android scrolls to the left or right end.
		/// </summary>
		public bool FullScroll (FocusSearchDirection direction) => true;
		public void SmoothScrollTo (int x, int y) => ScrollTo (x, y);
		internal override StackOrientation Stack => StackOrientation.Horizontal;
	}

	[Register ("android/widget/RadioGroup", DoNotGenerateAcw = true)]
	public class RadioGroup : LinearLayout
	{
		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged (RadioGroup group, int checkedId);
		}

		IOnCheckedChangeListener listener;
		int checkedId = -1;
		bool updating;

		public RadioGroup (Context context) : base (context) { Orientation = Orientation.Vertical; }
		/// <summary>
		/// Orientation comes only from the XML here, so it defaults to horizontal; Android's
		/// RadioGroup is vertical unless the XML says otherwise.
		/// </summary>
		public RadioGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected RadioGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int CheckedRadioButtonId => checkedId;
		public void SetOnCheckedChangeListener (IOnCheckedChangeListener l) => listener = l;
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public override void AddView (View child, int index, ViewGroup.LayoutParams @params)
		{
			base.AddView (child, index, @params);
			foreach (var rb in child.Descendants ().OfType<RadioButton> ()) {
				if (rb.Id == NoId)
					rb.Id = View.GenerateViewId ();
				rb.groupListener = ChildChanged;
				if (rb.Checked)
					SetChecked (rb.Id);
			}
		}

		void ChildChanged (CompoundButton b, bool isChecked)
		{
			if (updating || !isChecked)
				return;
			SetChecked (b.Id);
		}

		/// <summary>Checks the button with that id and unchecks the others (-1 clears).</summary>
		public void Check (int id)
		{
			if (id != -1 && id == checkedId)
				return;
			if (id != -1 && FindViewById (id) is RadioButton rb) {
				updating = true;
				rb.Checked = true;
				updating = false;
			}
			SetChecked (id);
		}

		public void ClearCheck () => Check (-1);

		void SetChecked (int id)
		{
			updating = true;
			foreach (var rb in Descendants ().OfType<RadioButton> ())
				if (rb.Id != id && rb.Checked)
					rb.Checked = false;
			updating = false;
			if (checkedId == id)
				return;
			checkedId = id;
			listener?.OnCheckedChanged (this, id);
			CheckedChange?.Invoke (this, new CheckedChangeEventArgs (id));
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (int checkedId) { CheckedId = checkedId; }
			public int CheckedId { get; }
		}
	}

	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		int GetItemViewType (int position);
		View GetView (int position, View convertView, ViewGroup parent);
		int ViewTypeCount { get; }
		bool HasStableIds { get; }
		bool IsEmpty { get; }
		void RegisterDataSetObserver (Android.Database.DataSetObserver observer);
		void UnregisterDataSetObserver (Android.Database.DataSetObserver observer);
	}

	public interface IListAdapter : IAdapter
	{
		bool AreAllItemsEnabled ();
		bool IsEnabled (int position);
	}

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView (int position, View convertView, ViewGroup parent);
	}

	[Register ("android/widget/BaseAdapter", DoNotGenerateAcw = true)]
	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		readonly List<Android.Database.DataSetObserver> observers = new List<Android.Database.DataSetObserver> ();

		protected BaseAdapter () { }
		protected BaseAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual int GetItemViewType (int position) => 0;
		public virtual int ViewTypeCount => 1;
		public virtual bool HasStableIds => false;
		public virtual bool IsEmpty => Count == 0;
		public virtual bool AreAllItemsEnabled () => true;
		public virtual bool IsEnabled (int position) => true;
		public virtual View GetDropDownView (int position, View convertView, ViewGroup parent) => GetView (position, convertView, parent);
		public virtual void RegisterDataSetObserver (Android.Database.DataSetObserver observer) => observers.Add (observer);
		public virtual void UnregisterDataSetObserver (Android.Database.DataSetObserver observer) => observers.Remove (observer);
		public virtual void NotifyDataSetChanged () { foreach (var o in observers.ToList ()) o.OnChanged (); }
		public virtual void NotifyDataSetInvalidated () { foreach (var o in observers.ToList ()) o.OnInvalidated (); }
	}

	[Register ("android/widget/BaseAdapter", DoNotGenerateAcw = true)]
	public abstract class BaseAdapter<T> : BaseAdapter
	{
		protected BaseAdapter () { }
		protected BaseAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public abstract T this [int position] { get; }
		public override Java.Lang.Object GetItem (int position) => this [position] as Java.Lang.Object;
	}

	[Register ("android/widget/ArrayAdapter", DoNotGenerateAcw = true)]
	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly Context context;
		readonly int resource;
		readonly List<T> items;

		public ArrayAdapter (Context context, int textViewResourceId) : this (context, textViewResourceId, new List<T> ()) { }
		public ArrayAdapter (Context context, int textViewResourceId, T [] objects) : this (context, textViewResourceId, objects.ToList ()) { }
		/// <summary>
		/// Copies the items, so later changes to the caller's list or array don't reach the
		/// adapter; Android keeps the given list itself, and its array constructor gives a
		/// fixed-size list on which Add and Remove throw.
		/// </summary>
		public ArrayAdapter (Context context, int textViewResourceId, IList<T> objects) { this.context = context; resource = textViewResourceId; items = objects.ToList (); }

		public Context Context => context;
		public override int Count => items.Count;
		public override T this [int position] => items [position];
		public override long GetItemId (int position) => position;
		public void Add (T item) { items.Add (item); NotifyDataSetChanged (); }
		public void AddAll (ICollection<T> collection) { items.AddRange (collection); NotifyDataSetChanged (); }
		public void Clear () { items.Clear (); NotifyDataSetChanged (); }
		public void Remove (T item) { items.Remove (item); NotifyDataSetChanged (); }
		public int GetPosition (T item) => items.IndexOf (item);
		/// <summary>
		/// The drop-down resource is ignored here.
		/// </summary>
		public void SetDropDownViewResource (int resource) { }

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = convertView as TextView ?? (AppResources.Entry (resource) != null
				? LayoutInflater.From (context).Inflate (resource, parent, false) as TextView
				: new TextView (context) { Id = Android.Resource.Id.Text1 });
			view.Text = items [position]?.ToString ();
			return view;
		}
	}

	[Register ("android/widget/AdapterView", DoNotGenerateAcw = true)]
	public abstract class AdapterView : ViewGroup
	{
		public interface IOnItemClickListener : IJavaObject
		{
			void OnItemClick (AdapterView parent, View view, int position, long id);
		}

		public interface IOnItemSelectedListener : IJavaObject
		{
			void OnItemSelected (AdapterView parent, View view, int position, long id);
			void OnNothingSelected (AdapterView parent);
		}

		public const int InvalidPosition = -1;
		IOnItemClickListener itemClickListener;

		protected AdapterView (Context context) : base (context) { }
		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected AdapterView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public IOnItemClickListener OnItemClickListener { get => itemClickListener; set => itemClickListener = value; }
		public void SetOnItemClickListener (IOnItemClickListener l) => itemClickListener = l;
		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public event EventHandler<NothingSelectedEventArgs> NothingSelected;
		public virtual int SelectedItemPosition { get; protected set; } = InvalidPosition;
		public virtual int FirstVisiblePosition => 0;
		public virtual int LastVisiblePosition => ChildCount - 1;
		public int Count => ChildCount;

		/// <summary>Taps item N: the item-click listener and ItemClick handlers hear it; a row that takes clicks itself takes the finger's tap, as on a device.</summary>
		public virtual bool PerformItemClick (View view, int position, long id)
		{
			// Android's PerformItemClick calls the item-click listener whether or not the row has
			// its own click listener.
			if (view != null && view.HasOnClickListeners)
				return view.PerformClick ();
			bool handled = false;
			if (itemClickListener != null) {
				itemClickListener.OnItemClick (this, view, position, id);
				handled = true;
			}
			if (ItemClick != null) {
				ItemClick (this, new ItemClickEventArgs (this, view, position, id));
				handled = true;
			}
			return handled;
		}

		protected void OnItemSelected (View view, int position, long id)
		{
			SelectedItemPosition = position;
			ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, view, position, id));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class NothingSelectedEventArgs : EventArgs
		{
			public NothingSelectedEventArgs (AdapterView parent) { Parent = parent; }
			public AdapterView Parent { get; }
		}
	}

	/// <summary>Lists every item of its adapter as a child view (built through the adapter's GetView).</summary>
	[Register ("android/widget/AbsListView", DoNotGenerateAcw = true)]
	public abstract class AbsListView : AdapterView
	{
		sealed class Observer : Android.Database.DataSetObserver
		{
			readonly AbsListView list;
			public Observer (AbsListView list) { this.list = list; }
			public override void OnChanged () => list.Populate ();
			public override void OnInvalidated () => list.Populate ();
		}

		IListAdapter adapter;
		Observer observer;

		protected AbsListView (Context context) : base (context) { }
		protected AbsListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected AbsListView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual IListAdapter Adapter {
			get => adapter;
			set {
				if (adapter != null && observer != null)
					adapter.UnregisterDataSetObserver (observer);
				adapter = value;
				if (adapter != null)
					adapter.RegisterDataSetObserver (observer ??= new Observer (this));
				Populate ();
			}
		}

		public ChoiceMode ChoiceMode { get; set; }
		public bool FastScrollEnabled { get; set; }
		public void SetSelection (int position) => SelectedItemPosition = position;
		/// <summary>
		/// Does nothing here; Android scrolls the list.
		/// </summary>
		public void SmoothScrollToPosition (int position) { }
		internal override StackOrientation Stack => StackOrientation.Vertical;

		void Populate ()
		{
			var old = Children.ToList ();
			RemoveAllViews ();
			if (adapter == null)
				return;
			// Every item gets a view at once here, whereas Android's list builds only the rows on
			// screen.
			for (int i = 0; i < adapter.Count; i++) {
				var convert = i < old.Count && adapter.GetItemViewType (i) == 0 ? old [i] : null;
				var v = adapter.GetView (i, convert, this);
				if (v == null)
					continue;
				int position = i;
				if (v.parent != null)
					(v.parent as ViewGroup)?.RemoveView (v);
				AddView (v);
				v.SetTag (unchecked ((int) 0x7fff0001), new Java.Lang.Integer (position));
			}
		}

		/// <summary>Index of the item view a touch at (x, y) would hit, or -1.</summary>
		public int PointToPosition (int x, int y)
		{
			for (int i = 0; i < ChildCount; i++) {
				var c = GetChildAt (i);
				if (x >= c.Left && x < c.Right && y >= c.Top && y < c.Bottom)
					return i;
			}
			return InvalidPosition;
		}
	}

	public enum ChoiceMode
	{
		None = 0,
		Single = 1,
		Multiple = 2,
	}

	[Register ("android/widget/ListView", DoNotGenerateAcw = true)]
	public class ListView : AbsListView
	{
		public ListView (Context context) : base (context) { }
		public ListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ListView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs) { }
		protected ListView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public Drawable Divider { get; set; }
		public int DividerHeight { get; set; }
		public void AddHeaderView (View v) => AddView (v, 0);
		public void AddFooterView (View v) => AddView (v);
		/// <summary>
		/// Stays 0 here even after AddHeaderView, and any header or footer added is dropped by the
		/// next Populate, which removes all children; Android counts headers and keeps them apart
		/// from adapter rows.
		/// </summary>
		public int HeaderViewsCount => 0;
	}

	[Register ("android/widget/Spinner", DoNotGenerateAcw = true)]
	public class Spinner : AdapterView
	{
		public Spinner (Context context) : base (context) { }
		public Spinner (Context context, IAttributeSet attrs) : base (context, attrs) { }
		/// <summary>
		/// Setting the adapter selects nothing here, so SelectedItemPosition stays -1; Android
		/// selects the first item of a non-empty adapter.
		/// </summary>
		public ISpinnerAdapter Adapter { get; set; }
		/// <summary>
		/// Raises ItemSelected at once, with a null view and the position as id, even for the
		/// position already selected; Android reports only a changed selection, with the item's
		/// view.
		/// </summary>
		public void SetSelection (int position) => OnItemSelected (null, position, position);
		public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 ? Adapter?.GetItem (SelectedItemPosition) : null;
	}

	/// <summary>A toast: recorded by the Platform (and logged) when shown.</summary>
	[Register ("android/widget/Toast", DoNotGenerateAcw = true)]
	public class Toast : Java.Lang.Object
	{
		public Toast (Context context) { }
		public string Text { get; private set; }
		public ToastLength Duration { get; set; }
		public View View { get; set; }
		public static Toast MakeText (Context context, string text, ToastLength duration) => new Toast (context) { Text = text, Duration = duration };
		public static Toast MakeText (Context context, Java.Lang.ICharSequence text, ToastLength duration) => MakeText (context, text?.ToString (), duration);
		public static Toast MakeText (Context context, int resId, ToastLength duration) => MakeText (context, context.GetString (resId), duration);
		public void SetText (string s) => Text = s;
		public void SetText (int resId) => Text = Platform.Application?.GetString (resId);
		public void SetGravity (GravityFlags gravity, int xOffset, int yOffset) { }
		public virtual void Show () => Platform.ToastShown (this);
		public virtual void Cancel () { }
	}

	[Register ("android/widget/PopupWindow", DoNotGenerateAcw = true)]
	public class PopupWindow : Java.Lang.Object
	{
		public PopupWindow (Context context) { }
		public PopupWindow (View contentView, int width, int height) { ContentView = contentView; }
		/// <summary>
		/// Width, height and focusable are ignored here, and neither Show method puts anything on
		/// screen.
		/// </summary>
		public PopupWindow (View contentView, int width, int height, bool focusable) { ContentView = contentView; }
		public View ContentView { get; set; }
		public bool IsShowing { get; private set; }
		public bool OutsideTouchable { get; set; }
		public bool Focusable { get; set; }
		public void ShowAsDropDown (View anchor) => IsShowing = true;
		public void ShowAtLocation (View parent, GravityFlags gravity, int x, int y) => IsShowing = true;
		public void Dismiss () { IsShowing = false; DismissEvent?.Invoke (this, EventArgs.Empty); }
		public void SetBackgroundDrawable (Drawable background) { }
		public event EventHandler DismissEvent;
	}

	[Register ("android/widget/Space", DoNotGenerateAcw = true)]
	public sealed class Space : View
	{
		public Space (Context context) : base (context) { }
		public Space (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	[Register ("android/widget/Scroller", DoNotGenerateAcw = true)]
	public class Scroller : Java.Lang.Object
	{
		public Scroller (Context context) { }
		/// <summary>
		/// Always finished with a zero offset here; Android's Scroller animates positions over
		/// time.
		/// </summary>
		public bool IsFinished => true;
		public void ForceFinished (bool finished) { }
		public bool ComputeScrollOffset () => false;
		public int CurrX => 0;
		public int CurrY => 0;
	}

	[Register ("android/widget/OverScroller", DoNotGenerateAcw = true)]
	public class OverScroller : Scroller
	{
		public OverScroller (Context context) : base (context) { }
	}
}

namespace Android.Database
{
	[Register ("android/database/DataSetObserver", DoNotGenerateAcw = true)]
	public abstract class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged () { }
		public virtual void OnInvalidated () { }
	}
}
