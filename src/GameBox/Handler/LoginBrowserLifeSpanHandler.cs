using System;
using CefSharp;

namespace GameBox.Handler
{
    /// <summary>
    /// 登录页打开的弹窗不由浏览器打开，而是通过 popupRequested 交给 LoginWindow
    /// </summary>
    class LoginBrowserLifeSpanHandler : ILifeSpanHandler
    {
        public event Action<string> popupRequested;

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                popupRequested?.Invoke(targetUrl);
            }));
            return true;
        }
    }
}
