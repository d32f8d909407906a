// Stand-in for CefSharp.WinForms, the Chromium browser control for WinForms (see README.md): an empty Control.
namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : System.Windows.Forms.Control, IWebBrowser
    {
        private readonly Browser browser = new Browser();

        public ChromiumWebBrowser(string address = "")
        {
            Address = address;
        }

        public string Address { get; private set; }
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public IBrowser GetBrowser()
        {
            return browser;
        }
    }
}
