using System;
using System.Drawing;
using System.Text;
using GalnoTia.utlis.entities;
using GameBox.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GameBox.Tests
{
    public class HelperTests
    {
        private static string base64(string text)
        {
            return Convert.ToBase64String(Encoding.Default.GetBytes(text));
        }

        [Fact]
        public void LocalStorageDecodesItsFieldsAndAMissingValueStaysNull()
        {
            JObject data = new JObject { ["action"] = base64("get"), ["type"] = base64("config"), ["key"] = base64("gameConfig"), ["callback"] = "page.done" };
            LocalStorage withoutValue = new LocalStorage(data);
            Assert.Equal(new[] { "get", "config", "gameConfig", "page.done" }, new[] { withoutValue.action, withoutValue.type, withoutValue.key, withoutValue.callback });
            Assert.Null(withoutValue.value);

            data["value"] = base64("{\"volume\":1}");
            Assert.Equal("{\"volume\":1}", new LocalStorage(data).value);
        }

        [Fact]
        public void StringLengthGrowsWithTheTextAndAddsAddLength()
        {
            using (Font font = new Font(FontFamily.GenericSansSerif, 12))
            {
                int shortLength = FontUtils.GetStringLength(font, "abc");
                Assert.True(FontUtils.GetStringLength(font, "abcabcabc") > shortLength);
                Assert.Equal(shortLength + 10, FontUtils.GetStringLength(font, "abc", 10));
            }
        }

        [Fact]
        public void FacebookScriptCarriesTheEscapedTokenOrNone()
        {
            Assert.Contains("&access_token=a%20b%26c%22\"", FacebookFix.generateSuccessJavascript("a b&c\""));
            Assert.Contains("&access_token=\"", FacebookFix.generateSuccessJavascript(null));
        }
    }
}
