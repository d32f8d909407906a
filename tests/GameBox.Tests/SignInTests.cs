using System.Runtime.Serialization;
using GalnoTia.utlis.entities;
using GameBox.Utils;
using Xunit;

namespace GameBox.Tests
{
    public class SignInTests
    {
        private static GameConfig config()
        {
            return new GameConfig
            {
                playHost = "https://play.gamesite.example", webVersion = "v1", language = "en", gameId = "loen",
                gameCode = "lo", clientVersion = "1.0.0", channel = "oas", gameName = "Legend Online"
            };
        }

        [Fact]
        public void LoginAndUpdateAddressesCarryTheGame()
        {
            Assert.Equal("https://play.gamesite.example/gamebox/v1/template/login.php?lg=en&gameid=loen&maintype=play&page=login&account=oas&version=1.0.0&channel=oas&playertype=logingame",
                config().loginUrl());
            Assert.Equal("https://play.gamesite.example/gamebox/upgrade.php?version=1.0.0&gameid=loen&gamecode=lo&language=en",
                config().updateClientUrl());
        }

        [Fact]
        public void PlayAddressEncodesTokenNameAndGameName()
        {
            // LoginUser's constructor writes the users cache through GameGlobal (WPF), so it is left out here.
            LoginUser loginUser = (LoginUser)FormatterServices.GetUninitializedObject(typeof(LoginUser));
            loginUser.token = "a b&c=d";
            loginUser.username = "José";
            Assert.Equal("https://play.gamesite.example/gamebox/v1/template/game.php?channel=oas&token=a+b%26c%3dd&lg=en&gameid=loen&name=Jos%c3%a9&version=1.0.0&gamename=Legend+Online",
                config().playUrl(loginUser));
        }

        [Fact]
        public void UsersCacheIsReadBackWithItsKeyAndEmptyGivesNull()
        {
            string users = "[{\"type\":\"b2Fz\",\"username\":\"am9zw6k=\"}]";
            string cache = AESHelper.AesEncrypt(users, "0123456789abcdef");
            Assert.NotEqual(users, cache);
            Assert.Equal(users, AESHelper.AesDecrypt(cache, "0123456789abcdef"));
            Assert.Null(AESHelper.AesEncrypt("", "0123456789abcdef"));
            Assert.Null(AESHelper.AesDecrypt(null, "0123456789abcdef"));
        }
    }
}
