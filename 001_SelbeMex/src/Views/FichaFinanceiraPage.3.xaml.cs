using SelbeMex.Controller;
using SelbeMex.Model;
using SQLite;
using System;
using System.IO;
using Xamarin.Forms;
using static SelbeMex.Controller.TelasController;

namespace SelbeMex.Views
{
    public partial class FichaFinanceiraPage : ContentPage
    {
        /// <summary>
        /// Shared by every instance; resolves to the per-user documents folder on the device, so
        /// the local database file lives outside the app bundle.
        /// </summary>
        static string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "appdb.db3");

        public FichaFinanceiraPage()
        {
#pragma warning disable CS0109 // O membro não tem novidade, oculta o membro herdado
            // Must run before any XAML-named element is touched, since it builds the page's
            // buttons and lists.
            InitializeComponent();
#pragma warning restore CS0109 // O membro não tem novidade, oculta o membro herdado
        }
    }
}
