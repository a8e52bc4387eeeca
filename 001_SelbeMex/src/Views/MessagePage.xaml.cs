/*
 * Shows the current student's messages from the local SQLite database, reloading them each time
 * the page appears, and opens a detail page for the one tapped.
 */
using System.Linq;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : ContentPage
    {
        /// <summary>
        /// Opened once per page instance by DbService.IniciarBanco and reused on every appearance.
        /// </summary>
        private SQLiteConnection db = DbService.IniciarBanco();

        public MessagePage()
        {
            InitializeComponent();
        }

        /// <summary> As mensagens do aluno logado, da mais nova para a mais antiga. </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Toolbox is asked first and the Properties are only a fallback, the reverse of
            // FinanceiroViewModel's order.
            var usuario = new Toolbox().getUserDb();
            if (usuario == null && Application.Current.Properties.ContainsKey("usuarioLogado"))
                usuario = Application.Current.Properties["usuarioLogado"] as Usuario;

            // sqlite-net turns the filter and ordering into SQL; ToList gives the list view a
            // fixed snapshot.
            mensagens.ItemsSource = db.Table<Mensagem>()
                .Where(x => x.Matricula == usuario.Matricula)
                .OrderByDescending(x => x.Data)
                .ToList();
        }

        private async void Mensagem_Tapped(object sender, ItemTappedEventArgs e)
        {
            await Navigation.PushAsync(new MessageViewPage((Mensagem)e.Item));
        }
    }
}
