/*
 * Unpacks a storage request sent from the page. action, type and key are always Base64-decoded
 * with the system default code page. value is decoded only when it is present, and callback is
 * kept exactly as sent.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalnoTia.utlis.entities
{
    class LocalStorage
    {
        public String action;
        public String type;
        public String key;
        public String value;
        public String callback;

        public LocalStorage(JObject data)
        {
            // If action, type or key is missing, the cast yields null and FromBase64String throws.
            this.action = Encoding.Default.GetString(Convert.FromBase64String((string)data["action"]));
            this.type = Encoding.Default.GetString(Convert.FromBase64String((string)data["type"]));

            this.key = Encoding.Default.GetString(Convert.FromBase64String((string)data["key"]));
            this.value = (string)data["value"];
            if (this.value != null)
            {
                this.value = Encoding.Default.GetString(Convert.FromBase64String(this.value));
            }
            this.callback = (string)data["callback"];
        }
    }
}
