/*
 * Builds a login record from page JSON whose fields arrive Base64-encoded, decoding each field
 * into plain text. For type "oas" it also updates an AES-encrypted file of saved accounts. The
 * file is created empty if it is absent, and it is decrypted and parsed only when it is non-empty.
 * Any entry with the same decoded username is dropped, and the new entry is placed first. Entries
 * keep their fields in the encoded form, and the password is stored only when remember decodes to
 * "true".
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameBox.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GalnoTia.Utils;

namespace GalnoTia.utlis.entities
{
    public class LoginUser
    {
        public String token;
        public String username;
        public String pwd;
        public String remember;
        public String automatic;
        public String uid;
        public String type;
        public LoginUser(JObject data)
        {
            this.token = (string)data["token"];
            // Every field except uid is required here, because a missing one makes
            // FromBase64String throw ArgumentNullException.
            this.token = Encoding.Default.GetString(Convert.FromBase64String(this.token));


            this.username = (string)data["username"];
            this.username = Encoding.Default.GetString(Convert.FromBase64String(this.username));

            this.pwd = (string)data["pwd"];
            this.pwd = Encoding.Default.GetString(Convert.FromBase64String(this.pwd));

            this.remember = (string)data["remember"];
            this.remember = Encoding.Default.GetString(Convert.FromBase64String(this.remember));

            this.automatic= (string)data["automatic"];
            this.automatic = Encoding.Default.GetString(Convert.FromBase64String(this.automatic));

            this.uid = (string)data["uid"];
            // uid is optional and stays null when absent.
            if (this.uid != null)
            {
                this.uid = Encoding.Default.GetString(Convert.FromBase64String(this.uid));
            }

            this.type = (string)data["type"];
            this.type = Encoding.Default.GetString(Convert.FromBase64String(this.type));
            if (this.type == "oas")
            {
                //存儲本地
                JObject loginUser = new JObject();
                // Stores the still-encoded strings from data rather than the decoded fields, which
                // is why the loop below decodes each saved username before comparing.
                loginUser["type"] = (string)data["type"];
                loginUser["username"] = (string)data["username"];
                if (this.remember == "true")
                {
                    loginUser["pwd"] = (string)data["pwd"];
                }
                loginUser["remember"] = (string)data["remember"];
                loginUser["automatic"] = (string)data["automatic"];

                String fileName = GameGlobal.share.gameConfig.loginUserCachePath();
                if (!System.IO.File.Exists(fileName))
                {
                    String filePath = System.IO.Path.GetDirectoryName(fileName);
                    if (!System.IO.Directory.Exists(filePath))
                    {
                        System.IO.Directory.CreateDirectory(filePath);
                    }
                    // Creates a zero-length file, so ReadAllText returns an empty string and
                    // decryption is skipped on this first run.
                    System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                    fileStream.Close();
                }
                var list = new List<JObject>();
                var objstr = System.IO.File.ReadAllText(fileName);
                if (objstr.Length > 0)
                {
                    var usersStr = AESHelper.AesDecrypt(objstr, GameGlobal.share.gameConfig.userSecretKey);
                    list = JsonConvert.DeserializeObject<List<JObject>>(usersStr);
                }
                // Deserializing the JSON literal null yields a null list, and in that case the new
                // user becomes the only entry.
                if (list == null)
                {
                    list = new List<JObject>();
                    list.Add(loginUser);
                }
                else
                {
                    // Removes entries with the same username and puts the new one at the front.
                    // For example, saved users A, B and C plus a new B become B, A and C, with the
                    // new B replacing the old one.
                    var newusers = new List<JObject>();
                    foreach (var user in list)
                    {
                        string name = (string)user["username"];
                        name = Encoding.Default.GetString(Convert.FromBase64String(name));
                        if (name != this.username)
                        {
                            newusers.Add(user);
                        }
                    }
                    newusers.Insert(0, loginUser);
                    list = newusers;
                }
                objstr = JsonConvert.SerializeObject(list);
                objstr = AESHelper.AesEncrypt(objstr, GameGlobal.share.gameConfig.userSecretKey);
                // Overwrites the whole file with the re-encrypted list.
                System.IO.File.WriteAllText(fileName, objstr);
            }
        }
    }
}
