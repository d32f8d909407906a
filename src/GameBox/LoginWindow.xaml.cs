/*
 * Hosts the login page in an embedded Chromium browser and checks for a client update at most once
 * per calendar day. The constructor styles the window, creates a ClientUpdate in quiet mode and
 * builds the browser. The update check is deferred until the window has loaded. When the login
 * page opens a popup, popupRequested shows it in a child window with its own request handler. When
 * that handler reports a completed Facebook login, FacebookLoginComplete closes the popup and
 * passes the token to the login page as script.
 */
using CefSharp;
using CefSharp.Wpf;
using GameBox.Utils;
using GalnoTia.Utils;
using GalnoTia.utlis;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace GameBox
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Created with the window, configured and added to mainGrid by initBrowers, and later used
        /// by FacebookLoginComplete to run the success script.
        /// </summary>
        public ChromiumWebBrowser browser = new ChromiumWebBrowser();
        /// <summary>
        /// Built with autoCheck true, so a "no update" answer or a network failure shows nothing to
        /// the user.
        /// </summary>
        private ClientUpdate clientUpdate;

        /// <summary>
        /// Holds the most recent popup so FacebookLoginComplete can close it; it stays null until
        /// the first popup is requested.
        /// </summary>
        private System.Windows.Window popupWindow = null;

        public LoginWindow()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The Legend game uses a different button style and positions for the minimise and
            // close buttons.
            if (GameGlobal.CURRENT_PRE_GAME_ID == GameGlobal.PRE_LEGEND_GAME_ID)
            {
                minimizedButton.Style = this.Resources["MyButton"] as Style;
                minimizedButton.Width = 20;
                minimizedButton.Height = 20;
                minimizedButton.Margin = new Thickness(0, 110, 38, 0);

                closeButton.Style = this.Resources["MyButton"] as Style;
                closeButton.Width = 20;
                closeButton.Height = 20;
                closeButton.Margin = new Thickness(0, 116, 16, 0);
            }
            Title = GameGlobal.share.gameConfig.gameName;

            Icon = GameResource.gameWindowIcon();
            backgroundImage.Source = GameResource.loginBackgroundImage();

            GameGlobal.share.addVisibleWindow(this);
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Passing this window lets ClientUpdate marshal its callbacks to this window's
            // dispatcher and centre its dialogs on it.
            clientUpdate = new ClientUpdate(this, true);

            // Runs after the window has loaded, so any update dialog is positioned against a
            // window that is already shown.
            Loaded += delegate
            {
                checkClientUpdate();
            };

            initBrowers();
        }

        private void initBrowers()
        {
            BindingOptions bindingOptions = BindingOptions.DefaultBinder;
            // Keeps the bridge's .NET member names unchanged in JavaScript instead of converting
            // them to camelCase.
            bindingOptions.CamelCaseJavascriptNames = false;
            browser.JavascriptObjectRepository.Register("external", new GameBox.Bridge.LoginBridge(this), false, bindingOptions);
            browser.MenuHandler = new GameBox.Handler.BrowserContextMenuHandler();
            browser.BrowserSettings.ApplicationCache = CefState.Enabled;
            Handler.LoginBrowserLifeSpanHandler lifeSpanHandler = new Handler.LoginBrowserLifeSpanHandler();
            // The life span handler raises popupRequested instead of letting Chromium open its own
            // popup window.
            lifeSpanHandler.popupRequested += popupRequested;
            browser.LifeSpanHandler = lifeSpanHandler;
            browser.JsDialogHandler = new Handler.JsDialogHandler();

            // The browser sits at a fixed offset inside the background image, and the Legend
            // layout shifts it.
            browser.Margin = new Thickness(180, 67, 0, 0);
            if (GameGlobal.CURRENT_PRE_GAME_ID == GameGlobal.PRE_LEGEND_GAME_ID)
            {
                browser.Margin = new Thickness(193, 75, 0, 0);
            }
            browser.Width = 609;
            browser.Height = 364;

            browser.Address = GameGlobal.share.gameConfig.loginUrl();
            mainGrid.Children.Add(browser);
        }

        private void popupRequested(string url)
        {
            ChromiumWebBrowser chromiumWeb = new ChromiumWebBrowser();
            chromiumWeb.Address = url;
            Handler.CustomRequestHandler requestHanlder = new Handler.CustomRequestHandler();
            chromiumWeb.RequestHandler = requestHanlder;
            requestHanlder.FacebookLoginComplete += FacebookLoginComplete;

            BindingOptions bindingOptions = BindingOptions.DefaultBinder;
            bindingOptions.CamelCaseJavascriptNames = false;
            // The popup exposes this window as "external" with the same naming rule as the main
            // browser.
            chromiumWeb.JavascriptObjectRepository.Register("external", this, false, bindingOptions);
            // Restyles the popup page's form each time its main frame finishes loading.
            chromiumWeb.FrameLoadEnd += FacebookFix.OnFrameLoadEnd;

            popupWindow = new System.Windows.Window();
            popupWindow.Content = chromiumWeb;
            popupWindow.ResizeMode = ResizeMode.NoResize;
            popupWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            popupWindow.Width = 585;
            popupWindow.Height = 670;
            popupWindow.Owner = this;
            popupWindow.Icon = this.Icon;
            // Disabling this window makes the popup behave like a modal dialog, and the Closed
            // handler restores input however the popup is closed.
            this.IsEnabled = false;
            popupWindow.Closed += delegate
            {
                this.IsEnabled = true;
            };

            popupWindow.Show();
        }

        private void FacebookLoginComplete(string accessToken)
        {
            // Dispatcher.Invoke runs the close on this window's UI thread, whichever thread raises
            // the event.
            this.Dispatcher.Invoke(new Action(() =>
            {
                popupWindow?.Close();
            }));
            string script = FacebookFix.generateSuccessJavascript(accessToken);
            browser.ExecuteScriptAsync(script);
        }

        private void checkClientUpdate()
        {
            // The local date as "yyyy-MM-dd" is the marker. The request goes out only when the
            // marker file is missing or holds a different day.
            DateTime date = DateTime.Now;
            string currentyy_MM_dd = date.ToString("yyyy-MM-dd");
            // The date is written before the request is sent, so a failed request still counts as
            // today's check.
            string updaeShowedPath = GameGlobal.share.gameConfig.updateShowedPath();
            if (!File.Exists(updaeShowedPath))
            {
                // Creates the cache folder on first run, because File.WriteAllText does not create
                // missing directories.
                string directPath = Path.GetDirectoryName(updaeShowedPath);
                if (!Directory.Exists(directPath))
                {
                    Directory.CreateDirectory(directPath);
                }
                FileStream cloaseFm = new FileStream(updaeShowedPath, FileMode.Create, FileAccess.ReadWrite);
                cloaseFm.Close();
                File.WriteAllText(updaeShowedPath, currentyy_MM_dd);
                clientUpdate.sendUpdateRequest();
            }
            else
            {
                string showedData = File.ReadAllText(updaeShowedPath);
                if (showedData != currentyy_MM_dd)
                {
                    File.WriteAllText(updaeShowedPath, currentyy_MM_dd);
                    clientUpdate.sendUpdateRequest();
                }
            }
        }

        private void Button_Min_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // Shutdown happens only when no game play form exists; otherwise closing login leaves
            // the application running.
            if (GameGlobal.share.gamePlayForm == null)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }


        /// <summary>
        /// 整个窗体拖动事件
        /// </summary>
        private void Move_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove会捕获鼠标,直到左键释放
                DragMove();
            }
        }
    }
}
