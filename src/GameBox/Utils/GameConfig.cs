/*
 * Holds the per-game settings and builds every URL and local path the client uses from them.
 * readConfig loads the game-specific config file and then the shared Common.cfg from application
 * resources. It derives gameId and language from the two files. The other methods only join these
 * fields into hosts, query strings and paths under the user's roaming AppData folder.
 */
using System;
using System.Windows;
using System.Xml;
using GalnoTia.utlis;
using GalnoTia.utlis.entities;
using System.IO;
using GalnoTia.Utils;

namespace GameBox.Utils
{
    class GameConfig
    {
        public string gameDomain;
        public string playHost;
        public string supportHost;
        public string gameName;
        public string language;
        public string preGameId;
        public string gameId;
        public string gameCode;
        public string clientVersion;
        public string webVersion;
        public string channel;
        public string copyright;
        public string aboutImageName;
        public string userSecretKey;
        public string facebookAuthUrlIdentify;
        public string facebookAuthWebUrlIdentify;
        public string googleAuthUrlIdentify;

        /// <summary>
        /// Legend uses the language-suffixed gameId as the subdomain, Naruto uses preGameId, and
        /// any other preGameId returns null.
        /// </summary>
        public string officialHost()
        {
            if (preGameId == GameGlobal.PRE_LEGEND_GAME_ID)
            {
                return "https://" + gameId + "." + gameDomain;
            }
            else if (preGameId == GameGlobal.PRE_NARUTO_GAME_ID)
            {
                return "https://" + preGameId + "." + gameDomain;
            }
            return null;
        }

        public string appDataPath()
        {
            // Every cache path below is built on this folder, named after the game under roaming
            // AppData.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + gameName;
        }


        public string browserCachePath()
        {
            return appDataPath() + "\\\\Browers\\\\Cache";
        }

        public string appCachePath()
        {
            return appDataPath() + "\\\\App\\\\Cache";
        }

        public string loginUserCachePath()
        {
            return appCachePath() + "\\users.cache";
        }
        public string closeGameCachePath()
        {
            return appCachePath() + "\\close_window.cache";
        }

        public string updateShowedPath()
        {
            return appCachePath() + "\\update_showed.cache";
        }

        public string updateSetupPath()
        {
            // The downloaded installer is stored in the user's Templates folder as "<gameName>
            // Setup.exe".
            return Environment.GetFolderPath(Environment.SpecialFolder.Templates) + "\\" + gameName + " Setup.exe";
        }

        public string loginUrl()
        {
            return playHost + "/gamebox/" + webVersion + "/template/login.php?lg=" + language + "&gameid=" + gameId + "&maintype=play&page=login&account=oas&version=" + clientVersion + "&channel=" + channel + "&playertype=logingame";
        }

        /// <summary>
        /// Token, username and game name are URL-encoded, while the other values are inserted as
        /// stored.
        /// </summary>
        public string playUrl(LoginUser loginUser)
        {
            string playUrl = playHost + "/gamebox/" + webVersion + "/template/game.php?";
            playUrl += "channel=oas";
            playUrl += "&token=" + System.Web.HttpUtility.UrlEncode(loginUser.token);
            playUrl += "&lg=" + language;
            playUrl += "&gameid=" + gameId;
            playUrl += "&name=" + System.Web.HttpUtility.UrlEncode(loginUser.username);
            playUrl += "&version=" + clientVersion;
            playUrl += "&gamename=" + System.Web.HttpUtility.UrlEncode(gameName);
            return playUrl;
        }

        public string officailWebSiteUrl()
        {
            // If officialHost returns null, C# concatenation treats it as empty, so the result is
            // just "/" followed by the language.
            return officialHost() + "/" + language;
        }

        public string feedbackUrl()
        {
            // Branches on GameGlobal.CURRENT_PRE_GAME_ID rather than on this instance's preGameId.
            if (GameGlobal.CURRENT_PRE_GAME_ID == GameGlobal.PRE_LEGEND_GAME_ID)
            {
                return supportHost + "/" + gameId + "/" + language + "?game_code=" + gameId;
            }
            else if (GameGlobal.CURRENT_PRE_GAME_ID == GameGlobal.PRE_NARUTO_GAME_ID)
            {
                return "https://forum-naruto" + language + "." + gameDomain;
            }
            return null;
        }


        public string clientUpdateUrl()
        {
            return playHost + "/gamebox/update/latest.php?lg=" + language + "&version=" + clientVersion + "&gameid=" + gameId;
        }

        public string aboutUrl()
        {
            return playHost + "/gamebox/update/about.php?lg=" + language + "&version=" + clientVersion + "&gameid=" + gameId;
        }

        public string updateClientUrl()
        {
            // This is the URL that ClientUpdate.sendUpdateRequest queries.
            return playHost + "/gamebox/upgrade.php?version=" + clientVersion + "&gameid=" + gameId + "&gamecode=" + gameCode + "&language=" + language;
        }


        /// <summary>
        /// Any gameId other than the two known ones skips loading and returns a config with every
        /// field null.
        /// </summary>
        public static GameConfig readConfig(string gameId)
        {
            GameConfig config = new GameConfig();
            Uri uri = null;
            if (gameId == GameGlobal.PRE_NARUTO_GAME_ID)
            {
                uri = new Uri(GameResource.resourceRoot() + "Resource/Config/Naruto.cfg", UriKind.Relative);
            }
            else if (gameId == GameGlobal.PRE_LEGEND_GAME_ID)
            {
                uri = new Uri(GameResource.resourceRoot() + "Resource/Config/Legend.cfg", UriKind.Relative);
            }
            if (uri != null)
            {
                XmlDocument document = new XmlDocument();
                System.Windows.Resources.StreamResourceInfo xmlInfo = Application.GetResourceStream(uri);
                Stream streamConfig = xmlInfo.Stream;
                document.Load(streamConfig);
                config.gameName = document.SelectSingleNode("Config/GameName").InnerText;
                config.preGameId = document.SelectSingleNode("Config/PreGameId").InnerText;
                config.aboutImageName = document.SelectSingleNode("Config/AboutImageName").InnerText;
                config.supportHost = document.SelectSingleNode("Config/SupportHost").InnerText;
                streamConfig.Close();

                uri = new Uri(GameResource.resourceRoot() + "Resource/Config/Common.cfg", UriKind.Relative);
                xmlInfo = Application.GetResourceStream(uri);
                streamConfig = xmlInfo.Stream;
                XmlDocument common = new XmlDocument();
                common.Load(streamConfig);
                config.gameDomain = common.SelectSingleNode("Config/GameDomain").InnerText;
                config.playHost = common.SelectSingleNode("Config/PlayHost").InnerText;
                string language = common.SelectSingleNode("Config/Language").InnerText;
                // gameId is built from the raw language value before it is remapped below. Legend
                // with "pt" gives preGameId + "br", and "rpt" gives preGameId + "rpt".
                if (language == "pt" && gameId == GameGlobal.PRE_LEGEND_GAME_ID)
                {
                    config.gameId = config.preGameId + "br";
                }
                else
                {
                    config.gameId = config.preGameId + language;
                }
                // "rpt" and "rtr" are stored as "pt" and "tr" for URLs, so for "rpt" gameId keeps
                // the suffix "rpt" while language becomes "pt".
                if(language == "rpt")
                {
                    language = "pt";
                }else if(language == "rtr")
                {
                    language = "tr";
                }
                config.language = language;
                config.gameCode = common.SelectSingleNode("Config/GameCode").InnerText;
                config.clientVersion = common.SelectSingleNode("Config/ClientVersion").InnerText;
                config.webVersion = common.SelectSingleNode("Config/WebVersion").InnerText;
                config.channel = common.SelectSingleNode("Config/Channel").InnerText;
                config.copyright = common.SelectSingleNode("Config/Copyright").InnerText;
                config.userSecretKey = common.SelectSingleNode("Config/UserSecretKey").InnerText;
                config.facebookAuthUrlIdentify = common.SelectSingleNode("Config/FacebookAuthUrlIdentify").InnerText;
                config.facebookAuthWebUrlIdentify = common.SelectSingleNode("Config/FacebookAuthWebUrlIdentify").InnerText;
                config.googleAuthUrlIdentify = common.SelectSingleNode("Config/GoogleAuthUrlIdentify").InnerText;
                streamConfig.Close();
            }
            return config;
        }
    }
}
