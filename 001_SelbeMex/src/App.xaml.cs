/*
 * Opens the local SQLite database, clears any stored session when a `UsuarioResponse` table is
 * present, and then chooses the first page: login when no `Usuario` row exists, otherwise the
 * shell for the stored user. Along the way it fills the shared `Application.Properties` dictionary
 * with the logged-in user and a start-up response holding the API base URL, which `LogAction` and
 * `OnStart` read back. The start-up response comes from `StartAppService` when internet access is
 * available and from constants otherwise. Most steps catch exceptions and only write the message
 * to the console.
 */
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using SelbeMex.Views;
using SQLite;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SelbeMex
{
    public partial class App : Application
    {
        /// <summary>
        /// Replaced by the injected instance in the constructor.
        /// </summary>
        StartAppService startApp = new StartAppService();

        public App(StartAppService _startApp)
        {
            // The connection returned here is the one both later steps use.
            var db = DbService.CriarTabelas();
            startApp = _startApp;

            InitializeComponent();
            // This runs before `iniciarAPP` so that a session cleared by `Logout` leaves no
            // `Usuario` row, and the login page is shown.
            verifyUpdateVersion(db);
            iniciarAPP(db);
        }

        private void iniciarAPP(SQLiteConnection db)
        {
            try
            {
                Usuario usuarioLogado = db.Table<Usuario>().FirstOrDefault();
                DevicePlatform so = DeviceInfo.Platform;
                // Strips the "Versão: " prefix so that only the version text is logged.
                string versao = Constants.VersaoApp.Replace("Versão: ", "");
                string versaoSO = DeviceInfo.Version.Major.ToString();
                // For example, Android with major version 11 gives "Android - 11".
                string InfoOS = so.ToString() + " - " + versaoSO;
                if (usuarioLogado == null)
                {
                    // `iniciaStartResponse` is async void and is not awaited, so `MainPage` is set
                    // before the start-up response is stored.
                    iniciaStartResponse();
                    MainPage = new LoginPage();
                }
                else
                {
                    // Menu features are loaded before `AppShell` is built for this user.
                    MenuServices.SetFuncionalidadesMenuSession(usuarioLogado, db);
                    iniciaStartResponse();
                    SetUsuarioLogado(usuarioLogado);
                    // This is fire-and-forget like `iniciaStartResponse`, so it may find no stored
                    // start-up response yet and fetch one itself.
                    LogAction(usuarioLogado.Matricula, "ACESSO LOGADO", versao, InfoOS);
                    MainPage = new AppShell(usuarioLogado);
                }
            }
            catch (NullReferenceException ex)
            {
                System.Console.Write(ex.Message);
                MainPage = new LoginPage();
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
                MainPage = new LoginPage();
            }
        }

        private void verifyUpdateVersion(SQLiteConnection db)
        {
            try
            {
                // `GetTableInfo` lists the table's columns, so a non-empty result means the
                // `UsuarioResponse` table exists.
                if (db.GetTableInfo("UsuarioResponse").Any())
                {
                    Logout(db);
                };
            }
            catch (NullReferenceException ex)
            {
                System.Console.Write(ex.Message);
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
            }
        }

        private void Logout(SQLiteConnection db)
        {
            try
            {
                Usuario usuario = db.Table<Usuario>().FirstOrDefault();
                if (usuario != null)
                {
                    // The table is dropped rather than emptied, so on the next start
                    // `GetTableInfo` finds no columns and no logout runs. When no user row exists,
                    // nothing is dropped and this check repeats on every start.
                    db.DropTable<UsuarioResponse>();
                    db.DeleteAll<Usuario>();
                    db.DeleteAll<CursoAluno>();
                    db.DeleteAll<CarteiraEstudante>();
                    db.DeleteAll<FotoAluno>();
                    db.DeleteAll<LogSession>();
                    db.DeleteAll<FuncionalidadeMenu>();
                    db.DeleteAll<TopicosPorAlunoCurso>();
                }

                // Each session key is removed; a key that is absent is simply skipped by `Remove`.
                if (Current.Properties != null)
                {
                    Properties.Remove("usuarioLogado");
                    Properties.Remove("cursoLogado");
                    Properties.Remove("funcionalidadesMenu");
                    Properties.Remove("startAppResponse");
                    Properties.Remove("access_token_startAPP");
                    Properties.Remove("access_token_methods");
                    Properties.Remove("financeiroLinha");
                }
            }
            catch (Exception e)
            {
                // If the first attempt failed partway, the tables are cleared again without the
                // user check; an exception here reaches the catch in `verifyUpdateVersion`.
                System.Console.Write(e.Message);
                db.DropTable<UsuarioResponse>();
                db.DeleteAll<Usuario>();
                db.DeleteAll<CursoAluno>();
                db.DeleteAll<CarteiraEstudante>();
                db.DeleteAll<FotoAluno>();
                db.DeleteAll<LogSession>();
                db.DeleteAll<FuncionalidadeMenu>();
                db.DeleteAll<TopicosPorAlunoCurso>();
            }
        }

        private void SetUsuarioLogado(Usuario user)
        {
            // `Add` throws on an existing key, so any old entry is removed first.
            if (Current.Properties.ContainsKey("usuarioLogado"))
            {
                Properties.Remove("usuarioLogado");
            }

            Properties.Add("usuarioLogado", user);
        }

        protected override void OnStart()
        {
            // The constructor has already started a request, but that request is not awaited, so
            // the key may still be missing here and a second request can run.
            if (!Current.Properties.ContainsKey("startAppResponse"))
            {
                iniciaStartResponse();
            }
        }

        async void iniciaStartResponse()
        {
            try
            {
                var current = Connectivity.NetworkAccess;

                StartAppResponse startAppResponse = new StartAppResponse();
                // Without internet, a response is built from constants with the production URL and
                // marked successful and authorized.
                if (current != NetworkAccess.Internet)
                {
                    startAppResponse.url = Constants.AppAPIProductve;
                    startAppResponse.success = true;
                    startAppResponse.autorizado = Constants.SIM;
                    startAppResponse.ErrorMessage = string.Empty;
                }
                else
                {
                    // `ConfigureAwait(true)` resumes on the captured context, where the
                    // `Properties` writes below then happen.
                    startAppResponse = await startApp.GetStartAppResponse().ConfigureAwait(true);
                }

                if (Current.Properties.ContainsKey("startAppResponse"))
                {
                    Properties.Remove("startAppResponse");
                }

                Properties.Add("startAppResponse", startAppResponse);
            }
            catch (NullReferenceException ex)
            {
                System.Console.Write(ex.Message);
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
            }
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        /// <summary>
        /// Returns true when `MainPage` is not a `NavigationPage`, or when its stack holds more
        /// than one page.
        /// </summary>
        public bool DoBack
        {
            get
            {
                var mainPage = MainPage as NavigationPage;
                if (mainPage != null)
                {
                    return mainPage.Navigation.NavigationStack.Count > 1;
                }
                return true;
            }
        }

        async void LogAction(string matricula, string evento, string versao, string so)
        {
            TokenService tokenService = new TokenService();
            Toolbox _tb = new Toolbox();

            StartAppResponse response;
            // Reuses the stored start-up response; otherwise `Toolbox` supplies one.
            if (Current.Properties.ContainsKey("startAppResponse"))
            {
                response = Current.Properties["startAppResponse"] as StartAppResponse;
            }
            else
            {
                response = await _tb.VerificaStarApp();
            }

            LogRequest log = new LogRequest();
            log.matricula = matricula;
            log.evento = evento;
            log.versao = versao;
            log.so = so;

            string logStr = Newtonsoft.Json.JsonConvert.SerializeObject(log);

            var httpContent = new StringContent(logStr, System.Text.Encoding.UTF8, "application/json");

            string url = string.Empty;

            try
            {
                string username = string.Empty;
                string password = string.Empty;
                string tokenStr = string.Empty;

                // A stored `access_token` is used once and removed. Otherwise a token is requested
                // from `response.url + "/token"` with empty username and password.
                if (Current.Properties.ContainsKey("access_token"))
                {
                    tokenStr = Current.Properties["access_token"] as string;
                    Properties.Remove("access_token");
                }
                else
                {
                    tokenStr = await tokenService.GetToken(response.url + "/token", username, password);
                }

                HttpClient client = new HttpClient();
                client.BaseAddress = new Uri(response.url + "/api/");
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", tokenStr);

                url = "InsertLogApp";
                // The success flag is not used afterwards; failures are only logged to the
                // console.
                bool retorno = (await client.PostAsync(url, httpContent)).IsSuccessStatusCode;
            }
            catch (NullReferenceException ex)
            {
                System.Console.Write(ex.Message);
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
            }
        }
    }
}
