/*
 * Builds the signed-in student's navigation shell. It fills the flyout header from the user and
 * course, enables only the menu entries whose feature names appear in the session or the local
 * SQLite database, and subscribes the device to push topics. The current course comes from an
 * application property or, failing that, from the most recent login record, and is then stored
 * back into that property. Menu commands route to pages registered by name, with the partners page
 * gated on a user flag. Logout reverses the setup by deleting local tables, session properties and
 * topic subscriptions before showing the login page.
 */
using SelbeMex.Arguments.Session;
using SelbeMex.Models;
using SelbeMex.Util;
using SelbeMex.Views;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using System.Windows.Input;
using Xamarin.Essentials;
using SelbeMex.Services;

namespace SelbeMex
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Replaced by verifyCursoAluno with the row matching the session's enrolment, course and
        /// campus; it becomes null when no row matches.
        /// </summary>
        CursoAluno cursoAluno = new CursoAluno();
        /// <summary>
        /// The one connection used by every query and delete in this class.
        /// </summary>
        SQLiteConnection db = DbService.IniciarBanco();
        /// <summary>
        /// Loaded by SetTopicos and read again by Logout, so both subscribe and unsubscribe from
        /// the same row.
        /// </summary>
        TopicosPorAlunoCurso topicoAluno;
        Toolbox toolbox = new Toolbox();
        Usuario user;
        FuncionalidadesSession funcionalidadesResponse;
        /// <summary>
        /// Maps route names to page types; Navigate appends these names to the current location.
        /// </summary>
        Dictionary<string, Type> routes = new Dictionary<string, Type>();
        private string nome;
        private string cursoAlunoMenu;
        private string matricula;
        private string urlFoto;

        /// <summary>
        /// user must be assigned before the setup calls because each of them reads it. SetTopicos
        /// catches its own errors, while exceptions from RegisterRoutes and SetUserMenu propagate
        /// out of the constructor.
        /// </summary>
        public AppShell(Usuario usuario)
        {
            InitializeComponent();
            topicoAluno = new TopicosPorAlunoCurso();
            funcionalidadesResponse = new FuncionalidadesSession();
            user = usuario;
            RegisterRoutes();
            SetUserMenu();
            SetTopicos();

            BindingContext = this;
            // Binding the menu commands enables every entry again, so the features are applied after it.
            SetUserMenu();
        }


        /// <summary>
        /// Each read of the property builds a new Command, and the command parameter is used as the
        /// route name.
        /// </summary>
        public ICommand NavigateCommand =>
           new Command(Navigate);

        public ICommand LogoutCommand =>
           new Command(Logout);

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The course is resolved again on every appearance. The login catches below handle a
            // user with no login record (First throws) and a course lookup that returns null
            // (SetCursoSession dereferences it). Both end in an alert and a logout.
            try
            {
                verifyCursoAluno();
            }
            catch (NullReferenceException e)
            {
                await DisplayAlert("LOGIN", "Por favor, efetue um novo login.", "Fechar");
                this.Logout();
            }
            catch (Exception e)
            {
                await DisplayAlert("LOGIN", "Por favor, efetue um novo login.", "Fechar");
                this.Logout();
            }
        }

        private void SetTopicos()
        {
            try
            {
                // Only the first row is read. When the table is empty nothing is subscribed, not
                // even the enrolment topic.
                topicoAluno = db.Table<TopicosPorAlunoCurso>().FirstOrDefault();

                if (topicoAluno != null)
                {
                    // Each topic name is Constants.INSTITUICAO followed by a value. The enrolment
                    // topic is always subscribed; the other fields are subscribed only when
                    // non-empty, so an empty field never produces a topic that is just the bare
                    // prefix.
                    CrossFirebasePushNotification.Current.Subscribe(Constants.INSTITUICAO + user.Matricula);
                    if(!String.IsNullOrEmpty(topicoAluno.Curso))
                    {
                        CrossFirebasePushNotification.Current.Subscribe(Constants.INSTITUICAO + topicoAluno.Curso);
                    }

                    if (!String.IsNullOrEmpty(topicoAluno.Campus))
                    {
                        CrossFirebasePushNotification.Current.Subscribe(Constants.INSTITUICAO + topicoAluno.Campus);
                    }
                    if (!String.IsNullOrEmpty(topicoAluno.Modalidade))
                    {
                        CrossFirebasePushNotification.Current.Subscribe(Constants.INSTITUICAO + topicoAluno.Modalidade);
                    }
                    if (!String.IsNullOrEmpty(topicoAluno.TipoCurso))
                    {
                        CrossFirebasePushNotification.Current.Subscribe(Constants.INSTITUICAO + topicoAluno.TipoCurso);
                    }
                    if (!String.IsNullOrEmpty(topicoAluno.TipoCurso_Modalidade))
                    {
                        CrossFirebasePushNotification.Current.Subscribe(Constants.INSTITUICAO + topicoAluno.TipoCurso_Modalidade);
                    }
                }

            }
            catch (NullReferenceException nre)
            {
                // Failures are only written to the console, so the shell still finishes building
                // without subscriptions.
                System.Console.Write(nre.Message);
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
            }
        }

        /// <summary>
        /// Fills the header fields and then switches menu entries on or off from the user's feature
        /// list. It depends on verifyCursoAluno having set cursoAluno first.
        /// </summary>
        private void SetUserMenu()
        {

            verifyCursoAluno();

            urlFoto = user.ImagemFoto;
            nome = TratarNome(user.NomeCompleto);
            cursoAlunoMenu = cursoAluno.Curso;
            matricula = user.Matricula;

            // The feature list cached in the session is preferred. The database fallback filters
            // by enrolment, so rows stored for other users are ignored.
            if (Application.Current.Properties.ContainsKey("funcionalidadesMenu"))
            {
                funcionalidadesResponse = (Application.Current.Properties["funcionalidadesMenu"] as FuncionalidadesSession);
            }
            else
            {
                List<FuncionalidadeMenu> funcionalidadesDB = db.Table<FuncionalidadeMenu>().Where(x => x.Matricula == user.Matricula).ToList();
                funcionalidadesResponse.Funcionalidades = funcionalidadesDB;
            }

            // Every entry starts disabled, so a feature absent from the list stays off; the loop
            // then enables only the matching entries.
            this.carteirinha.IsEnabled = false;
            this.horarios.IsEnabled = false;
            this.disciplinas.IsEnabled = false;
            this.mensagens.IsEnabled = false;
            this.parceiros.IsEnabled = false;
            this.perfil.IsEnabled = false;
            this.perfil.IsEnabled = false;
            this.financeiro.IsEnabled = false;
            this.inicio.IsEnabled = false;

            foreach (FuncionalidadeMenu item in funcionalidadesResponse.Funcionalidades)
            {

                String func = item.Nome_Funcionalidade;

                // Names must match exactly, case included. Unknown names are ignored, and a
                // repeated name simply enables the same entry again.
                switch (func)
                {
                    case "CARTEIRINHA":
                        this.carteirinha.IsEnabled = true;
                        break;
                    case "AGENDA SEMANAL":
                        this.horarios.IsEnabled = true;
                        break;
                    case "NOTAS E FALTAS":
                        this.disciplinas.IsEnabled = true;

                        break;
                    case "MENSAGEM":
                        this.mensagens.IsEnabled = true;

                        break;
                    case "PARCEIRO":
                        this.parceiros.IsEnabled = true;

                        break;
                    case "PERFIL":
                        this.perfil.IsEnabled = true;

                        break;
                    case "FINANCEIRO":
                        this.financeiro.IsEnabled = true;

                        break;
                    case "BOAS VINDAS":
                        this.inicio.IsEnabled = true;
                        break;
                }

            }
        }

        private void verifyCursoAluno()
        {
            if (!Application.Current.Properties.ContainsKey("cursoLogado"))
            {
                // Takes the newest login by dataLogin for this enrolment. First throws
                // InvalidOperationException if the user has none.
                LogSession ultimoLogin =
               db.Table<LogSession>()
               .OrderByDescending(x => x.dataLogin)
               .Where(x => x.Matricula == user.Matricula).First();

                // This returns null when no course matches, and SetCursoSession then throws
                // NullReferenceException on it.
                cursoAluno = db.Table<CursoAluno>().Where(x => x.Matricula == ultimoLogin.Matricula
                && x.CodCurso == ultimoLogin.CodCurso && x.CodCampus == ultimoLogin.CodCampus).FirstOrDefault();

                SetCursoSession(cursoAluno);
            }
            else
            {
                // The existing session is only read here, not stored again. If no course row
                // matches, cursoAluno is null and SetUserMenu's read of Curso throws.
                UserSession userSession = Application.Current.Properties["cursoLogado"] as UserSession;

                cursoAluno = db.Table<CursoAluno>().Where(x => x.Matricula == userSession.Matricula
                && x.CodCurso == userSession.CodCurso && x.CodCampus == userSession.CodCampus).FirstOrDefault();
            }
        }

        /// <summary>
        /// Keeps the first and last space-separated words. For example, "A B C" gives "A C" and "A"
        /// gives "A". A trailing space makes the last word empty, so "A B " gives "A ". A null name
        /// throws.
        /// </summary>
        private String TratarNome(String nome)
        {
            String[] nomeSplit = nome.Split(' ');
            if (nomeSplit.Length > 1)
            {
                return nomeSplit[0] + " " + nomeSplit[nomeSplit.Length - 1];
            }

            return nomeSplit[0];
        }

        private async Task PushPage(Page page)
        {
            // Pushes onto the active shell's navigation stack, then closes the flyout so the new
            // page is visible.
            await Shell.Current.Navigation.PushAsync(page);
            Shell.Current.FlyoutIsPresented = false;
        }
        private async void Navigate(object route)
        {
            // The route is relative to the current location. With location L and route "notas",
            // the target is "L/notas", which resolves through the names registered in
            // RegisterRoutes.
            ShellNavigationState state = Shell.Current.CurrentState;

            if(route.ToString().Equals("parceiros"))
            {
                // Partners navigation happens only when the user's flag is set. Otherwise an alert
                // is shown and the flyout stays open.
                if (user.ParceiroAtivo)
                {
                    await Shell.Current.GoToAsync($"{state.Location}/{route.ToString()}");
                    Shell.Current.FlyoutIsPresented = false;

                }
                else
                {
                    await DisplayAlert("Parceiros", "Em breve traremos novidades para você!", "Fechar");
                }

            }
            else
            {
                await Shell.Current.GoToAsync($"{state.Location}/{route.ToString()}");
                Shell.Current.FlyoutIsPresented = false;
            }
        }

        private async void Logout()
        {
            try
            {

                // The seven tables are cleared only when a Usuario row exists. With no stored
                // user, the tables are left as they are.
                if (db.Table<Usuario>().FirstOrDefault() != null)
                {
                    db.DeleteAll<Usuario>();
                    db.DeleteAll<CursoAluno>();
                    db.DeleteAll<CarteiraEstudante>();
                    db.DeleteAll<FotoAluno>();
                    db.DeleteAll<LogSession>();
                    db.DeleteAll<FuncionalidadeMenu>();
                    db.DeleteAll<TopicosPorAlunoCurso>();
                }

                if (Application.Current.Properties != null)
                {
                    // Remove on a missing key does nothing, so this is harmless when a key was
                    // never set.
                    Application.Current.Properties.Remove("usuarioLogado");
                    Application.Current.Properties.Remove("cursoLogado");
                    Application.Current.Properties.Remove("funcionalidadesMenu");
                    Application.Current.Properties.Remove("startAppResponse");
                    Application.Current.Properties.Remove("access_token_startAPP");
                    Application.Current.Properties.Remove("access_token_methods");
                    Application.Current.Properties.Remove("financeiroLinha");
                }

                // Unsubscribes the same topics as SetTopicos, the enrolment topic included.
                if(topicoAluno != null)
                {
                    CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + user.Matricula);
                    if (!String.IsNullOrEmpty(topicoAluno.Curso))
                    {
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.Curso);
                    }

                    if (!String.IsNullOrEmpty(topicoAluno.Campus))
                    {
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.Campus);
                    }
                    if (!String.IsNullOrEmpty(topicoAluno.Modalidade))
                    {
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.Modalidade);
                    }
                    if (!String.IsNullOrEmpty(topicoAluno.TipoCurso))
                    {
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.TipoCurso);
                    }
                    if (!String.IsNullOrEmpty(topicoAluno.TipoCurso_Modalidade))
                    {
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.TipoCurso_Modalidade);
                    }
                }

                // The login page is pushed on the current stack, and then a new login page
                // replaces the shell as the application root.
                await PushPage(new LoginPage());
                Application.Current.MainPage = new LoginPage();
            }
            catch (Exception e)
            {
                // This path deletes the tables unconditionally and still ends on the login page.
                // Session properties and topic subscriptions are not touched here.
                System.Console.Write(e.Message);
                db.DeleteAll<Usuario>();
                db.DeleteAll<CursoAluno>();
                db.DeleteAll<CarteiraEstudante>();
                db.DeleteAll<FotoAluno>();
                db.DeleteAll<LogSession>();
                db.DeleteAll<FuncionalidadeMenu>();
                db.DeleteAll<TopicosPorAlunoCurso>();

                await PushPage(new LoginPage());
                Application.Current.MainPage = new LoginPage();
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key. The keys are the route names
        /// that Navigate appends.
        /// </summary>
        private void RegisterRoutes()
        {
            routes.Add("carteirinha", typeof(CarteirinhaPage));
            routes.Add("horario", typeof(HorariosPage));
            routes.Add("financeiro", typeof(FichaFinanceiraPage));
            routes.Add("parceiros", typeof(ListaParceirosPage));
            routes.Add("notas", typeof(DisciplinaPage));

            foreach (var item in routes)
            {
                Routing.RegisterRoute(item.Key, item.Value);
            }
        }

        private async void settings_Clicked(object sender, EventArgs e)
        {
            // Offers three photo actions and a cancel option; the chosen button text is returned
            // in response.
            string response = await DisplayActionSheet("O que deseja fazer?", "Cancelar", null, "Tirar uma foto", "Escolher uma foto", "Alterar foto perfil");
        }

        /// <summary>
        /// Copies the course's identifying codes into a UserSession stored under "cursoLogado",
        /// which later verifyCursoAluno calls read instead of querying the login history.
        /// </summary>
        private void SetCursoSession(CursoAluno curso)
        {
            UserSession userSession = new UserSession();
            userSession.CodCampus = curso.CodCampus;
            userSession.CodCurso = curso.CodCurso;
            userSession.CodEscola = curso.CodEscola;
            userSession.Matricula = curso.Matricula;

            // Removal comes first because Properties.Add throws on an existing key.
            if (Application.Current.Properties.ContainsKey("cursoLogado"))
            {
                Application.Current.Properties.Remove("cursoLogado");
            }

            Application.Current.Properties.Add("cursoLogado", userSession);

        }


        /// <summary>
        /// These properties feed the header binding. Their setters raise no change notification, so
        /// the header shows the values SetUserMenu stored before BindingContext was assigned.
        /// </summary>
        public string NomeAluno
        {
            set { nome = value; }
            get { return nome; }
        }

        public string CursoAlunoMenu
        {
            set { cursoAlunoMenu = value; }
            get { return cursoAlunoMenu; }
        }

        public string MatriculaAluno
        {
            set { matricula = value; }
            get { return matricula; }
        }

        public string FotoAluno
        {
            set { urlFoto = value; }
            get { return urlFoto; }
        }

        protected override bool OnBackButtonPressed()
        {            
            // Defers entirely to the base Shell behaviour.
            return base.OnBackButtonPressed();
        }
    }
}
