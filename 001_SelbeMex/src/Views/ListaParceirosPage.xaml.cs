/*
 * Shows the partner list for the logged-in user. On each appearance it finds the user in the
 * application properties or the local SQLite table and requires internet access. It then gets the
 * start-up response that holds the server base URL, posts the user's Matricula to the
 * ListaParceiros endpoint and binds the result sorted by Posicao. Errors show an alert and pop the
 * navigation stack, and tapping an entry pushes a ParceirosPage for that partner.
 */
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Util;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaParceirosPage : ContentPage
    {
        private Usuario user;
        private SQLiteConnection db = Services.DbService.IniciarBanco();
        /// <summary>
        /// OnAppearing replaces this value before GetListaParceiros reads its url, so the list
        /// request depends on that call order.
        /// </summary>
        private StartAppResponse response = new StartAppResponse();
        private Toolbox toolbox;
        public ListaParceirosPage()
        {
            InitializeComponent();
            // Starts with no entry selected; ParceiroView_ItemSelected ignores the null selection.
            parceiros.SelectedItem = null;
            toolbox = new Toolbox();
        }
        protected override async void OnAppearing()
        {
            try
            {
                // Reading a missing key through this indexer throws, which falls to the general
                // catch below. A stored value of another type gives null and takes the database
                // fallback.
                user = Xamarin.Forms.Application.Current.Properties["usuarioLogado"] as Usuario;
                // Takes the first stored Usuario row. If the table is empty, user stays null and
                // user.Matricula below raises the NullReferenceException caught further down.
                if (user == null) { user = db.Table<Usuario>().FirstOrDefault(); }

                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await this.NoInternetPopup();
                    // Replacing MainPage with a new AppShell leaves this page rather than showing
                    // an empty list.
                    Xamarin.Forms.Application.Current.MainPage = new AppShell(user);
                    return;
                }

                // Reuses a cached start-up response and only asks toolbox for a new one when none
                // is stored.
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("startAppResponse"))
                    response = Xamarin.Forms.Application.Current.Properties["startAppResponse"] as StartAppResponse;
                else response = await toolbox.VerificaStarApp();

                var listaParceiros = await GetListaParceiros(user.Matricula);
                // A null list means GetListaParceiros has already shown an alert and popped the
                // page.
                if (listaParceiros == null) return;

                parceiros.ItemsSource = listaParceiros.OrderBy(x => x.Posicao);
            }
            catch (NullReferenceException ex)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }

            catch (Exception ex)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }

        }


        private async Task<List<ParceirosResponse>> GetListaParceiros(string matricula)
        {
            var request = new ParceirosRequest() { Matricula = matricula };
            var jsonContent = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

            try
            {
                var client = new HttpClient();

                // The trailing slash keeps the "/api/" segment when the relative "ListaParceiros"
                // is resolved, so a base url U gives U/api/ListaParceiros.
                client.BaseAddress = new System.Uri(response.url + "/api/");

                var url = "ListaParceiros";

                var result = await client.PostAsync(url, jsonContent);

                if (!result.IsSuccessStatusCode)
                {
                    await DisplayAlert("ERRO", "Erro de conexão, favor tente mais tarde.", "Fechar");
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    return null;
                }

                var content = await result.Content.ReadAsStringAsync();
                var listaparceiros = JsonConvert.DeserializeObject<List<ParceirosResponse>>(content);

                return listaparceiros;
            }
            catch (Exception ex)
            {
                // Shows the exception message, then pops the page and returns null, the same way
                // an unsuccessful status is handled.
                await DisplayAlert("ERRO", ex.Message, "Fechar");
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                return null;
            }
        }
        private async Task NoInternetPopup()
        {
            await DisplayAlert("Sem internet", "Necessário acesso a internet, favor verificar.", "Fechar");
        }

        private async void ParceiroView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A selection cleared back to null (the list reloads on each appearance) opens nothing.
            var objetoRecuperado = (ParceirosResponse)((ListView)sender).SelectedItem;
            if (objetoRecuperado == null)
                return;
            await Navigation.PushAsync(new ParceirosPage(objetoRecuperado));
        }
    }
}
