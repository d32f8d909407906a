using System;
using System.IO;
using GameBox.Utils;
using GalnoTia.Utils;
using GalnoTia.utlis.entities;
using Newtonsoft.Json.Linq;

namespace GameBox.Bridge
{
    /// <summary>
    /// 登录页通过 external 调用的对象
    /// </summary>
    class LoginBridge
    {
        private LoginWindow loginWindow;

        public LoginBridge(LoginWindow loginWindow)
        {
            this.loginWindow = loginWindow;
        }

        /// <summary>
        /// 登录成功：记住账号，打开游戏窗口并关闭登录窗口
        /// </summary>
        public void WINIE_LoginSuccess(String json)
        {
            LoginUser loginUser = new LoginUser(JObject.Parse(json));
            GameGlobal.share.loginUsers.Add(loginUser);
            loginWindow.Dispatcher.Invoke(new Action(() =>
            {
                new GameBox.From.GamePlayForm(loginUser).Show();
                loginWindow.Close();
            }));
        }

        /// <summary>
        /// 返回记住的账号列表（JSON）
        /// </summary>
        public String WINIE_LoginUsers()
        {
            String fileName = GameGlobal.share.gameConfig.loginUserCachePath();
            String usersStr = File.Exists(fileName) ? File.ReadAllText(fileName) : null;
            return AESHelper.AesDecrypt(usersStr, GameGlobal.share.gameConfig.userSecretKey) ?? "[]";
        }
    }
}
