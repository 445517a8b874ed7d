using System;
using Newtonsoft.Json;

namespace PriveZa
{
    /// <summary>
    /// Lazily created shared instance that holds no state. Each method is a thin Json.NET call.
    /// </summary>
    class JSONOper
    {
        private static JSONOper _jsonMan;

        public static JSONOper Instance()
        {
            if (_jsonMan == null)
            {
                _jsonMan = new JSONOper();
            }
            return _jsonMan;
        }

        /// <summary>
        /// json字符串转UserInfo对象
        /// </summary>
        /// <param name="jsonText"></param>
        /// <returns></returns>

        public UserInfo Json2UserInfo(string jsonText)
        {
            UserInfo ui;
            // Null, malformed or type-mismatched input all return null, and the exception details
            // are dropped. Unknown JSON keys are ignored, and absent keys keep the field defaults.
            try
            {
                ui = JsonConvert.DeserializeObject<UserInfo>(jsonText);
                return ui;
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// UserInfo转json字符串
        /// </summary>
        /// <param name="userInfo"></param>
        /// <returns></returns>

        public string UserInfo2JsonString(UserInfo userInfo)
        {
            string jsonStr = null;

            // A null object gives null, not the JSON text "null".
            if (userInfo != null)
            {
                jsonStr = JsonConvert.SerializeObject(userInfo);
            }

            return jsonStr;
        }

        public NtfResult Json2NtfResult(string jsonText)
        {
            return null;
        }

        /// <summary>
        /// NtfResult转json字符串
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>

        public string NtfResult2JsonString(NtfResult res)
        {
            string jsonStr = null;

            if (res != null)
            {
                jsonStr = JsonConvert.SerializeObject(res);
            }

            return jsonStr;
        }

        /// <summary>
        /// ClientParam转json字符串
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>

        public string ClientParam2Json(ClientParam res)
        {
            string jsonStr = null;

            if (res != null)
            {
                // Output uses the field names as they are, e.g.
                // {"macAddress":...,"ipAddress":...}.
                jsonStr = JsonConvert.SerializeObject(res);
            }

            return jsonStr;
        }

    }
}
