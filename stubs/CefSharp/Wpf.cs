// Stand-in for CefSharp.Wpf, the Chromium browser control for WPF (see README.md): an empty Control.
using System;

namespace CefSharp.Wpf
{
    public class CefSettings : CefSettingsBase
    {
    }

    public class ChromiumWebBrowser : System.Windows.Controls.Control, IWebBrowser
    {
        private readonly Browser browser = new Browser();

        public string Address { get; set; }
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();
        public IBrowserSettings BrowserSettings { get; set; } = new BrowserSettings();
        public IContextMenuHandler MenuHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public IBrowser GetBrowser()
        {
            return browser;
        }
    }
}
