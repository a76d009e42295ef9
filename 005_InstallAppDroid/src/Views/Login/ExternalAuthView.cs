/*
 * Runs the external sign-in inside a WebView. After clearing all cookies, it loads the host's
 * /oauth page for the view model's provider. The redirect target is host + "/external_auth".
 * MyWebViewClient checks each navigation, and when a URL contains that path it passes the query
 * parameters access_token, error, error_description and error_token to
 * ExternalAuthViewModel.WebViewResult.
 */
using System;
using System.Net;
using Android.Webkit;
using InstallApp.CoreNew.ViewModels.Login;

namespace InstallApp.Droid.Views.Login
{
    public class ExternalAuthView : BaseFragmentView
	{
        public static String AUTH_PROVIDER = "AUTH_PROVIDER";
        /// <summary>
        /// Set in OnViewCreated to host + EXTERNAL_AUTH, the same value that GenerateUrl sends
        /// encoded as redirect_uri.
        /// </summary>
        public String REDIRECT_URL;
        public static String EXTERNAL_AUTH = "/external_auth";


        protected override int LayoutId => Resource.Layout.ExternalAuthView;

        WebView _webView;

        protected override void OnViewCreated()
        {
            base.OnViewCreated();
            string host = ((ExternalAuthViewModel)ViewModel).Host;
            REDIRECT_URL = host + EXTERNAL_AUTH;
            // Clears cookies so that no earlier session with the provider carries into this
            // sign-in.
            CookieManager.Instance.RemoveAllCookie();
            string providerName = ((ExternalAuthViewModel)ViewModel).AuthProvider.Name;
            _webView = View.FindViewById<WebView>(Resource.Id.authView);
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.UserAgentString = "TALVATRO";
            _webView.SetWebChromeClient(new WebChromeClient());
            _webView.SetWebViewClient(new MyWebViewClient(this));
            _webView.LoadUrl(GenerateUrl(providerName, host));
        }
      

        /// <summary>
        /// For host H and provider P, the result is H +
        /// "/oauth?response_type=token&amp;client_id=installapp&amp;redirect_uri=" + the
        /// URL-encoded form of H + "/external_auth" + "&amp;provider=P&amp;lang=en". Only the
        /// redirect value is encoded; providerName is appended as it is.
        /// </summary>
        private String GenerateUrl(String providerName, String host)
        {
            return host + "/oauth?response_type=token" + "&client_id=installapp" + "&redirect_uri="
                        + WebUtility.UrlEncode(host + EXTERNAL_AUTH) +  "&provider=" + providerName + "&lang=en";
        }

    }

    public class MyWebViewClient : WebViewClient
    {
        ExternalAuthView _webViewActivity;
        public MyWebViewClient(ExternalAuthView webViewActivity)
        {
            _webViewActivity = webViewActivity;
        }

      
      
        public override bool ShouldOverrideUrlLoading(WebView view, String url)
        {
            // The match is a substring match anywhere in the URL. Query parameters that are absent
            // come back as null, so the view model gets null for whichever fields the provider did
            // not send.
            if (url.Contains(ExternalAuthView.EXTERNAL_AUTH))
            {

                //lets parse the url like this.
                String url1 = url;

                Android.Net.Uri uri = Android.Net.Uri.Parse(url1);

                string access_token = uri.GetQueryParameter("access_token");
                string error = uri.GetQueryParameter("error");
                string error_description = uri.GetQueryParameter("error_description");
                string error_token = uri.GetQueryParameter("error_token");
                ((ExternalAuthViewModel)_webViewActivity.ViewModel).WebViewResult(access_token, error, error_description, error_token);
                // Both branches return the base result, so the WebView's default decision also
                // applies to the redirect URL.
                return base.ShouldOverrideUrlLoading(view, url);
            }
           
            return base.ShouldOverrideUrlLoading(view, url);

           

        }
    }
}
