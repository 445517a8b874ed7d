/*
 * Converts between JSON text and the UserInfo and NtfResult types with Newtonsoft.Json, handing
 * out one lazily created shared instance. Parsing failures come back as null instead of throwing,
 * so callers must check each result before use.
 */
namespace PriveZa
{
    using System;
    using Newtonsoft.Json;

    partial class JSONOper
    {
        private static JSONOper _jsonMan;

        public JSONOper()
        {
        }

        /// <summary>
        /// Builds the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static JSONOper Instance()
        {
            if (_jsonMan == null)
            {
                _jsonMan = new JSONOper();
            }
            return _jsonMan;
        }


        /// <summary> 
        /// Json转化为用户信息
        /// </summary> 
        /// <param name="jsonText"></param>
        /// <returns></returns>
        public UserInfo Json2UserInfo(string jsonText)
        {
            UserInfo userInfo;

            try
            {
                // Any exception raised while deserializing, such as malformed JSON, is caught here
                // and turned into a null return.
                userInfo = (UserInfo)JsonConvert.DeserializeObject(jsonText, typeof(UserInfo));
            }
            catch(Exception e)
            {
                return null;
            }

            return userInfo;
        }

        /// <summary> 
        /// 用户信息转化为字符串
        /// </summary> 
        /// <param name="userInfo"></param>
        /// <returns></returns>
        public string UserInfo2JsonString(UserInfo userInfo)
        {
            string infoText = null;
            // A null userInfo yields null rather than the JSON text "null" that the serializer
            // would produce.
            if (null != userInfo)
                infoText = JsonConvert.SerializeObject(userInfo);

            return infoText;
        }

        /// <summary> 
        /// Json转化为NtfResult
        /// </summary> 
        /// <param name="jsonText"></param>
        /// <returns></returns>
        public NtfResult Json2NtfResult(string jsonText)
        {
            NtfResult res;

            try
            {
                // Same pattern as Json2UserInfo: a parse failure returns null.
                res = (NtfResult)JsonConvert.DeserializeObject(jsonText, typeof(NtfResult));
            }
            catch(Exception e)
            {
                return null;
            }

            return res;
        }
    }
}
