/*
 * Fills the profile page's labels with the student's name, registration and course details each
 * time the page appears. The user comes from the application property "usuarioLogado", or failing
 * that from the first Usuario row in the local SQLite database. The course data comes from
 * Toolbox.VerifyCursoAluno.
 */
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using SQLite;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerfilPage : ContentPage
    {
        private SQLiteConnection db = DbService.IniciarBanco();

        /// <summary>
        /// Kept between appearances, so if the property is later removed, the user loaded earlier
        /// is shown again.
        /// </summary>
        private Usuario user;

        private CursoAluno cursoAlunoDb;

        private Toolbox toolbox;

        public PerfilPage()
        {
            InitializeComponent();
            toolbox = new Toolbox();
        }

        protected override void OnAppearing()
        {
            try
            {
                // Any exception, such as a null course record, is caught below, logged and shown,
                // leaving the labels blank.
                base.OnAppearing();

                cursoAlunoDb = toolbox.VerifyCursoAluno();

                // The ContainsKey check avoids the indexer's KeyNotFoundException, and the "as"
                // cast gives null for a value that is not a Usuario, which leads to the database
                // fallback.
                if (Application.Current.Properties.ContainsKey("usuarioLogado"))
                    user = Application.Current.Properties["usuarioLogado"] as Usuario;

                if (user == null)
                {
                    user = db.Table<Usuario>().FirstOrDefault();                  
                }

                nomeAluno.Text = user.NomeCompleto;
                matriculaAluno.Text = user.Matricula;
                cursoAluno.Text = cursoAlunoDb.Curso;
                campusAluno.Text = cursoAlunoDb.Campus;
                turnoAluno.Text = cursoAlunoDb.Turno;
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
                DisplayAlert("Ops..", "Ocorreu um erro na leitura dos dados.", "Fechar");
            }
         
        }
    }
}
