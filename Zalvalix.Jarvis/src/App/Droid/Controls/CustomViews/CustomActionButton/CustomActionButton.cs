/*
 * Composite button: a FrameLayout that inflates an image-and-text layout, styles itself from XML
 * attributes, and mirrors an ActionButtonViewModelBase. SetViewModel copies the view model's
 * current state and then subscribes to its change events, and each handler reapplies one property
 * on the UI thread. Bindings are removed before rebinding and on detach, and restored on attach.
 * Image and container sizes are set once, after the first layout pass, by a one-shot global layout
 * listener.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomActionButton
{
    public class CustomActionButton : FrameLayout
    {
        private ActionButtonViewModelBase _viewModel;

        private readonly TextView _textView;
        private readonly ImageView _imageView;
        private readonly LinearLayout _container;
        /// <summary>
        /// A value of -1 means no custom size. Real values are read only when the
        /// transparentBackground attribute is true.
        /// </summary>
        private int imageWidth = -1;
        private int imageHeight = -1;
        /// <summary>
        /// Assigned in SetViewModel before SetupBinding runs, because SetupBinding subscribes to
        /// its LanguageChanged event.
        /// </summary>
        private ITextLocalization _textlocalization = null;

        public CustomActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Inflating with this button as the root adds the layout's views directly into the
            // FrameLayout.
            View view = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.control_custom_action_button, this);
            // The TypedArray is recycled in the finally block, so the styled attributes are
            // returned whether setup succeeds or fails.
            TypedArray typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.CustomActionButton, 0, 0);
            try
            {
                // Three background styles are possible. transparentBackground also enables the
                // custom image size attributes, transparentButtonBackground uses the rounded
                // button drawable, and the rectangular drawable is the default.
                if (typedArray.GetBoolean(Resource.Styleable.CustomActionButton_transparentBackground, false))
                {
                    SetBackgroundColor(Color.Transparent);
                    imageWidth = typedArray.GetDimensionPixelSize(Resource.Styleable.CustomActionButton_customImageWidth, -1);
                    imageHeight = typedArray.GetDimensionPixelSize(Resource.Styleable.CustomActionButton_customImageHeight, -1);
                }
                else if (typedArray.GetBoolean(Resource.Styleable.CustomActionButton_transparentButtonBackground, false))
                {
                    SetBackgroundResource(Resource.Drawable.custom_button_background);
                }
                else
                {
                    SetBackgroundResource(Resource.Drawable.custom_rect_button_background);
                }

                _container = view.FindViewById<LinearLayout>(Resource.Id.control_action_button_container);
                // Layout parameters are only reliable after layout, so sizing waits for the first
                // global layout callback.
                _container.ViewTreeObserver.AddOnGlobalLayoutListener(new OnGlobalLayoutListener(this));

                _textView = view.FindViewById<TextView>(Resource.Id.control_action_button_text);
                _textView.Text = typedArray.GetText(Resource.Styleable.CustomActionButton_actualText);

                _textView.SetTextAppearance(Resource.Style.CustomActionButton_RobotoButtonTextStyle);
                _imageView = view.FindViewById<ImageView>(Resource.Id.control_action_button_image);
                _imageView.SetImageDrawable(typedArray.GetDrawable(Resource.Styleable.CustomActionButton_image));
            }
            catch (Exception exception)
            {
                // Any setup failure is rethrown wrapped, with the control name as the message and
                // the original as the inner exception.
                throw new Exception("CustomActionButton", exception);
            }
            finally
            {
                typedArray.Recycle();
            }
        }


        public void SetDrawable(Drawable drawable)
        {
            _imageView.SetImageDrawable(drawable);
        }

        public void SetViewModel(ActionButtonViewModelBase viewModel)
        {
            // A null view model is ignored, so the current binding and state stay as they are.
            if (viewModel == null)
            {
                return;
            }
            // Unsubscribes from the previous view model before the field is replaced; otherwise
            // the old model's events would keep updating this button.
            ReleaseBinding();
            _viewModel = viewModel;

            _textView.Text = _viewModel.Text;
            Enabled = _viewModel.Enabled;
            Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
            Selected = _viewModel.Selected;
            if (_viewModel.ImageResource != 0)
            {
                _imageView.SetImageResource(_viewModel.ImageResource);
            }

            var _application = (DistoApplication)Application.Context;
            _textlocalization = _application.TextLocalization;

            SetupBinding();
            // After binding, the enabled state is applied again together with its tint. Disabled
            // greys the image through a Multiply color filter and greys the text; enabled clears
            // the filter and restores the normal text color.
            Enabled = _viewModel.Enabled;
            if (!Enabled)
            {
                _imageView.Drawable?.SetColorFilter(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.lightGreyColorTransparent50)), PorterDuff.Mode.Multiply);
                _textView?.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.lightGreyColorTransparent50)));
            }
            else
            {

                _imageView.Drawable?.SetColorFilter(null);
                _textView?.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.mediumRobotoColor)));
            }
        }

        /// <summary>
        /// One-shot listener that applies the image and container sizes once layout has produced
        /// layout parameters.
        /// </summary>
        private class OnGlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            private CustomActionButton _button;
            public OnGlobalLayoutListener(CustomActionButton button)
            {
                _button = button;
            }
            public void OnGlobalLayout()
            {
                ViewGroup.LayoutParams imgLayoutParams = _button._imageView.LayoutParameters;
                ViewGroup.LayoutParams containerLayoutParams = _button._container.LayoutParameters;


                // A custom width sizes the image view itself. Without one, the container width is
                // set to fab_mini_icon_size instead. For example, imageWidth 48 gives an image 48
                // px wide, while -1 leaves the image alone and sizes the container.
                if (_button.imageWidth != -1)
                {
                    imgLayoutParams.Width = _button.imageWidth;
                }
                else
                {
                    // GetDimension returns pixels as a float, and the cast truncates the fraction.
                    var imgSize = (int)_button.Resources.GetDimension(Resource.Dimension.fab_mini_icon_size);
                    containerLayoutParams.Width = imgSize;
                }

                if (_button.imageHeight != -1)
                {
                    imgLayoutParams.Height = _button.imageHeight;
                }
                else
                {
                    var imgSize = (int)_button.Resources.GetDimension(Resource.Dimension.fab_mini_icon_size);
                    containerLayoutParams.Height = imgSize;
                }

                _button._imageView.LayoutParameters = imgLayoutParams;
                _button._container.LayoutParameters = containerLayoutParams;
                // The listener removes itself, so sizing runs only after the first layout and
                // later layouts keep these parameters.
                _button._container.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            // The action receives this button as its argument. Nothing happens when no view model
            // or action is set.
            if (_viewModel != null && _viewModel.Action != null)
            {
                _viewModel.Action(this);
            }
        }

        private void OnLongClick(object sender, EventArgs e)
        {
            if (_viewModel != null && _viewModel.LongPressAction != null)
            {
                _viewModel.LongPressAction(this);
            }
        }

        protected override void OnDetachedFromWindow()
        {
            // Unsubscribing on detach stops the view model from holding and updating a view that
            // is off screen.
            ReleaseBinding();
            base.OnDetachedFromWindow();
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Bindings are restored only if a view model was set. Releasing first means a reattach
            // never subscribes the handlers twice.
            if (_viewModel != null)
            {
                ReleaseBinding();
                SetupBinding();
            }
        }

        private void OnEnabledChanged(object sender, EventArgs e)
        {
            // View model events may arrive on any thread, so updates are posted to the UI thread.
            // If ViewHelper finds no activity, the update is dropped.
            ViewHelper.GetActivity()?.RunOnUiThread(() =>
            {
                // Repeats the enabled tinting from SetViewModel, so both paths give the same look.
                Enabled = _viewModel.Enabled;
                if (!Enabled)
                {
                    _imageView.Drawable?.SetColorFilter(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.lightGreyColorTransparent50)), PorterDuff.Mode.Multiply);
                    _textView.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.lightGreyColorTransparent50)));
                }
                else
                {
                    _imageView.Drawable?.SetColorFilter(null);
                    _textView.SetTextColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.mediumRobotoColor)));
                }
            });
        }

        private void OnVisibilityChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity()?.RunOnUiThread(() =>
            {
                Visibility = VisibilityHelper.EvaluateVisibility(_viewModel.Visibility);
            });
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity()?.RunOnUiThread(() =>
            {
                Selected = _viewModel.Selected;
            });
        }

        private void OnImageResourceChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity()?.RunOnUiThread(() =>
            {
                _imageView.SetImageResource(_viewModel.ImageResource);
            });
        }

        /// <summary>
        /// Also handles LanguageChanged, so a language switch rereads the view model's Text.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            ViewHelper.GetActivity()?.RunOnUiThread(() =>
            {
                _textView.Text = _viewModel.Text;
            });
        }

        /// <summary>
        /// Callers remove any earlier subscription first, so handlers are attached only once.
        /// </summary>
        private void SetupBinding()
        {
            Click += OnClick;
            LongClick += OnLongClick;

            _viewModel.EnabledChanged += OnEnabledChanged;
            _viewModel.VisibilityChanged += OnVisibilityChanged;
            _viewModel.SelectionChanged += OnSelectionChanged;
            _viewModel.ImageResourceChanged += OnImageResourceChanged;

            _viewModel.TextChanged += OnTextChanged;
            _textlocalization.LanguageChanged += OnTextChanged;
        }

        /// <summary>
        /// Click handlers are always removed. View model and localization handlers are removed only
        /// when a view model exists, which also means _textlocalization was set by an earlier
        /// SetViewModel.
        /// </summary>
        private void ReleaseBinding()
        {
            Click -= OnClick;
            LongClick -= OnLongClick;

            if (_viewModel != null)
            {
                _viewModel.EnabledChanged -= OnEnabledChanged;
                _viewModel.VisibilityChanged -= OnVisibilityChanged;
                _viewModel.SelectionChanged -= OnSelectionChanged;
                _viewModel.ImageResourceChanged -= OnImageResourceChanged;
                _viewModel.TextChanged -= OnTextChanged;
                _textlocalization.LanguageChanged -= OnTextChanged;
            }
        }
    }
}
