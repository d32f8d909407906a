/*
 * Holds process-wide client state: one lazily created instance whose config is loaded for the
 * current game id, a cached table of localized strings, the logged-in users, the open update,
 * upgrade and play windows, and the list of windows that F9 shows and hides. Creating the instance
 * installs a keyboard hook, so the first read of share is what arms the F9 handler. Windows join
 * the toggle list through addVisibleWindow and leave it when they close. The static helpers all
 * read config through share, so any one of them can trigger that creation.
 */
using GameBox;
using GameBox.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GalnoTia.utlis.entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GalnoTia.Utils
{
    class GameGlobal
    {
        public GameConfig gameConfig;
        private Dictionary<String, String> languages;
        public static String PRE_NARUTO_GAME_ID = "naruto";
        public static String PRE_LEGEND_GAME_ID = "lo";
        /// <summary>
        /// Read once by the lazy initializer to choose which config to load; changing it after
        /// share has been read does not reload gameConfig, though cuurentNaruto and currentLegend
        /// will follow the new value.
        /// </summary>
        public static String CURRENT_PRE_GAME_ID = PRE_LEGEND_GAME_ID;
        public LocalStorage LocalStorage;


        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs the factory once even when threads race. The
        /// object initializer assigns gameConfig only after the constructor returns, so the
        /// constructor must not read gameConfig.
        /// </summary>
        static readonly Lazy<GameGlobal> lazy =
        new Lazy<GameGlobal>(() => new GameGlobal() { gameConfig = GameConfig.readConfig(CURRENT_PRE_GAME_ID) });

        public static GameGlobal share
        {
            get
            {
                return lazy.Value;
            }
        }

        /// <summary>
        /// On the first call it builds the whole table from the resource file named after the
        /// configured language, and later calls only look up the cache. A key the file lacks makes
        /// the indexer throw KeyNotFoundException. A duplicate x:Key makes Add throw before
        /// languages is set, so the next call rebuilds from scratch.
        /// </summary>
        public static String localized(String key)
        {
            if (share.languages == null)
            {
                String lang = share.gameConfig.language;
                Uri uri = new Uri(GameResource.resourceRoot() + "Resource/Language/" + lang + ".xaml", UriKind.Relative);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(uri);
                System.IO.Stream stream = info.Stream;
                System.IO.StreamReader sr = new System.IO.StreamReader(stream);
                string xmlStr = sr.ReadToEnd();
                sr.Close();
                doc.LoadXml(xmlStr);
                // Takes the first child of the document as the root, so anything placed before the
                // root element would be read in its place.
                System.Xml.XmlNode rootnodex = doc.ChildNodes[0];
                System.Xml.XmlNodeList textObjectNodes = rootnodex.ChildNodes;
                Dictionary<string, string> langs = new Dictionary<string, string>();
                foreach (System.Xml.XmlNode textObjectNode in textObjectNodes)
                {
                    foreach (System.Xml.XmlAttribute textObjectNodeAttr in textObjectNode.Attributes)
                    {
                        // Matches the attribute by its qualified name, so the key is found only
                        // when the prefix is written exactly as x. The break keeps the first such
                        // attribute on each node.
                        if (textObjectNodeAttr.Name == "x:Key")
                        {
                            String key2 = textObjectNodeAttr.Value;
                            String content = textObjectNode.InnerText;
                            langs.Add(key2, content);
                            break;
                        }
                    }
                }
                share.languages = langs;
            }
            return share.languages[key];
        }

        /// <summary>
        /// Holds both WPF Window and WinForms Form instances, which is why the element type is
        /// Object and bossKeyEvent tests the type of each one.
        /// </summary>
        List<Object> visibleWindows = new List<Object>();

        GameBox.Utils.KeyboardHook keyboardHook = new GameBox.Utils.KeyboardHook();

        public Boolean chickClientUpdating = false;

        public UpdateDialogWindow updateDialogWindow = null;
        public GameBox.UI.Main.From.UprageForm uprageForm = null;

        public List<GalnoTia.utlis.entities.LoginUser> loginUsers = new List<GalnoTia.utlis.entities.LoginUser>();

        public GameBox.From.GamePlayForm gamePlayForm = null;

        public Boolean audioMuted = false;

        private GameGlobal()
        {
            // The hook starts when the singleton is constructed and forwards every key-down to
            // hook_KeyDown. Only F9 has any effect there.
            keyboardHook.KeyDownEvent += (sender, e) =>
            {
                hook_KeyDown(sender,e);
            };
            keyboardHook.Start();
        }

        private void hook_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F9)
            {
                bossKeyEvent();
            }
        }

        /// <summary>
        /// Each registered window is toggled on its own state. A visible window hides its owned
        /// windows first and then itself. A hidden one is shown and activated, and each hidden
        /// owned window is reopened as a dialog. Objects that are neither Window nor Form are
        /// skipped.
        /// </summary>
        public void bossKeyEvent()
        {
            foreach (var uiobj in visibleWindows)
            {
                if (uiobj is System.Windows.Window)
                {
                    System.Windows.Window window = uiobj as System.Windows.Window;
                    if (window.Visibility == System.Windows.Visibility.Visible)
                    {
                        foreach (System.Windows.Window swindow in window.OwnedWindows)
                        {
                            swindow.Visibility = System.Windows.Visibility.Hidden;
                        }
                        window.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        window.Show();
                        window.Activate();
                        foreach (System.Windows.Window swindow in window.OwnedWindows)
                        {
                            if (swindow.Visibility == System.Windows.Visibility.Hidden)
                            {
                                // ShowDialog is queued with BeginInvoke rather than called here,
                                // because its modal loop would otherwise block this foreach until
                                // the dialog closed.
                                swindow.Dispatcher.BeginInvoke(new Action(() => swindow.ShowDialog()));
                            }
                        }
                    }
                }
                else if (uiobj is Form)
                {
                    Form form = uiobj as Form;
                    if (form.Visible)
                    {
                        foreach (Form sform in form.OwnedForms)
                        {
                            sform.Visible = false;
                        }
                        form.Visible = false;
                    }
                    else
                    {
                        form.Show();
                        form.Activate();
                        foreach (Form sform in form.OwnedForms)
                        {
                            if (sform.Visible == false)
                            {
                                // Each hidden owned form is posted back to the owner's message
                                // queue, and any exception thrown by ShowDialog there is ignored.
                                form.BeginInvoke(new Action(() =>
                                {
                                    try
                                    {
                                        sform.ShowDialog();
                                    }catch (Exception)
                                    {
                                    }
                                }));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Duplicates are not filtered, so a window added twice is toggled twice per F9 press and
        /// ends in its original state. It also gets two close handlers, and each removes one entry.
        /// </summary>
        public void addVisibleWindow(Object window)
        {
            visibleWindows.Add(window);
            if (window is System.Windows.Window)
            {
                (window as System.Windows.Window).Closed += bossKeyWindowClose;
            }
            else if (window is Form)
            {
                (window as Form).FormClosed += bossKeyWindowClose;
            }
        }

        /// <summary>
        /// List.Remove removes only the first matching entry.
        /// </summary>
        private void bossKeyWindowClose(object sender, EventArgs e)
        {
            visibleWindows.Remove(sender);
        }

        public static Boolean isArabic()
        {
            return GameGlobal.share.gameConfig.language == "ar";
        }

        public static Boolean playUrlIdentify(String url)
        {
            // Two path patterns are accepted: host, language and serverlist, or host and
            // serverlist with no language segment. Either one may appear anywhere in url, because
            // the check uses Contains. A null url throws.
            String testplayHost = GameGlobal.share.gameConfig.officialHost() + "/" + GameGlobal.share.gameConfig.language + "/serverlist/";
            String productionPlayHost = GameGlobal.share.gameConfig.officialHost() + "/serverlist/";
            if (url.Contains(testplayHost) || url.Contains(productionPlayHost))
            {
                return true;
            }
            return false;
        }
        public static Boolean cuurentNaruto()
        {
            return CURRENT_PRE_GAME_ID == GameGlobal.PRE_NARUTO_GAME_ID;
        }
        public static Boolean currentLegend()
        {
            return CURRENT_PRE_GAME_ID == GameGlobal.PRE_LEGEND_GAME_ID;
        }

    }
}
