using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.Home;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Service.AppController.Modules.InAppPurchase;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    /// <summary>
    /// Shows one tile and handles taps on it: a purchase flow for locked tiles, otherwise opens the
    /// tile's module page.
    /// </summary>
    public class HomeTilesViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private TextView _textView;
        private ImageView _image;
        private HomeTile _model;
        private ImageView _bannerImage;
        private ITextLocalization _textLocalization;

        public ImageView Image
        {
            get { return _image; }
            set { _image = value; }
        }

        public ImageView BannerImage
        {
            get { return _bannerImage; }
            set { _bannerImage = value; }
        }

        public TextView TextView
        {
            get { return _textView; }
            set { _textView = value; }
        }


        /// <summary>
        /// Constructor for HomeTilesViewHolder that binds UI elements from the provided item view.
        /// </summary>
        /// <param name="itemView">The view representing a single home tile item</param>
        public HomeTilesViewHolder(View itemView, ITextLocalization textLocalization)
            : base(itemView)
        {
            itemView.SetOnClickListener(this);

            _textView = itemView.FindViewById<TextView>(Resource.Id.home_tile_label);
            _image = itemView.FindViewById<ImageView>(Resource.Id.home_tile_image);
            _bannerImage = itemView.FindViewById<ImageView>(Resource.Id.tile_banner_image);
            _textLocalization = textLocalization;
        }

        /// <summary>
        /// Sets the model and updates the UI accordingly.
        /// </summary>
        /// <param name="model"></param>
        public void SetModel(HomeTile model)
        {
            _model = model;

            _textView.Text = _textLocalization.GetLocalizedText(_model.TextId);
            _image.SetImageResource(_model.ImageResource);
            // Visibility is reset on every bind because recycled holders may still carry Gone or
            // Invisible from an earlier tile.
            _bannerImage.Visibility = ViewStates.Visible;

            // With purchases hidden, no banner is shown at all and all tiles look the same.
            if (AppConfigManager.AppConfig.ConfigData.IsPurchaseVisible)
            {
                SetBanner();
            }
            else
            {
                _bannerImage.Visibility = ViewStates.Gone;
            }
        }

        private void SetBanner()
        {
            // Free wins over premium; a tile that is neither keeps its space but shows no banner.
            if (_model.IsFreeItem)
            {
                _bannerImage.SetImageResource(Resource.Drawable.ic_tile_free);
            }
            else if(_model.EnabledPurchase)
            {
                _bannerImage.SetImageResource(Resource.Drawable.ic_tile_premium);
            }
            else
            {
                _bannerImage.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Handles all the user actions for clicking the tiles, like page navigation, page activation, play game etc.
        /// </summary>
        /// <param name="v">Provides the clicked view</param>
        public void OnClick(View v) 
        {
            HomeTile homeTile = _model;
            var app = (DistoApplication)Android.App.Application.Context;

            /// If the tile should be activated by in app purchase
            if (_model != null && _model.EnabledPurchase)
            {
                // A tile that needs a purchase opens the purchase flow instead of its own page.
                app.ExecutePermissionAware(typeof(PageInAppPurchaseModel), () =>
                {
                    app.DoOnNotPurchased();
                });
                return;
            }
            
            /// When the module type is set in the home tile, it means that the tile activates a module - a tools module page, or a game.
            if (homeTile.ModuleType != null)
            {
                /// Check if the page needs special permission.
                app.ExecutePermissionAware(homeTile.PageType, () =>
                {
                    /// If the tile needs the page data to be loaded in View Model activation - for example game data, load the data.
                    homeTile.LoadPageAction?.Invoke();

                    app.TryActivateModulePage(homeTile.ModuleType, 
                                              homeTile.PageType, 
                                              homeTile.Args ?? HomeActivationArgs.Empty
                                              );
                });
            }
        }
    }
}
