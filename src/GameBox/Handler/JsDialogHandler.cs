using System;
using System.Windows;
using CefSharp;

namespace GameBox.Handler
{
    /// <summary>
    /// 页面的 alert 用 GameTipsDialogWindow 显示
    /// </summary>
    class JsDialogHandler : IJsDialogHandler
    {
        public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            if (dialogType != CefJsDialogType.Alert)
            {
                return false;
            }
            suppressMessage = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Window window = Window.GetWindow(chromiumWebBrowser as DependencyObject);
                GameTipsDialogWindow tipsWin = new GameTipsDialogWindow(messageText);
                tipsWin.Owner = window;
                tipsWin.Icon = window.Icon;
                tipsWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                tipsWin.ShowDialog();
            }));
            return false;
        }
    }
}
