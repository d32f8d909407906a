using System;
using System.Drawing;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using GalnoTia.Utils;
using GalnoTia.utlis.entities;

namespace GameBox.From
{
    /// <summary>
    /// 游戏窗口
    /// </summary>
    class GamePlayForm : Form
    {
        private ChromiumWebBrowser browser;

        public GamePlayForm(LoginUser loginUser)
        {
            Text = GameGlobal.share.gameConfig.gameName;
            ClientSize = new Size(1280, 800);
            StartPosition = FormStartPosition.CenterScreen;

            browser = new ChromiumWebBrowser(GameGlobal.share.gameConfig.playUrl(loginUser));
            browser.Dock = DockStyle.Fill;
            BindingOptions bindingOptions = BindingOptions.DefaultBinder;
            bindingOptions.CamelCaseJavascriptNames = false;
            browser.JavascriptObjectRepository.Register("external", new GameBirdge(this, browser), false, bindingOptions);
            Controls.Add(browser);

            GameGlobal.share.gamePlayForm = this;
            GameGlobal.share.addVisibleWindow(this);
            FormClosed += delegate
            {
                GameGlobal.share.gamePlayForm = null;
                System.Windows.Application.Current.Shutdown();
            };
        }
    }
}
