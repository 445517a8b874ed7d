/*
 * Turns NtfResult and ClientParam objects into JSON text with Json.NET, returning null instead of
 * serializing when the argument is null.
 */
using System;
using Newtonsoft.Json;

namespace PriveZa
{
    partial class JSONOper
    {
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
                // Json.NET writes the public fields under their own names, for example
                // {"success":true,"errorInfo":null} for a success with no error text.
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
                jsonStr = JsonConvert.SerializeObject(res);
            }

            return jsonStr;
        }

    }
}
