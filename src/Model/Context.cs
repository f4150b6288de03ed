using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PrivaVia.Model.HC;

namespace PrivaVia.Model
{
    /// <summary>
    /// Looks codes up on the BELNENEX server, whose address is the setting BELNENEX_SERVER.
    /// </summary>
    public class Context
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Returns the server's reply as it came; a failure status throws with the server's
        /// message.
        /// </summary>
        public async Task<string> GetDetails(string code)
        {
            var response = await client.PostAsync(Environment.GetEnvironmentVariable("BELNENEX_SERVER"), Functions.Stringify(code));
            var reply = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(reply);
            }
            return reply;
        }

        public ResultSlip GetDetailAsSlip(string details) => JsonConvert.DeserializeObject<ResultSlip>(details);
    }
}
