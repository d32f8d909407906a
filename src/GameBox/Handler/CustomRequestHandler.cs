using System;
using System.Text.RegularExpressions;
using CefSharp;
using GalnoTia.Utils;

namespace GameBox.Handler
{
    /// <summary>
    /// Facebook 授权完成时取出 access_token，通过 FacebookLoginComplete 交给 LoginWindow
    /// </summary>
    class CustomRequestHandler : IRequestHandler
    {
        public event Action<string> FacebookLoginComplete;

        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            string url = request.Url;
            if (!url.Contains(GameGlobal.share.gameConfig.facebookAuthUrlIdentify))
            {
                return false;
            }
            Match match = Regex.Match(url, "[?#&]access_token=([^&#]*)");
            string accessToken = match.Success ? Uri.UnescapeDataString(match.Groups[1].Value) : null;
            FacebookLoginComplete?.Invoke(accessToken);
            return true;
        }
    }
}
