/*
 * An abstract map view that hosts several composite windows and routes the map library's
 * per-composite callbacks to them by id. Derived classes fill CompositeWindows. Configure then
 * configures each window and registers its screen rectangle with the service. Lifecycle, render,
 * data-request and callback calls are forwarded to the window whose Id matches. Styles are
 * resolved through the shared StyleManager, and custom sources, including two font assets
 * registered at construction, come from CustomSourceManager.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.AndroidWrapper.Controls;
using Telrenex.Api.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public abstract class MultiCompositeView : MapView
    {
        /// <summary>
        /// Per-id lookups use FirstOrDefault, so when two windows share an id only the first
        /// receives those calls.
        /// </summary>
        protected readonly IList<CompositeWindow> CompositeWindows;
        protected readonly StyleManager StyleManager;
        protected readonly CustomSourceManager CustomSourceManager;

        private const string FontLight = "Fonts/Roboto-Light.ttf";
        private const string FontRegular = "Fonts/Roboto-Regular.ttf";

        /// <summary>
        /// The light and regular font assets are registered with CustomSourceManager, and
        /// GetCustomSources later reads its list from there.
        /// </summary>
        protected MultiCompositeView(Context context, IAttributeSet attrs, StyleManager styleManager, ILogger logger) : base(context, attrs, "/data/user/0/com.alrinor.jarvis/files/belnodex", logger)
        {
            CompositeWindows = new List<CompositeWindow>();
            StyleManager = styleManager;
            CustomSourceManager = new CustomSourceManager();
            CustomSourceManager.RegisterAsset(FontLight);
            CustomSourceManager.RegisterAsset(FontRegular);
        }

        public override void AddCallback(int compositeId, string json)
        {
            // The null-conditional call drops a callback whose id matches no window.
            CompositeWindows.FirstOrDefault(p => p.Id == compositeId)?.AddCallback(json);
        }

        public override void OnResume()
        {
            // The base view resumes first, then each window in list order; OnPause follows the
            // same order.
            base.OnResume();
            foreach (var composite in CompositeWindows)
            {
                composite.OnResume();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            foreach (var composite in CompositeWindows)
            {
                composite.OnPause();
            }
        }

        public override bool Load(string url, CustomSource customSource)
        {
            return CustomSourceManager.Load(url, customSource);
        }

        public override void LoadDone(string url)
        {
            Logger.Info($"custom source loading done={url}");
        }

        protected void SetCompositeWindow(int compositeId, World2DPoint position, int width, int height)
        {
            try
            {
                // The position is truncated to whole pixels by the int casts.
                TelrenexService.Instance.SetCompositeWindow(compositeId, (int)position.X, (int)position.Y, width, height);
            }
            catch (Exception e)
            {
                // The error is logged with id and size and not rethrown, so Configure goes on to
                // the remaining windows.
                Logger.Error($@"Failed to set composite window id={compositeId}, width={width}, height={height}: {e}");
            }
        }

        protected override IList<string> GetCustomSources()
        {
            return CustomSourceManager.GetSources();
        }

        public override bool GetStyleIdCallback(int compositeId, int sdklayerId, string featureIdentifier, out int styleId)
        {
            return StyleManager.GetStyleId(compositeId, sdklayerId, featureIdentifier, out styleId);
        }

        public override void GetStyleCallback(uint styleId, out string styleAsJson)
        {
            styleAsJson = StyleManager.GetStyle(styleId);
        }

        /// <summary>
        /// Returns false when no window has the request's composite id; otherwise returns the
        /// window's own answer.
        /// </summary>
        public override bool RequestData(Telrenex.Api.Service.DataRequest request)
        {
            var composite = CompositeWindows.FirstOrDefault(p => p.Id == request.CompositeId);
            if (composite == null)
            {
                return false;
            }
            return composite.RequestData(request);
        }

        public override void Render(int compositeId)
        {
            // The matching window renders before the base render for the same id.
            CompositeWindows.FirstOrDefault(p => p.Id == compositeId)?.Render();
            base.Render(compositeId);
        }

        protected override void Configure()
        {
            foreach (var composite in CompositeWindows)
            {
                // Each window sends its setup commands before its rectangle is set with the
                // service.
                composite.Configure();
                SetCompositeWindow(composite.Id, composite.ScreenPosition, composite.Width, composite.Height);
            }
        }
    }
}
