/*
 * Gets an access token by posting form-encoded username, password and grant_type=password to a
 * given url. GetToken is asynchronous and uses the Constants credentials when no user is given. It
 * returns "" on a non-success status or any caught exception, and logs the exception through
 * LogService with the Matricula of the first stored Usuario. RefreshToken posts the given
 * credentials synchronously and reads access_token from the reply as a raw JObject, printing any
 * exception to the console and returning "". The SQLite connection opened per instance is used
 * only for that log lookup.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using Xamarin.Essentials;

namespace SelbeMex.Services
{
    public class TokenService
    {
        private SQLiteConnection db = DbService.IniciarBanco();
        /// <summary>
        /// GetToken(url, null, null) and GetToken(url, "", "") both send the Constants credentials.
        /// GetToken(url, "a", p) sends "a" with whatever p holds.
        /// </summary>
        public async Task<string> GetToken(string url, string user, string password)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url);

                // Only user is tested. An empty or null user sends the Constants pair and ignores
                // password entirely.
                if (string.IsNullOrEmpty(user))
                {
                    var keyValues = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("username",Constants.METHODS_USER),
                        new KeyValuePair<string, string>("password",Constants.METHODS_PASSWORD),
                        new KeyValuePair<string, string>("grant_type","password")
                    };

                    request.Content = new FormUrlEncodedContent(keyValues);
                }
                else
                {
                    var keyValues = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("username",user),
                        new KeyValuePair<string, string>("password",password),
                        new KeyValuePair<string, string>("grant_type","password")
                    };

                    request.Content = new FormUrlEncodedContent(keyValues);
                }

                var token = string.Empty;

                // A new client is made on every call. The request already holds the absolute url,
                // so BaseAddress does not change where it is sent.
                var client = new HttpClient() { BaseAddress = new Uri(url) };
                var result = await client.SendAsync(request);
                // A non-success status such as 400 or 401 skips the body and yields "". That is
                // the same value a failure gives, so callers can't tell the cases apart from the
                // result.
                if (result.IsSuccessStatusCode)
                {
                    var content = await result.Content.ReadAsStringAsync();
                    var objToken = JsonConvert.DeserializeObject<TokenResponse>(content);
                    // If the body has no access_token key this returns "". A body of "null"
                    // throws here and ends in the catch below.
                    return objToken.access_token ?? string.Empty;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                Usuario usuario = db.Table<Usuario>().FirstOrDefault();
                DevicePlatform platform = DeviceInfo.Platform;
                string versao = Constants.VersaoApp.Replace("Versão: ", "");
                string so = platform.ToString();

                await LogService.LogAction(usuario?.Matricula, "Exception na captura de token: "+e.Message, versao, so);

                return string.Empty;
            }
        }

        /// <summary>
        /// There is no credential fallback: user and password are sent exactly as given. Both
        /// .Result calls block the calling thread until the response and its body arrive, and a
        /// transport failure surfaces as an AggregateException.
        /// </summary>
        public string RefreshToken(string url, string user, string password)
        {
            var token = "";

            try
            {
                using (var client = new HttpClient())

                {
                    var auth = new List<KeyValuePair<string, string>>();
                    auth.Add(new KeyValuePair<string, string>("username", user));
                    auth.Add(new KeyValuePair<string, string>("password", password));
                    auth.Add(new KeyValuePair<string, string>("grant_type", "password"));

                    HttpContent content = new FormUrlEncodedContent(auth);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    // The status code is not checked, so an error reply's body is parsed like a
                    // success.
                    var tokenRetorno = client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;

                    // A body that is not a JSON object throws on the parse or the cast. A missing
                    // access_token makes the indexer return null, and ToString then throws
                    // NullReferenceException. In either case token stays "".
                    JObject json = (JObject)JsonConvert.DeserializeObject(tokenRetorno);
                    token = json["access_token"].ToString();
                }
            }
            catch (NullReferenceException e)
            {
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return token;
        }

    }
}
