/*
 * Lets a user recover a password by entering a CPF. When the page appears it loads a
 * StartAppResponse, taken from the application properties under "startAppResponse" or fetched
 * through the toolbox, and keeps it in a field. The redefine button checks that a CPF was typed
 * and then calls EsqueciSenha. EsqueciSenha posts the CPF as JSON to the "api/EsqueciSenha" path
 * under that response's url, so it relies on OnAppearing having filled the field first. Every
 * outcome is reported to the user in an alert.
 */
using SelbeMex.Arguments;
using SelbeMex.Util;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecuperarSenhaPage : ContentPage
    {
        Toolbox toolbox;
        public RecuperarSenhaPage()
        {
            InitializeComponent();
            toolbox = new Toolbox();
            redefinirButton.Clicked += RedefinirButton_Clicked;
            cancelButton.Clicked += CancelButton_Clicked;
        }

        private async void RedefinirButton_Clicked(object sender, EventArgs e)
        {
            // Only null and the empty string are refused; a CPF made of spaces is still sent to
            // the server.
            if (CPFEntry.Text != null && !CPFEntry.Text.Equals(""))
            {
                await EsqueciSenha();
            }
            else
            {
                await DisplayAlert("ERRO", "Informe o CPF", "Fechar");
            }
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            base.OnBackButtonPressed();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Two cases lead to a fresh fetch on a worker thread: a missing key, and a stored
            // value that is not a StartAppResponse, which the as cast turns into null.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("startAppResponse"))
            {
                response = Xamarin.Forms.Application.Current.Properties["startAppResponse"] as StartAppResponse;
                if (response == null)
                {
                    response = await Task.Run(async () =>
                    {
                        return await toolbox.VerificaStarApp().ConfigureAwait(false);
                    });
                }
            }
            else
            {
                response = await Task.Run(async () =>
                {
                    return await toolbox.VerificaStarApp().ConfigureAwait(false);
                });
            }
        }
        /// <summary>
        /// Starts as an empty StartAppResponse until OnAppearing replaces it; EsqueciSenha reads
        /// only its url.
        /// </summary>
        StartAppResponse response = new StartAppResponse();
        public async Task EsqueciSenha()
        {
            try
            {
                EsqueciSenhaRequest esqueciSenhaRequest = new EsqueciSenhaRequest()
                {
                    CPF = CPFEntry.Text,
                };

                var conteudo = new StringContent(
                        JsonConvert.SerializeObject(esqueciSenhaRequest), Encoding.UTF8, "application/json");

                HttpClient client = new HttpClient();

                // Because the base ends in "/api/", the relative name "EsqueciSenha" resolves to
                // url/api/EsqueciSenha; without the trailing slash, "api" would be replaced
                // instead.
                client.BaseAddress = new Uri(response.url + "/api/");

                string ctrlName = "EsqueciSenha";

                HttpResponseMessage message = await client.PostAsync(ctrlName, conteudo);

                // Any non-success status stops here without reading the body.
                if (message.IsSuccessStatusCode == false)
                {
                    await DisplayAlert("ERRO", "Ocorreu um erro na solicitação, tente novamente.", "Fechar");
                    return;
                }
                else
                {
                    EsqueciSenhaResponse esqueciSenhaResponse = JsonConvert.DeserializeObject<EsqueciSenhaResponse>(
                        await message.Content.ReadAsStringAsync());

                    // On success the returned email is shown, and then the page goes back.
                    if (esqueciSenhaResponse.Sucess)
                    {
                        string errorMessage = "Senha alterada com sucesso! Nova senha enviada para o email: " + esqueciSenhaResponse.Email;
                        await DisplayAlert("ERRO", errorMessage, "Fechar");
                        base.OnBackButtonPressed();
                        return;

                    }
                    else
                    {
                        // Codes "20", "30" and any other code all show the server's ErrorMessage
                        // unchanged.
                        switch (esqueciSenhaResponse.ErrorCode)
                        {
                            case "20":
                                await DisplayAlert("ERRO", esqueciSenhaResponse.ErrorMessage, "Fechar");
                                return;
                            case "30":
                                await DisplayAlert("ERRO", esqueciSenhaResponse.ErrorMessage, "Fechar");
                                return;
                            default:
                                await DisplayAlert("ERRO", esqueciSenhaResponse.ErrorMessage, "Fechar");
                                return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from building the URI, sending the request or parsing the JSON are shown
                // here, so none escape the async void click handler.
                await DisplayAlert("ERRO", "Erro no framework de solicitação: " + ex.Message, "Fechar");
                return;
            }
        }
    }
}
