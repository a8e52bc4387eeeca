/*
 * Shows one stored message on a page, marks it read in the local SQLite table, reports the reading
 * to a remote service, and lets the user open its link or delete it. The constructor looks up the
 * row by Id and saves it as read. OnAppearing then fills the labels from the passed-in message
 * and, if that object still has Lida false, sends the read receipt. Both delete handlers remove
 * the row through the connection held in db and then leave the page. Failures show a generic alert
 * and pop the page, except in the constructor, which only writes to the console.
 */
using SelbeMex.Models;
using SelbeMex.Services;
using SQLite;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using SelbeMex.Arguments;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageViewPage : ContentPage
    {
        /// <summary>
        /// Connection obtained when the page is created and used by every database call on this
        /// page.
        /// </summary>
        SQLiteConnection db = DbService.IniciarBanco();
        /// <summary>
        /// Message as handed in by the caller; the labels, link and delete calls use this object,
        /// not mensagemDb.
        /// </summary>
        private Mensagem mensagem;
        private Mensagem mensagemDb;

        /// <summary>
        /// If no row has the message's Id, FirstOrDefault yields null and the Lida assignment
        /// throws. That exception is only logged, so the page still opens without the update.
        /// </summary>
        public MessageViewPage(Mensagem _mensagem)
        {
            try
            {
                InitializeComponent();
                mensagem = _mensagem;
                mensagemDb = db.Table<Mensagem>().FirstOrDefault(x => x.Id == mensagem.Id);
                mensagemDb.Lida = true;
                db.Update(mensagemDb);
            }
            catch (NullReferenceException nullref)
            {
                Console.Write(nullref.Message);
            }
            catch (Exception erro)
            {
                Console.Write(erro.Message);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                Data.Text = "Recebido em "+ mensagem.Data.ToShortDateString();
                Titulo.Text = mensagem.Titulo;
                Corpo.Text = mensagem.Corpo;
                imagem.Source = mensagem.Imagem;

                // The link label and button are shown only when the message has a Url.
                if (string.IsNullOrEmpty(mensagem.Url))
                {
                    link.IsVisible = false;
                    openLink.IsVisible = false;
                }
                else
                {
                    link.IsVisible = true;
                    openLink.IsVisible = true;
                    // Removing before adding keeps exactly one subscription when the page appears
                    // more than once.
                    openLink.Clicked -= OpenLink_Clicked;
                    openLink.Clicked += OpenLink_Clicked;
                }

                // Setting Lida afterwards on the in-memory message stops a later OnAppearing from
                // sending the receipt again.
                if (mensagem.Lida == false)
                {
                    await ResponseReciveMessage(mensagem);
                    mensagem.Lida = true;
                }
            }
            catch (NullReferenceException)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();
            }
        }

        private async void OpenLink_Clicked(object sender, EventArgs e)
        {
            var uri = mensagem.Url;

            if (!uri.Contains("http://") && !uri.Contains("https://"))
            {
                uri = "https://" + uri;
            }
            try
            {
                await Browser.OpenAsync(new Uri(uri), BrowserLaunchMode.SystemPreferred);
            }
            catch (UriFormatException)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
            }
        }

        private void DeleteMessage()
        {
            db.Delete(mensagem);
        }

        /// <summary>
        /// Deletes without asking for confirmation, then returns to the previous page.
        /// </summary>
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                db.Delete(mensagem);

                await DisplayAlert("Mensagem", "Mensagem excuída com sucesso!", "Fechar");
                await Navigation.PopAsync();
            }
            catch (NullReferenceException)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Builds the read receipt, with the received time taken from the message's own Data and
        /// the read time from the device clock now. On any error it alerts, pops the page and
        /// returns null.
        /// </summary>
        private async Task<MensagemResponse> ResponseReciveMessage(Mensagem mensagem)
        {
            try
            {
                var request = new MensagemRequest()
                {
                    Label = mensagem.Label,
                    Matricula = mensagem.Matricula,
                    DataHoraRecebido = mensagem.Data,
                    DataHoraLeitura = DateTime.Now
                };

                return await MessageService.RespostaRecebimento(request);
            }
            catch (NullReferenceException)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();
                return null;
            }
            catch (Exception)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();
                return null;
            }
        }

        private async void deleteMessage_Clicked(object sender, EventArgs e)
        {
            try
            {
                // DisplayAlert with two buttons returns true for "Sim"; choosing "Não" leaves the
                // message untouched and the page open.
                var result = await DisplayAlert("Apagar mensagen", "Deseja apagar a mensagem?", "Sim", "Não");
                if (result == true)
                {
                    db.Delete(mensagem);
                    await DisplayAlert("Mensagem", "Mensagem removida.", "Fechar");
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (NullReferenceException)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();

            }
            catch (Exception)
            {
                await DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
                await Application.Current.MainPage.Navigation.PopAsync();
            }
        }
    }
}
