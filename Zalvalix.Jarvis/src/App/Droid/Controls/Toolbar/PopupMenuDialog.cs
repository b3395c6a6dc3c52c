/*
 * Shows toolbar items as a small borderless popup dialog placed next to the view that opened it.
 * NewInstance sets the items, sender view and toolbar location, and these must be set before the
 * fragment is shown. OnCreateView positions and sizes the window from the sender's screen
 * location. OnStart then fills the inflated layout with a row for each visible image-text item and
 * a divider for each divider item. The popup closes on pause, on back press or on a touch outside
 * it.
 */
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;
using Android.Content;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.App.Droid.Controls.Toolbar
{
    public class PopupMenuDialog : CustomDialogFragment
    {
        /// <summary>
        /// Held only in fields set through NewInstance or the properties; they are not written to
        /// the fragment arguments.
        /// </summary>
        private IList<IToolbarItemViewModelBase> _items;
        private View _senderView;
        private EToolbarLocation _toolbarLocation;

        public static PopupMenuDialog NewInstance(IList<IToolbarItemViewModelBase> items, View sender, EToolbarLocation location)
        {
            var frag = new PopupMenuDialog();
            // NoTitle removes the dialog title bar, and the platform Theme style is the base for
            // the window.
            frag.SetStyle((int) Android.App.DialogFragmentStyle.NoTitle, Android.Resource.Style.Theme);
            frag.Items = items;
            frag.SenderView = sender;
            frag.ToolbarLocation = location;
            return frag;
        }
        
        public override void OnPause()
        {
            base.OnPause();
            // Dismissing on pause keeps the popup from coming back after the host is paused, when
            // its computed position may no longer match the sender.
            Dismiss();
        }

        public IList<IToolbarItemViewModelBase> Items
        {
            get => _items;
            set => _items = value;
        }

        public View SenderView
        {
            get => _senderView;
            set => _senderView = value;
        }

        public EToolbarLocation ToolbarLocation
        {
            get => _toolbarLocation;
            set => _toolbarLocation = value;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var orientation = Resources.Configuration.Orientation;
            // Only portrait counts as true; landscape and an undefined orientation both take the
            // landscape sizing path.
            var isPortrain = orientation == Android.Content.Res.Orientation.Portrait
                ? true
                : false;

            // Without a sender the window keeps its default gravity, size and position.
            if (_senderView != null)
            {
                SetPosition(isPortrain);
            }

            Dialog.SetCanceledOnTouchOutside(true);
            return inflater.Inflate(Zalvalix.Jarvis.App.Droid.Resource.Layout.fragment_popupMenu, container, false);
        }

        private void SetPosition(bool isPortrain)
        {
            var locationInScreen = new int[2];
            _senderView.GetLocationOnScreen(locationInScreen);

            var viewX = locationInScreen[0];
            var viewY = locationInScreen[1];
            int popupMenuPositionX;
            int popupMenuPositionY;

            // Bottom toolbar: a sender at (40, 1800) with height 120 puts the popup at (40, 1920),
            // just below it. Other locations give (160, 1800): the popup moves right by the
            // sender's height and stays level with its top.
            if (_toolbarLocation == EToolbarLocation.Bottom)
            {
                popupMenuPositionX = viewX;
                popupMenuPositionY = viewY + _senderView.Height;
            }
            else
            {
                popupMenuPositionX = viewX + _senderView.Height;
                popupMenuPositionY = viewY;
            }

            // With Left|Top gravity, the X and Y set below are offsets from the top-left corner
            // and not from the center.
            Dialog.Window.SetGravity(GravityFlags.Left | GravityFlags.Top);
            var attributes = Dialog.Window.Attributes;
            Dialog.Window.SetBackgroundDrawableResource(Zalvalix.Jarvis.App.Droid.Resource.Color.transparent);
            var dimensionPixelOffset =
                _senderView.Context.Resources.GetDimensionPixelOffset(Zalvalix.Jarvis.App.Droid.Resource.Dimension.item_height_large);
            // The width is one large item height.
            attributes.Width = dimensionPixelOffset;

            // In landscape with six or more items, the height is fixed to the same value as the
            // width, e.g. 6 items give a square window. In all other cases the height wraps the
            // content.
            if (!isPortrain && Items.Count > 5)
            {
                attributes.Height = dimensionPixelOffset;
            }
            else
            {
                attributes.Height = WindowManagerLayoutParams.WrapContent;
            }
            attributes.SoftInputMode = SoftInput.StateAlwaysVisible;
            attributes.X = popupMenuPositionX;
            attributes.Y = popupMenuPositionY;
            // The attributes are assigned back to the window so the changed values take effect.
            Dialog.Window.Attributes = attributes;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Runs after base.OnStart, once the dialog window exists.
            DisableDimmedBackground();

            //create MenuItems
            var popupMenuView =
                (ViewGroup) View.FindViewById(Zalvalix.Jarvis.App.Droid.Resource.Id.Jarvis_PopupMenu);
            // _items must be non-null here. Items of any other type, and image-text items that are
            // not Visible, add nothing to the menu.
            foreach (var item in _items)
            {
                // An as-cast, so subclasses of the image-text view model also get a menu row.
                var toolbarImageTextItemViewModel = item as ToolbarImageTextItemViewModel;
                if (toolbarImageTextItemViewModel != null && toolbarImageTextItemViewModel.Visibility == DataModel.Common.VisibilityStates.Visible)
                {
                    var toolbarItemView =
                        new PopupMenuItem(this, popupMenuView.Context);
                    toolbarItemView.SetViewModel(toolbarImageTextItemViewModel);
                    popupMenuView.AddView(toolbarItemView);
                }
                else if (item as ToolbarDividerViewModel != null)
                {
                    var itemDevider = new PopupItemDivider(popupMenuView.Context);
                    popupMenuView.AddView(itemDevider);
                }
            }
        }

        private void DisableDimmedBackground()
        {
            var window = Dialog.Window;
            var attributes = window.Attributes;
            // A zero dim amount with DimBehind set leaves the content behind the popup undimmed.
            attributes.DimAmount = 0.0f;
            attributes.Flags |= WindowManagerFlags.DimBehind;
            window.Attributes = attributes;
        }

        protected override void HandleBackPressed()
        {
            Dismiss();
        }
    }

    public class PopupItemDivider : LinearLayout
    {
        public PopupItemDivider(Context context) : base(context)
        {
            var v = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
            // Inflating with this as root attaches the divider layout as a child of this
            // LinearLayout.
            v.Inflate(Zalvalix.Jarvis.App.Droid.Resource.Layout.divider_popup_menu, this);
        }
    }
}
