using CefSharp;
using CefSharp.Wpf;
using GameBox.Utils;
using GalnoTia.Utils;
using System;
using System.Windows;

namespace GameBox
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            GameConfig gameConfig = GameGlobal.share.gameConfig;
            CefSettings settings = new CefSettings();
            settings.CachePath = gameConfig.browserCachePath();
            Cef.Initialize(settings);

            ResourceDictionary language = new ResourceDictionary();
            language.Source = new Uri(GameResource.resourceRoot() + "Resource/Language/" + gameConfig.language + ".xaml", UriKind.Relative);
            Resources.MergedDictionaries.Add(language);

            new LoginWindow().Show();
        }
    }
}
