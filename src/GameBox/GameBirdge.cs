/*
 * Answers a storage call made by the page in the embedded browser. It decodes the request fields,
 * builds a JSON object of game asset paths and API endpoints from the current config, and
 * Base64-encodes that object. It then calls back into the page by running a script that resolves
 * the named callback and invokes it with the result. The script is run on the form's UI thread.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using GameBox.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GalnoTia.Utils;

namespace GameBox
{
    class GameBirdge
    {
        private GameBox.From.GamePlayForm gamePlayForm;
        private ChromiumWebBrowser browser;

        public GameBirdge(From.GamePlayForm gamePlayForm, ChromiumWebBrowser browser)
        {
            this.gamePlayForm = gamePlayForm;
            this.browser = browser;
        }
        public void WINIE_Localstorage(String json)
        {
            JObject data = JObject.Parse(json);
            String action = (string)data["action"];
            action = Encoding.Default.GetString(Convert.FromBase64String(action));
            String key = (string)data["key"];
            key = Encoding.Default.GetString(Convert.FromBase64String(key));
            String type = (string)data["type"];
            type = Encoding.Default.GetString(Convert.FromBase64String(type));
            String callback = (string)data["callback"];

            String gameConfig = JsonConvert.SerializeObject(new
            {
                gameName = GameGlobal.share.gameConfig.gameName,
                iconUrl = "//" + GameGlobal.share.gameConfig.playHost.Replace("https://", "") + 
                "/gamebox/"+ GameGlobal.share.gameConfig.webVersion+ "/static/games/" +
                GameGlobal.share.gameConfig.gameId + "/icon.jpg",
                listImgUrl = "//" + GameGlobal.share.gameConfig.playHost.Replace("https://", "") +
                "/gamebox/" + GameGlobal.share.gameConfig.webVersion + "/static/games/" +
                GameGlobal.share.gameConfig.gameId + "/list.jpg",
                loadingImgUrl = "//" + GameGlobal.share.gameConfig.playHost.Replace("https://", "") +
                "/gamebox/" + GameGlobal.share.gameConfig.webVersion + "/static/games/" +
                GameGlobal.share.gameConfig.gameId + "/smallload.jpg",
                serverlistApi = "//api.gamebox.example/api/game/serverlist?gamecode=" +
                GameGlobal.share.gameConfig.gameId + "&uid={uid}",
                intervalBetweenBubbles = 1,//轮播间隔时间
                cssFilePath = "//" + GameGlobal.share.gameConfig.playHost.Replace("https://", "") + 
                "/gamebox/" + GameGlobal.share.gameConfig.webVersion+ "/static/css/oas."+ GameGlobal.share.gameConfig.gameId+".css",
                browserSource = "2",
                topSocket = "//api.gamebox.example/api/game/gbox-news?gamecode=" +  GameGlobal.share.gameConfig.gameId
            });
            // The config JSON is Base64-encoded before wrapping. The wrapper then contains only
            // double quotes and Base64 characters, so it can sit inside the single-quoted string
            // literal in the script.
            gameConfig = Convert.ToBase64String(Encoding.Default.GetBytes(gameConfig));
            String wrap = JsonConvert.SerializeObject(new {data = gameConfig });
            Console.WriteLine(callback + ":" + wrap);
            // The script walks the dotted callback name from window. For "a.b.c" it ends with f as
            // window.a.b.c and o as window.a.b, then calls f with o as this and the wrapper string
            // as its argument. The braces are doubled because String.Format is applied to this
            // text.
            String script = "(function(n,d){{var o=window,f=window,p=n.split('.');for(var i=0;i<p.length;i++){{o=f;f=f[p[i]];}}f.call(o,d);}})({0},'{1}')";
            // The callback name is serialized as a JSON string, so it reaches the script as a
            // quoted literal.
            script = String.Format(script, JsonConvert.SerializeObject(callback), wrap);
            // Invoke blocks the calling thread until the form's UI thread has issued the script.
            // ExecuteJavaScriptAsync does not wait for the script's result.
            gamePlayForm.Invoke(new MethodInvoker(() =>
            {
                browser.GetMainFrame().ExecuteJavaScriptAsync(script);
            }));
        }
        
    }
}
