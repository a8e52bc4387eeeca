/*
 * Posts a reply to a received message as JSON to the remote InsertOrUpdateRetornoMensagem endpoint
 * and turns the JSON answer into a MensagemResponse. The server address comes from the start-up
 * response cached in the application properties. A fresh token is requested on every call with the
 * methods credentials instead of being read from the session. A null result means the call failed.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using SelbeMex.Arguments;
using SelbeMex.Models;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace SelbeMex.Services
{
    public static class MessageService
    {
        static string dbPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "appdb.db3");
        static SQLiteConnection db = new SQLiteConnection(dbPath, true);

        public static async Task<MensagemResponse> RespostaRecebimento(MensagemRequest request)
        {
            var response = new StartAppResponse();

            if (Application.Current.Properties.ContainsKey(@"startAppResponse"))
                response = Application.Current.Properties[@"startAppResponse"] as StartAppResponse;

            var tokenService = new TokenService();

            var requestSerialize = JsonConvert.SerializeObject(request);
            var httpContent = new StringContent(requestSerialize, Encoding.UTF8, "application/json");

            var result = string.Empty;
            // If the cached "startAppResponse" entry is null, reading its url throws inside this
            // try, and the call returns null.
            try
            {
                // An empty token gets one more attempt. If that is also empty the request still
                // goes out, and a rejection ends up as null.
                var access_token = await tokenService.GetToken($"{response.url}/token", Util.Constants.METHODS_USER, Util.Constants.METHODS_PASSWORD);
                if (string.IsNullOrEmpty(access_token))
                {
                    access_token = await tokenService.GetToken($"{response.url}/token", Util.Constants.METHODS_USER, Util.Constants.METHODS_PASSWORD);
                }
                var httpClient = new HttpClient();
                httpClient.BaseAddress = new Uri($"{response.url}/api/");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", access_token);

                var url = "InsertOrUpdateRetornoMensagem";
                var httpResponse = await httpClient.PostAsync(url, httpContent);
                if (!httpResponse.IsSuccessStatusCode)
                {
                    return null;
                }

                var responseString = await httpResponse.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<MensagemResponse>(responseString);
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
        }
    }
}
