/*
 * Code-behind for a tabbed finance page that lists overdue, upcoming and paid entries and lets the
 * user copy an entry's payment line to the clipboard. The constructor resolves the logged-in user
 * from the application properties, falling back to the first stored row. Tapping an entry toggles
 * its detail through the view model and records it as the current selection. The copy handler then
 * reads that selection, logs the action to the server, and writes the cleaned line to the
 * clipboard.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Util;
using SelbeMex.ViewModels;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinanceiroPage : TabbedPage
    {
        /// <summary>
        /// Taken from the app properties or, failing that, the local database; its Matricula is
        /// sent with each log call.
        /// </summary>
        Usuario user;
        StartAppResponse response;
        FinanceiroViewModel vm;
        /// <summary>
        /// Set only by Handle_ItemTapped, so CopiarLinhaDigitavel expects an item to have been
        /// tapped first.
        /// </summary>
        Financeiro financeiro_clicado;
        CursoAluno cursoAluno;

        Toolbox toolbox;

        SQLiteConnection db = new SQLiteConnection(dbPath, true);
        
        public FinanceiroPage()
        {
            InitializeComponent();
            try
            {
                toolbox = new Toolbox();
                response = new StartAppResponse();

                // On iOS all three lists are pushed down 60 units from the top.
                if (DeviceInfo.Platform.ToString().Equals("iOS"))
                {
                    lvRegistrosVencidos.Margin = new Thickness(0, 60, 0, 0);
                    lvRegistrosVencer.Margin = new Thickness(0, 60, 0, 0);
                    lvRegistrosLiquidado.Margin = new Thickness(0, 60, 0, 0);
                }

                if (Application.Current.Properties.ContainsKey("usuarioLogado"))
                    user = Application.Current.Properties["usuarioLogado"] as Usuario;

                // Falls back to the first stored Usuario when the property is absent or not a
                // Usuario.
                if (user == null)
                {
                    user = db.Table<Usuario>().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            financeiro_clicado = new Financeiro();

            FinanceiroViewModel vm = this.BindingContext as FinanceiroViewModel;
            var contato = e.Item as Financeiro;
            vm.HideOrShowList(contato);

            financeiro_clicado = contato;
        }

        /// <summary>
        /// Posts one log entry as JSON to InsertLogApp under the base URL plus "/api/", with the
        /// stored access token as a Bearer header. Returns true only on a success status; any
        /// exception, including a missing token key, yields false.
        /// </summary>
        private async Task<bool> LogAction(string matricula, string evento, string versao, string so)
        {
            LogRequest log = new LogRequest
            {
                matricula = matricula,
                evento = evento,
                versao = versao,
                so = so
            };

            var content = new StringContent(JsonConvert.SerializeObject(log), System.Text.Encoding.UTF8, "application/json");

            string result = string.Empty;
            try
            {
                string token = Application.Current.Properties["access_token"] as string;

                HttpClient client = new HttpClient();

                client.BaseAddress = new Uri(response.url + "/api/");
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

                string url = "InsertLogApp";

                var postResult = await client.PostAsync(url, content);

                if (!postResult.IsSuccessStatusCode)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                //caso houver um problema de servidor
                return false;
            }
        }
        private async void CopiarLinhaDigitavel(object sender, EventArgs e)
        {
            // Spaces are removed and then dots, so "12345.67890 12345" becomes "123456789012345".
            var value = financeiro_clicado.LinhaDigitavel.Replace(" ", "");

            string removePoint = value.Replace(".", "");

            DevicePlatform device = DeviceInfo.Platform;

            // "Versão: 2.1" becomes "2.1" for the log.
            var version = Constants.VersaoApp.Replace("Versão: ", "");
            var soApp = device.ToString();
            await LogAction(user.Matricula, Constants.FINANCEIRO, version, soApp);

            var conteudo_antigo = await Plugin.Clipboard.CrossClipboard.Current.GetTextAsync();
            // Writes the text and reads it back, repeating until the clipboard holds exactly that
            // text.
            do 
            {
                Plugin.Clipboard.CrossClipboard.Current.SetText(removePoint);
                conteudo_antigo = await Plugin.Clipboard.CrossClipboard.Current.GetTextAsync();
            } while (!conteudo_antigo.Equals(removePoint));
            var conteudo = await Plugin.Clipboard.CrossClipboard.Current.GetTextAsync();

            await DisplayAlert("Linha digitágel", conteudo + " \n copiada para área de transferência com sucesso!", "Fechar");
        }
    }
}
