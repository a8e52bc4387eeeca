/*
 * Calls the remote start-up endpoint to get a StartAppResponse for this app version and platform,
 * handling the bearer token along the way. IniciarApp takes a cached token from the application
 * properties by credential kind, fetches and caches one when it is absent, and retries once with a
 * new token after a 401. GetStartAppResponse builds the request from the version constant and the
 * device platform and runs it with the API credentials. It then caches the result under
 * "startAppResponse", which other services read to get the server address. Failures come back as
 * null.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using SelbeMex.Arguments;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SelbeMex.Services
{
    public class StartAppService
    {
        static string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "appdb.db3");
        SQLiteConnection db = new SQLiteConnection(dbPath, true);

        public async Task<StartAppResponse> IniciarApp(StartAppRequest request, string path, string user, string password)
        {
            try
            {
                var tokenService = new TokenService();

                var requestSerialize = JsonConvert.SerializeObject(request);
                var httpContent = new StringContent(requestSerialize, Encoding.UTF8, "application/json");

                var result = string.Empty;

                string type_token = string.Empty;
                string access_token = string.Empty;
                // The API credentials and the methods credentials keep separate tokens, so each
                // kind is cached under its own property key.
                if (user == Util.Constants.API_USER)
                {
                    type_token = @"access_token_startAPP";
                }
                else
                {
                    type_token = @"access_token_methods";
                }

                if (Application.Current.Properties.ContainsKey(type_token))
                    access_token = Application.Current.Properties[type_token] as string;
                else
                {
                    access_token = await tokenService.GetToken(Util.Constants.TOKEN_VERSION, user, password);
                    SetTokenSession(access_token, type_token);
                }


                // No base address is set, so the Util.Constants.API_VERSION value must be an
                // absolute URI; otherwise PostAsync throws and the catch returns null.
                var httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", access_token);

                var url = Util.Constants.API_VERSION;
                var httpResponse = await httpClient.PostAsync(url, httpContent);
                // An expired cached token gives 401. In that case one new token is fetched, the
                // request is resent once and the new token is cached. A second failure falls
                // through to the status check below.
                if(httpResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    access_token = await tokenService.GetToken(Util.Constants.TOKEN_VERSION, user, password);
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", access_token);
                    httpResponse = await httpClient.PostAsync(url, httpContent);

                    SetTokenSession(access_token, type_token);
                }

                if (!httpResponse.IsSuccessStatusCode)
                {
                    return null;
                }

                var response = await httpResponse.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<StartAppResponse>(response);
            }
            catch (NullReferenceException e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
        }

        private static void SetTokenSession(string access_token, string type_token)
        {
            // The key is removed before Add because Add throws on an existing key, so the net
            // effect is an overwrite.
            if (Application.Current.Properties.ContainsKey(type_token))
            {
                Application.Current.Properties.Remove(type_token);
            }

            Application.Current.Properties.Add(type_token, access_token);
        }

        public async Task<StartAppResponse> GetStartAppResponse()
        {
            try
            {
                DevicePlatform currentOS = DeviceInfo.Platform;

                StartAppRequest app_request = new StartAppRequest
                {
                    versao = Util.Constants.VersaoApp.Replace(@"Versão: ", ""),
                    SO = currentOS.ToString()
                };

                var response = await IniciarApp(app_request, SelbeMex.Util.Constants.API_VERSION, SelbeMex.Util.Constants.API_USER, SelbeMex.Util.Constants.API_PASSWORD);

                // The result is cached even when IniciarApp returned null, so code that reads
                // "startAppResponse" must handle a null entry.
                if (Application.Current.Properties.ContainsKey(@"startAppResponse"))
                {
                    Application.Current.Properties.Remove(@"startAppResponse");
                }

                Application.Current.Properties.Add(@"startAppResponse", response);

                return response;
            }
            catch (NullReferenceException e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
        }
    }
}
