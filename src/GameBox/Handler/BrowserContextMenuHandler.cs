using CefSharp;

namespace GameBox.Handler
{
    /// <summary>
    /// 不显示浏览器右键菜单
    /// </summary>
    class BrowserContextMenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            model.Clear();
        }
    }
}
