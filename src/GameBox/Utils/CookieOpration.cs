/*
 * Copies a list of Chromium cookies into another browser's default cookie store and adds two
 * marker cookies for the game domain. copyCookies fills a new instance and asks for the cookie
 * manager, passing the instance as the completion callback. Once the manager is ready, OnComplete
 * sets each cookie on the UI thread and then drops all references. For the Legend game on a
 * matching address, each cookie's domain is rewritten before it is set.
 */
using CefSharp;
using CefSharp.WinForms;
using GalnoTia.Utils;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GameBox.Utils
{
    class CookieOpration : ICompletionCallback, IDisposable
    {
        private List<Cookie> oldCookies;
        private ChromiumWebBrowser newBrowser;

        public bool IsDisposed => false;

        public static void copyCookies(List<Cookie> oldCookies, ChromiumWebBrowser newBrowser)
        {
            CookieOpration opration = new CookieOpration();
            opration.oldCookies = oldCookies;
            opration.newBrowser = newBrowser;
            // The manager may arrive here or through OnComplete, whichever finishes first.
            opration.cookieManagers = newBrowser.GetBrowserHost().RequestContext.GetDefaultCookieManager(opration);
        }

        private ICookieManager cookieManagers = null;
        public CookieOpration()
        {

        }

        public void Dispose()
        {
            oldCookies = null;
            newBrowser = null;
            cookieManagers = null;
        }

        public void OnComplete()
        {
            // If the manager has not been stored yet, it is fetched again, this time without a
            // callback.
            if (cookieManagers == null && newBrowser != null)
            {
                // The callback can run before copyCookies has stored the manager.
                cookieManagers = newBrowser.GetBrowserHost().RequestContext.GetDefaultCookieManager(null);
            }
            if (cookieManagers != null)
            {
                if (oldCookies != null)
                {
                    // Invoke runs the cookie writes on the browser control's UI thread and waits
                    // for them. That is why Dispose below comes after every cookie is set.
                    newBrowser.Invoke(new Action(() =>
                    {

                        foreach (var cookie in oldCookies)
                        {
                            string address = newBrowser.Address;
                            string pattern = "https://.*\\.gamesite\\.example";
                            // The pattern is not anchored, so it matches any address that contains
                            // an https host ending in that domain.
                            if (GameGlobal.CURRENT_PRE_GAME_ID == GameGlobal.PRE_LEGEND_GAME_ID && Regex.IsMatch(address, pattern))
                            {
                                cookie.Domain = cookie.Domain.Replace("othernetwork.example", "gamesite.example");
                            }
                            cookieManagers.SetCookie(newBrowser.Address, cookie, null);
                        }
                        // Both marker cookies are scoped to the configured game domain with path
                        // "/", so every page on that domain receives them.
                        Cookie logintypeCookie = new Cookie();
                        logintypeCookie.Name = "logintype";
                        logintypeCookie.Value = "4";
                        logintypeCookie.Domain = GameGlobal.share.gameConfig.gameDomain;
                        logintypeCookie.Path = "/";
                        cookieManagers.SetCookie(newBrowser.Address, logintypeCookie, null);

                        Cookie newGameboxCookie = new Cookie();
                        newGameboxCookie.Name = "new_gamebox";
                        newGameboxCookie.Value = "1";
                        newGameboxCookie.Domain = GameGlobal.share.gameConfig.gameDomain;
                        newGameboxCookie.Path = "/";
                        cookieManagers.SetCookie(newBrowser.Address, newGameboxCookie, null);
                    }));
                }
                // Runs only once a manager is available. It clears the stored cookies, browser and
                // manager so the instance holds nothing afterwards.
                Dispose();
            }
        }
    }
}
