/*
 * Sends one app event for a registration to the remote API as JSON and reports only whether the
 * call succeeded. The base address comes from the start-up response cached in the application
 * properties, and the bearer token comes from the "access_token" property, so both must be set
 * before this is called.
 */
using SelbeMex.Arguments;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelbeMex.Services
{
    public static class LogService
    {
        public static async Task<bool> LogAction(string matricula, string evento, string versao, string so)
        {
            var response = new StartAppResponse();
            if (Application.Current.Properties.ContainsKey(@"startAppResponse"))
                response = Application.Current.Properties[@"startAppResponse"] as StartAppResponse;

            var requestArgument = new LogRequest()
            {
                matricula = matricula,
                evento = evento,
                versao = versao,
                so = so
            };

            var request = JsonConvert.SerializeObject(requestArgument);
            var httpContent = new StringContent(request, Encoding.UTF8, "application/json");

            var result = string.Empty;
            try
            {
                // A missing "access_token" key makes the indexer throw, and the catch below turns
                // that into false, as it does for network errors. Callers therefore cannot tell
                // these cases from a rejected request.
                var access_token = Application.Current.Properties["access_token"] as string;

                var httpClient = new HttpClient();
                httpClient.BaseAddress = new Uri($"{response.url}/api/");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", access_token);

                var url = "InsertLogApp";
                var httpResponse = await httpClient.PostAsync(url, httpContent);
                // The response body is never read, and any non-success status code gives false.
                if (!httpResponse.IsSuccessStatusCode)
                {
                    return false;
                }
                else
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
