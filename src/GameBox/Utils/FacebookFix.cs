/*
 * Provides the script helpers for the Facebook login popup. OnFrameLoadEnd injects a script into
 * each loaded main frame that restyles the login form so it fits the popup.
 * generateSuccessJavascript builds the script the login page runs after a successful Facebook
 * login, with the access token embedded in the request URL.
 */
using CefSharp;
using GalnoTia.utlis;
using System;

namespace GameBox.Utils
{
    class FacebookFix
    {
        /// <summary>
        /// Subframes are ignored, because the injected script searches the whole document from the
        /// main frame.
        /// </summary>
        public static async void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (e.Frame.IsMain)
            {
                // Two timers re-apply the styles every checkInterval milliseconds. Elements that
                // are rendered late or re-rendered still get the fixed width and heights.
                string javaScript = @"
                        (function() {
                            var xpathExpression = ""//div[form]/div/div/div/div[2]"";
                            var xpathExpression1 = ""//div[form]/div/div/div/div[2]/div/div/div[1]"";
                            var checkInterval = 200; // 检查频率，单位为毫秒
                            // 检查元素是否存在于 DOM 中的函数，接受 xpathExpression 作为参数
                            function checkAndApplyStyle(xpathExpression, cssText) {
                                var result = document.evaluate(xpathExpression, document, null, XPathResult.FIRST_ORDERED_NODE_TYPE, null).singleNodeValue;
                                // 如果元素存在于 DOM 中
                                if (result) {
                                    // 应用样式
                                    result.style.cssText = cssText;
                                }
                            }
                            // 设置定时器，每半秒检查一次
                            var intervalId = setInterval(function() {
                                checkAndApplyStyle(xpathExpression, ""width:680px;min-height:150px"");
                            }, checkInterval);
                            var intervalId1 = setInterval(function() {
                                checkAndApplyStyle(xpathExpression1, ""min-height:100px"");
                            }, checkInterval);
                         })();
                     ";
                // async void is required to match the event handler signature. Exceptions after
                // the await are not returned to the caller.
                await e.Browser.MainFrame.EvaluateScriptAsync(javaScript);
            }

        }

        public static string generateSuccessJavascript(string accessToken)
        {
            string javaScript = @"
                        (function() {
                            var ucCallback = function (data) {
                                if (data.status == 'ok') {
                                    GSY.gamebox.FBloginCallback(data);
                                }else {
                                    OAS_GAMES_JS.tool._p({'uc': 'login fail', 'data': data});
                                    alert('Fail to connect with facebook' + '!');
                                }
                            }
                            var ucFbLogin = ""//passport.gamesite.example/index.php?m=fbAPILogin&access_token=${ACCESS_TOKEN}"";
                            OAS_GAMES_JS.tool.ajaxRequest(ucFbLogin, ucCallback);
                         })();
                     ";
            // The token is percent-encoded before it is placed into the query string, and a null
            // token becomes an empty value.
            javaScript = javaScript.Replace("${ACCESS_TOKEN}", Uri.EscapeDataString(accessToken ?? string.Empty));
            return javaScript;
        }
    }
}
