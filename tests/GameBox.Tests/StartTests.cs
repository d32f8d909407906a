using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml;
using GameBox.Utils;
using Xunit;

namespace GameBox.Tests
{
    // The start reads these through Application.GetResourceStream (WPF), so they are read here from GameBox.exe itself.
    public class StartTests
    {
        private static XmlDocument resource(string path)
        {
            using (Stream stream = typeof(GameConfig).Assembly.GetManifestResourceStream("GameBox.g.resources"))
            using (ResourceReader reader = new ResourceReader(stream))
            {
                reader.GetResourceData(path.ToLowerInvariant(), out string type, out byte[] data);
                XmlDocument document = new XmlDocument();
                // WPF stores each file as a stream: a 4-byte length, then the file.
                document.Load(new MemoryStream(data, 4, data.Length - 4));
                return document;
            }
        }

        [Theory]
        [InlineData("Resource/Config/Legend.cfg", "lo")]
        [InlineData("Resource/Config/Naruto.cfg", "naruto")]
        public void GameConfigHoldsEveryNodeThatReadConfigSelects(string path, string preGameId)
        {
            XmlDocument game = resource(path);
            foreach (string node in new[] { "GameName", "AboutImageName", "SupportHost" })
            {
                Assert.NotEmpty(game.SelectSingleNode("Config/" + node).InnerText);
            }
            Assert.Equal(preGameId, game.SelectSingleNode("Config/PreGameId").InnerText);
        }

        [Fact]
        public void CommonConfigHoldsEveryNodeAndAKeyThatAesAccepts()
        {
            XmlDocument common = resource("Resource/Config/Common.cfg");
            foreach (string node in new[] { "GameDomain", "PlayHost", "Language", "GameCode", "ClientVersion", "WebVersion", "Channel",
                "Copyright", "UserSecretKey", "FacebookAuthUrlIdentify", "FacebookAuthWebUrlIdentify", "GoogleAuthUrlIdentify" })
            {
                Assert.NotEmpty(common.SelectSingleNode("Config/" + node).InnerText);
            }
            // AESHelper takes the key's ASCII bytes as the AES key.
            Assert.Contains(common.SelectSingleNode("Config/UserSecretKey").InnerText.Length, new[] { 16, 24, 32 });
        }

        [Fact]
        public void LanguageOfCommonConfigHoldsEveryKeyThatTheCodeLooksUp()
        {
            string language = resource("Resource/Config/Common.cfg").SelectSingleNode("Config/Language").InnerText;
            XmlNode dictionary = resource("Resource/Language/" + language + ".xaml").ChildNodes[0];
            // Read as GameGlobal.localized reads it: each child of the first node, keyed by its x:Key attribute.
            HashSet<string> keys = new HashSet<string>(dictionary.ChildNodes.Cast<XmlNode>()
                .Select(node => node.Attributes.Cast<XmlAttribute>().Single(attribute => attribute.Name == "x:Key").Value));
            Assert.Subset(keys, new HashSet<string> { "game_discover_new_version", "game_download_now", "game_downloading",
                "install_install_now", "game_update", "game_not_update_tips", "game_network_err", "game_tips" });
        }
    }
}
