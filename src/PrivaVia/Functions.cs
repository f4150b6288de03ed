/*
 * Serializes any object into a UTF-8 JSON body for HTTP requests.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace PrivaVia {
    class Functions {

        /// <summary>
        /// Uses Json.NET default settings, so a null argument becomes the JSON text null.
        /// </summary>
        internal static StringContent Stringify(object values) =>
            new StringContent(JsonConvert.SerializeObject(values), Encoding.UTF8, "application/json");
    }
}
