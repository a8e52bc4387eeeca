/*
 * Shows one partner's image, name, promotion title and promotion text from the object given to the
 * constructor, filling them each time the page appears. The link button stays visible only when
 * the link is an absolute HTTPS URI. If filling the page throws, an alert is shown and the app's
 * main navigation stack is popped. The button opens the stored link in the browser.
 */
using System;
using SelbeMex.Arguments;
using SelbeMex.Services;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParceirosPage : ContentPage
    {
        private SQLiteConnection db = DbService.IniciarBanco();
        private ParceirosResponse parceiroResponse = new ParceirosResponse();

        public ParceirosPage(ParceirosResponse _parceirosResponse)
        {
            InitializeComponent();
            // Replaces the empty instance created by the field initializer.
            parceiroResponse = _parceirosResponse;
        }

        protected override async void OnAppearing()
        {
            try
            {
                pImage.Source = parceiroResponse.Imagem;
                pNome.Text = parceiroResponse.Nome;
                pTitulo.Text = parceiroResponse.TituloPromo;
                pPromocao.Text = parceiroResponse.Promocao;

                if (!string.IsNullOrEmpty(parceiroResponse.Link))
                {
                    // Só exibe o botão para links HTTPS válidos
                    if (!(Uri.TryCreate(parceiroResponse.Link, UriKind.Absolute, out Uri uri) && uri.Scheme == Uri.UriSchemeHttps))
                    {
                        pURL.IsVisible = false;
                        return;
                    }
                }
                else
                {
                    pURL.IsVisible = false;
                }
            }
            catch (NullReferenceException)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                // Pops through the application's main page navigation, not through this page's own
                // Navigation property.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();
            }
        }

        private async void OnButtonClicked(object sender, EventArgs args)
        {
            // Builds an absolute Uri from the link, relying on OnAppearing having hidden the
            // button when the link is empty, relative or not HTTPS.
            await Browser.OpenAsync(new Uri(parceiroResponse.Link), BrowserLaunchMode.SystemPreferred);
        }
    }
}
