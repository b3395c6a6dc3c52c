/*
 * Keeps a list of asset names registered under a fixed scheme prefix, and fills a CustomSource
 * with an Android asset's bytes when asked to load a URL that carries that prefix. RegisterAsset
 * stores the prefixed form, so CanLoad and GetSources deal in full prefixed strings. Load strips
 * the prefix and reads the asset through the current activity's asset manager. Read failures are
 * logged and reported as false rather than thrown.
 */
using System.Collections.Generic;
using Telrenex.Api.Service;
using System;
using System.IO;
using Android.App;
using Android.Util;

namespace Zalvalix.Jarvis.App.Droid.Controls
{
    public class CustomSourceManager
    {
        protected const string AssetPrefix = "argos://";

        private readonly IList<string> _sources;

        public CustomSourceManager()
        {
            _sources = new List<string>();
        }

        public void RegisterAsset(string name)
        {
            _sources.Add(AssetPrefix + name);
        }

        public bool CanLoad(string name)
        {
            // Exact string match against the stored prefixed names, so after
            // RegisterAsset("a.png") only the prefixed form of "a.png" returns true.
            return _sources.Contains(name);
        }

        public bool Load(string url, CustomSource customSource)
        {
            if (url.Contains(AssetPrefix))
            {
                // Drops as many characters as the prefix has from the start, so a prefixed
                // "icons/a.png" URL yields the file name "icons/a.png".
                var fileName = url.Substring(AssetPrefix.Length, url.Length - AssetPrefix.Length);
                try
                {
                    LoadAsset(fileName, customSource);
                    return true;
                }
                catch (Exception e)
                {
                    Log.Error(GetType().ToString(), $"Failed to load asset={url} : {e}");
                }
            }

            return false;
        }

        public IList<string> GetSources()
        {
            // Returns the live list itself, so changes a caller makes to it also change what
            // CanLoad accepts.
            return _sources;
        }

        private void LoadAsset(string url, CustomSource customSource)
        {
            // The application context must be a DistoApplication with an active activity, because
            // the assets are opened through that activity.
            var app = (DistoApplication) Android.App.Application.Context;
            using (var ms = new MemoryStream())
            {
                using (var a = app.ActiveActivity.Assets.Open(url))
                {
                    a.CopyTo(ms);
                    // The whole asset is buffered in memory and handed over as one byte array.
                    customSource.Data = ms.ToArray();
                }
            }
        }
    }
}
