// Stand-in for CefSharp, the Chromium browser control (see README.md): no browser engine.
// It keeps what is set on it and writes each script that it is asked to run to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace CefSharp
{
    public class CefSettingsBase
    {
        public string CachePath { get; set; }
    }

    public static class Cef
    {
        public static bool Initialize(CefSettingsBase settings)
        {
            Directory.CreateDirectory(settings.CachePath);
            return true;
        }
    }

    public enum CefState { Default, Enabled, Disabled }

    public interface IBrowserSettings
    {
        CefState ApplicationCache { get; set; }
    }

    public class BrowserSettings : IBrowserSettings
    {
        public CefState ApplicationCache { get; set; }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder => new BindingOptions();
        public bool CamelCaseJavascriptNames { get; set; } = true;
    }

    public interface IJavascriptObjectRepository
    {
        void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null);
    }

    public class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            objects[name] = objectToBind;
        }
    }

    public class JavascriptResponse
    {
    }

    public interface IFrame
    {
        bool IsMain { get; }
        void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1);
        Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl = "about:blank", int startLine = 1, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false);
    }

    public class Frame : IFrame
    {
        public bool IsMain => true;

        public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1)
        {
            Console.WriteLine(code);
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl = "about:blank", int startLine = 1, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false)
        {
            Console.WriteLine(script);
            return Task.FromResult(new JavascriptResponse());
        }
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
    }

    public interface ICompletionCallback : IDisposable
    {
        bool IsDisposed { get; }
        void OnComplete();
    }

    public interface ISetCookieCallback
    {
    }

    public interface ICookieManager
    {
        bool SetCookie(string url, Cookie cookie, ISetCookieCallback callback = null);
    }

    public class CookieManager : ICookieManager
    {
        private readonly List<KeyValuePair<string, Cookie>> cookies = new List<KeyValuePair<string, Cookie>>();

        public bool SetCookie(string url, Cookie cookie, ISetCookieCallback callback = null)
        {
            cookies.Add(new KeyValuePair<string, Cookie>(url, cookie));
            return true;
        }
    }

    public interface IRequestContext
    {
        ICookieManager GetDefaultCookieManager(ICompletionCallback callback);
    }

    public class RequestContext : IRequestContext
    {
        private readonly CookieManager cookieManager = new CookieManager();

        // As in the library, the callback runs once the cookie manager is ready, after this call has returned.
        public ICookieManager GetDefaultCookieManager(ICompletionCallback callback)
        {
            if (callback != null)
            {
                (SynchronizationContext.Current ?? new SynchronizationContext()).Post(state => callback.OnComplete(), null);
            }
            return cookieManager;
        }
    }

    public interface IBrowserHost
    {
        IRequestContext RequestContext { get; }
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
        IBrowserHost GetHost();
    }

    public class Browser : IBrowser, IBrowserHost
    {
        public IFrame MainFrame { get; } = new Frame();
        public IRequestContext RequestContext { get; } = new RequestContext();

        public IBrowserHost GetHost()
        {
            return this;
        }
    }

    public interface IWebBrowser
    {
        string Address { get; }
        IJavascriptObjectRepository JavascriptObjectRepository { get; }
        IBrowser GetBrowser();
    }

    public static class WebBrowserExtensions
    {
        public static IFrame GetMainFrame(this IWebBrowser browser)
        {
            return browser.GetBrowser().MainFrame;
        }

        public static IBrowserHost GetBrowserHost(this IWebBrowser browser)
        {
            return browser.GetBrowser().GetHost();
        }

        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
            browser.GetMainFrame().ExecuteJavaScriptAsync(script);
        }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame)
        {
            Browser = browser;
            Frame = frame;
        }

        public IBrowser Browser { get; }
        public IFrame Frame { get; }
    }

    public interface IContextMenuParams
    {
    }

    public interface IMenuModel
    {
        bool Clear();
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
    }

    public enum WindowOpenDisposition { Unknown, CurrentTab, SingletonTab, NewForegroundTab, NewBackgroundTab, NewPopup, NewWindow }

    public interface IPopupFeatures
    {
    }

    public interface IWindowInfo
    {
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
    }

    public enum CefJsDialogType { Alert, Confirm, Prompt }

    public interface IJsDialogCallback
    {
    }

    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);
    }
}
