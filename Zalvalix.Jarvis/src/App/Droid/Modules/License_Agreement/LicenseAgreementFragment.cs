/*
 * Shows the license agreement as HTML in a WebView inside a ScrollView, with an agree button whose
 * label comes from the host activity's localized text and falls back to "Agree". The HTML is read
 * from the app assets: the file is chosen by the device locale's language code, and the English
 * file is used when that one cannot be opened. Scrolling to the very bottom enables the button.
 * Clicking it makes the hosting StartupActivity save the agreement state and then initialize the
 * application.
 */
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using System;
using AndroidX.Fragment.App;
using Java.Util;
using Zalvalix.DataModel.Localization;
using View = Android.Views.View;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using System.IO;

namespace Zalvalix.Jarvis.App.Droid.Modules.License_Agreement
{
    class LicenseAgreementFragment : Fragment, View.IOnClickListener, ViewTreeObserver.IOnScrollChangedListener
    {

        private const string _mimeType = "text/html; charset=UTF-8";

        private const string _htmlEncoding = "UTF-8";

        private Button _agreeBtn;
        private WebView licenseWV;
        private ScrollView scrollView;
        public override void OnResume()
        {
            base.OnResume();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_license, container, false);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            _agreeBtn = view.FindViewById<Button>(Resource.Id.agreeBtn);
            _agreeBtn.SetOnClickListener(this);
            _agreeBtn.Text = GetLocalizedButtonText();
            licenseWV = view.FindViewById<WebView>(Resource.Id.licenseWV);
            String htmlString = GetHtmlString();
            // The HTML string is passed with a null base URL and null history URL, so the page is
            // rendered from the string alone with the declared UTF-8 encoding.
            licenseWV.LoadDataWithBaseURL(null, htmlString, _mimeType, _htmlEncoding, null);
            scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);
            scrollView.ViewTreeObserver.AddOnScrollChangedListener(this);

            // Sets a static flag on HomeActivity every time this view is created, whether or not
            // the user agrees.
            HomeActivity.ShouldShowSubscriptionScreen = true;
        }

        private String GetLocalizedButtonText()
        {
            try
            {
                // When the host is not a StartupActivity, the 'as' cast yields null and the member
                // access throws; the catch below turns that into the fallback text.
                return (Activity as StartupActivity).TextLocalization.GetLocalizedText("agree_btn_text");
            }
            catch
            {
                // Will be triggered if we don't find this weird key in the localized text files or if something else goes wrong
                return "Agree";
            }
        }

        public void OnClick(View v)
        {
            // The host must be a StartupActivity. The agreement state is saved before the
            // application is initialized.
            StartupActivity activity = Activity as StartupActivity;
            activity.SaveLicenseAgreemendState();
            activity.InitializeApplication();

        }


        public void OnScrollChanged()
        {

            // Compares the bottom edge of the last child with the visible height plus the scroll
            // offset. Example: child bottom 2000, height 800, ScrollY 1200 gives 2000 - 2000 = 0,
            // so the button is enabled. Nothing here disables it again.
            if (scrollView.GetChildAt(
                        scrollView.ChildCount - 1).Bottom
                - (scrollView.Height + scrollView.ScrollY) == 0)
            { //scroll view is at bottom

                _agreeBtn.Enabled = true;
            }
        }

        public String GetHtmlString()
        {
            String htmlString;
            Stream htmlstream;
            try
            {
                // Builds a name from the upper-cased language code, e.g. language "de" gives
                // "Licenses/Software License Agreement_DE.html".
                string path = System.IO.Path.Combine("Licenses", "Software License Agreement_" + (Java.Util.Locale.Default.Language.ToUpper()) + ".html");
                htmlstream = Context.Assets.Open(path);

            }
            catch (System.Exception)
            {
                // Will be triggered when no localized file is found for the current locale. Default to english
                string path = System.IO.Path.Combine("Licenses", "Software License Agreement_EN.html");
                // If the English file cannot be opened either, the exception leaves this method.
                htmlstream = Context.Assets.Open(path);
            }
            // Disposing the reader also disposes the asset stream it wraps.
            using (var htmlsreader = new StreamReader(htmlstream))
            {
                htmlString = htmlsreader.ReadToEnd();
            }
            return htmlString;
        }
    }
}
