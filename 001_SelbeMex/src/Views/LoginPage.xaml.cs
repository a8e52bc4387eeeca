/*
 * Runs the login screen. The click handler checks connectivity and the typed registration and
 * password. It then gets a start-app response, either cached in Application.Current.Properties or
 * fetched through the toolbox, and stops when that response marks the app as not authorized. Logar
 * posts the credentials to the server's Login route and then fetches the user's courses. Several
 * courses hand off to CursosPage; exactly one is saved to SQLite with its topics and menu features
 * and written to session properties before AppShell opens; none clears the stored user and session
 * keys. The `response` field carries the server base URL between the two methods, and IsLoading
 * drives the busy state.
 */
using SelbeMex.Arguments;
using SelbeMex.Arguments.Session;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage, INotifyPropertyChanged
    {
           
       

        /// <summary>
        /// The connection is opened when the page is constructed and shared by Logar, GeraLogCurso
        /// and IsRemember; only the single-course path disposes it.
        /// </summary>
        SQLiteConnection db = DbService.IniciarBanco();

        Toolbox toolbox;
        /// <summary>
        /// Starts as an empty StartAppResponse and is overwritten by the click handler and again by
        /// Logar; its url is the base of every API address built here.
        /// </summary>
        StartAppResponse response = new StartAppResponse();
        public LoginPage()
        {
            //INVOCA O USUARIO DO PUSH PARA O CURSO ESPECIFICO
            CrossFirebasePushNotification.Current.Subscribe(Constants.INSTITUICAO);

            // The popup is async void and not awaited, so the constructor keeps going and builds
            // the page even when offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                NoInternetPopup();
            }

            InitializeComponent();

            toolbox = new Toolbox();

            loginButton.Clicked += LoginButton_Clicked;

            userversao.Text = Constants.VersaoApp;

            IsLoading = false;
            // The page is its own binding context, so XAML bindings to IsLoading follow the
            // PropertyChanged events raised by its setter.
            BindingContext = this;
        }

        private async void recuperarSenha(object sender, EventArgs e)
        {
            // Pushed modally, so this login page stays underneath and is shown again when the
            // recovery page is popped.
            await Navigation.PushModalAsync(new RecuperarSenhaPage());
        }

        async void NoInternetPopup()
        {
            await DisplayAlert("Sem internet", "Necessário acesso a internet, favor verificar.", "Fechar");
        }

        async void LoginButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    NoInternetPopup();
                    return;
                }

                // The combined check runs first, so two blank fields give one message and focus
                // the registration field rather than only complaining about it.
                if (string.IsNullOrEmpty(matriculaEntry.Text) && string.IsNullOrEmpty(senhaEntry.Text))
                {
                    await DisplayAlert("ERRO", "Favor preencha os campos!", "Fechar");
                    matriculaEntry.Focus();
                    return;
                }

                if (string.IsNullOrEmpty(matriculaEntry.Text))
                {
                    await DisplayAlert("ERRO", "Informe uma matricula válida!", "Fechar");
                    matriculaEntry.Focus();
                    return;
                }

                if (string.IsNullOrEmpty(senhaEntry.Text))
                {
                    await DisplayAlert("ERRO", "Informe sua senha!", "Fechar");
                    senhaEntry.Focus();
                    return;
                }


                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("startAppResponse"))
                {
                    // `as` yields null when the cached value is missing or of another type, and
                    // that case falls through to a fresh fetch below.
                    response = Xamarin.Forms.Application.Current.Properties["startAppResponse"] as StartAppResponse;
                    if (response == null)
                    {
                        // VerificaStarApp runs on a pool thread; the outer await resumes on the
                        // page's context, so the DisplayAlert calls after it run on the UI thread.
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


                // If the response or its autorizado field is null, this throws
                // NullReferenceException, which the first catch turns into the generic error
                // alert.
                if (response.autorizado.Equals(Constants.NAO))
                {
                    await DisplayAlert("VERSÃO INVÁLIDA", "Existe uma versão mais recente do aplicativo esperando por você na loja, por favor atualize seu app.", "Fechar");
                    return;
                }

                // Logar is async void and not awaited, so this handler returns at once, and errors
                // inside Logar go to its own catch blocks rather than these.
                Logar();

            }
            catch (NullReferenceException x)
            {

                Console.Write(x.Message);
                await DisplayAlert("ERRO", "Ocorreu um erro inesperado ao tentar efetuar o login, verifique seus dados, sua conexão e tente novamente.", "Fechar");
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                await DisplayAlert("ERRO", "Ocorreu um erro inesperado ao tentar efetuar o login, verifique seus dados, sua conexão e tente novamente.", "Fechar");
            }

        }

        async void Logar()
        {
            carregandoIniciado();

            var platform = DeviceInfo.Platform;

            // The version label has its "Versão: " prefix stripped, so a label such as "Versão:
            // 1.2" is sent as "1.2"; SO carries the platform name, for example "Android".
            var httpContent = new StringContent(JsonConvert.SerializeObject(new LoginRequest
            {
                login = matriculaEntry.Text,
                senha = senhaEntry.Text,
                versao = Constants.VersaoApp.Replace("Versão: ", ""),
                SO = platform.ToString()
            }),
              System.Text.Encoding.UTF8, "application/json");

            var httpResponseString = string.Empty;


            try
            {
                var httpClient = new HttpClient();
                // The trailing slash matters: with base "…/api/", the relative route "Login"
                // resolves to "…/api/Login", while without it the "api" segment would be replaced.
                httpClient.BaseAddress = new Uri(response.url + "/api/");
                var apiRoute = "Login";

                var responseHttp = await httpClient.PostAsync(apiRoute, httpContent);

                // Any non-success status is reported as wrong credentials, whether the cause is
                // bad input or a server error.
                if (!responseHttp.IsSuccessStatusCode)
                {
                    carregandoCompleto();
                    await DisplayAlert("ERRO", "Usuário ou senha incorretos", "Fechar");
                    return;
                }

                httpResponseString = await responseHttp.Content.ReadAsStringAsync();

                var user = JsonConvert.DeserializeObject<Usuario>(httpResponseString);

                // A success HTTP status alone is not enough; the Sucess flag in the body decides
                // between the course flow and the error branch below.
                if (user.Sucess)
                {
                    // The user is stored before the courses are known; if there turn out to be
                    // none, the zero-course branch deletes that row and the session key again.
                    IsRemember(user);

                    //Busca os Cursos do Usuario
                    var json = JsonConvert.SerializeObject(new CursosRequest { matricula = matriculaEntry.Text });
                    var httpCursoContent = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                    var httpCursoResponseString = string.Empty;

                    // The cache is read again here and type-checked with `is`; only when it is
                    // absent or of the wrong type is a new response requested from
                    // StartAppService.
                    if (Xamarin.Forms.Application.Current.Properties.ContainsKey("startAppResponse") && Xamarin.Forms.Application.Current.Properties["startAppResponse"] is StartAppResponse)
                    {
                        response = Xamarin.Forms.Application.Current.Properties["startAppResponse"] as StartAppResponse;
                    }
                    else
                    {
                        var apiservice = new StartAppService();
                        response = await apiservice.GetStartAppResponse();
                    }

                    CursosResponse cursosResponse = new CursosResponse();
                    using (var handler = new HttpClientHandler())
                    {
                        // This reuses the earlier httpClient variable for a new client, which the
                        // using block disposes together with its handler.
                        using (httpClient = new HttpClient(handler))
                        {
                            httpClient.BaseAddress = new Uri(response.url + "/api/");
                            var route = "ListaCursosLogin";
                            var httpCursoResponse = await httpClient.PostAsync(route, httpCursoContent);

                            if (!httpCursoResponse.IsSuccessStatusCode)
                            {
                                carregandoCompleto();

                                await DisplayAlert("ERRO", "A matricula informada não possui cursos cadastrados, contactar a secretaria.", "Fechar");
                                return;
                            }

                            httpCursoResponseString = await httpCursoResponse.Content.ReadAsStringAsync();

                            // If the body deserializes to null, the Count checks below throw and
                            // the general catch shows the unexpected-error alert.
                            cursosResponse.Cursos = JsonConvert.DeserializeObject<List<CursoMenuViewResponse>>(httpCursoResponseString);
                        }
                    }

                    // The three Count checks cover more than one, exactly one and zero, so exactly
                    // one branch runs. Here the loading state is not reset because MainPage is
                    // replaced by the course picker.
                    if (cursosResponse.Cursos.Count > 1)
                    {
                        Xamarin.Forms.Application.Current.MainPage = new CursosPage(cursosResponse.Cursos);
                    }

                    if (cursosResponse.Cursos.Count == 1)
                    {
                        CursoAluno curso = new CursoAluno();
                        TopicosPorAlunoCurso topicos = new TopicosPorAlunoCurso();
                        List<FuncionalidadeMenu> funcionalidades = new List<FuncionalidadeMenu>();

                        // With Count == 1 this loop runs once; the course fields, topics and
                        // features all come from that single entry.
                        foreach (CursoMenuViewResponse _curso in cursosResponse.Cursos)
                        {
                            curso.Matricula = _curso.Matricula;
                            curso.CodAluno = _curso.CodAluno;
                            curso.CodCurso = _curso.CodCurso;
                            curso.CodEscola = _curso.CodEscola;
                            curso.CodCampus = _curso.CodCampus;
                            curso.Curso = _curso.Curso;
                            curso.Campus = _curso.Campus;
                            curso.CodCurriculo = _curso.CodCurriculo;
                            curso.CodTurno = _curso.CodTurno;
                            curso.Turno = _curso.Turno;
                            curso.CodStatus = _curso.CodStatus;
                            curso.LoginApp = _curso.LoginApp;

                            topicos = _curso.TopicosPorAlunoCurso;
                            // The topics table is emptied before the insert, so it holds only the
                            // topics of the course just logged in.
                            db.DeleteAll<TopicosPorAlunoCurso>();
                            db.Insert(topicos);

                            // The stored course is looked up by the user's registration; the
                            // course row is inserted only when none exists, but a log entry is
                            // written in both cases.
                            var cursoBanco = db.Table<CursoAluno>().Where(x => x.Matricula == user.Matricula).FirstOrDefault();

                            if (cursoBanco == null)
                            {
                                db.Insert(curso);
                                GeraLogCurso(curso);
                            }
                            else
                            {
                                GeraLogCurso(curso);
                            }

                            //INSERI AS FUNCIONALIDADES
                            // Old features are cleared first, like the topics above.
                            db.DeleteAll<FuncionalidadeMenu>();
                            foreach (FuncionalidadeMenu _funcionalidade in _curso.FuncionalidadesPorStatus)
                            {
                                _funcionalidade.Matricula = _curso.Matricula;
                                _funcionalidade.CodCurso = _curso.CodCurso;
                                db.Insert(_funcionalidade);
                                funcionalidades.Add(_funcionalidade);
                            }

                        }
                       
                        // The session entries are written after the database updates, so the pages
                        // under AppShell find the course and menu already in place.
                        SetUserSession(curso);

                        SetFuncionalidadesMenuSession(funcionalidades);

                        // The connection is disposed before navigation; nothing in this page
                        // reopens it.
                        db.Dispose();

                        //REDIRECIONA
                        Xamarin.Forms.Application.Current.MainPage = new AppShell(user);

                    }

                    if (cursosResponse.Cursos.Count == 0)
                    {
                        // Undoes IsRemember for a user with no active courses: the stored user row
                        // and both session keys are removed, so a later login starts fresh.
                        var userFalse = db.Table<Usuario>().Where(x => x.Matricula == user.Matricula).FirstOrDefault();


                        if (userFalse != null)
                        {
                            db.Delete(userFalse);
                        }


                        if (Application.Current.Properties.ContainsKey("cursoLogado"))
                        {
                            Application.Current.Properties.Remove("cursoLogado");
                        }

                        if (Application.Current.Properties.ContainsKey("usuarioLogado"))
                        {
                            Application.Current.Properties.Remove("usuarioLogado");
                        }

                        carregandoCompleto();

                        await DisplayAlert("CURSOS ATIVOS", "Você não possuí cursos ativos, entre em contato com a secretaria.", "Fechar");
                        return;
                    }

                }
                else
                {
                    // Error code "20" is shown as wrong credentials; any other code shows the
                    // server's own ErrorMessage.
                    if (user.ErrorCode == "20")
                    {
                        carregandoCompleto();

                        await DisplayAlert("ERRO", "Usuário ou senha incorretos", "Fechar");
                        return;
                    }
                    else
                    {
                        carregandoCompleto();

                        await DisplayAlert("ERRO", user.ErrorMessage, "Fechar");
                        return;
                    }

                }
            }
            catch (HttpRequestException ex)
            {
                // HttpRequestException covers network failures during either POST and gets a
                // connection-specific message; every other exception falls to the generic catch
                // below.
                Console.Write(ex.Message);
                carregandoCompleto();

                await DisplayAlert("CONEXÃO", "Você ficou sem conexão durante o login, verifique sua conexão com a internet e tente novamente.", "Fechar");
                return;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                carregandoCompleto();

                await DisplayAlert("ERRO", "Ocorreu um erro inesperado ao tentar efetuar o login, verifique seus dados, sua conexão e tente novamente.", "Fechar");
                return;
            }
        }

        /// <summary>
        /// Records one login event per call as a new row, stamped with local time from
        /// DateTime.Now.
        /// </summary>
        private void GeraLogCurso(CursoAluno curso)
        {
            var logSession = new LogSession();
            logSession.Id = curso.Id;
            logSession.Matricula = curso.Matricula;
            logSession.CodCurso = curso.CodCurso;
            logSession.CodCampus = curso.CodCampus;
            logSession.CodEscola = curso.CodEscola;
            logSession.dataLogin = DateTime.Now;
            db.Insert(logSession);
        }


        /// <summary>
        /// Acts only when no "usuarioLogado" key exists yet. It then stores the user in the session
        /// and inserts a database row only when none has that registration. When the key already
        /// exists, nothing is changed.
        /// </summary>
        private void IsRemember(Usuario user)
        {
            var dbUser = db.Table<Usuario>().Where(x => x.Matricula == user.Matricula).FirstOrDefault();

            if (!Application.Current.Properties.ContainsKey("usuarioLogado"))
            {
                Application.Current.Properties.Add("usuarioLogado", user);

                if (dbUser == null)
                {
                    db.Insert(user);
                }

            }
        }
        /// <summary>
        /// Builds the course session from the course's campus, course, school and registration
        /// codes. The old key is removed first because Properties.Add throws on a key that is
        /// already present; this makes the call a replace.
        /// </summary>
        private void SetUserSession(CursoAluno curso)
        {
            var userSession = new UserSession();
            userSession.CodCampus = curso.CodCampus;
            userSession.CodCurso = curso.CodCurso;
            userSession.CodEscola = curso.CodEscola;
            userSession.Matricula = curso.Matricula;

            if (Application.Current.Properties.ContainsKey("cursoLogado"))
                Application.Current.Properties.Remove("cursoLogado");

            Application.Current.Properties.Add("cursoLogado", userSession);

        }

        /// <summary>
        /// Wraps the inserted features in a FuncionalidadesSession and stores it under
        /// "funcionalidadesMenu", using the same remove-then-add replace as SetUserSession.
        /// </summary>
        private void SetFuncionalidadesMenuSession(List<FuncionalidadeMenu> funcionalidades)
        {
            var userSession = new FuncionalidadesSession();

            userSession.Funcionalidades = funcionalidades;

            if (Application.Current.Properties.ContainsKey("funcionalidadesMenu"))
                Application.Current.Properties.Remove("funcionalidadesMenu");


            Application.Current.Properties.Add("funcionalidadesMenu", userSession);
        }

        //LOADING ON BUTTON
        public void carregandoIniciado()
        {
            // Disabling both buttons keeps a second tap from starting another login, or opening
            // recovery, while a request is in flight.
            IsLoading = true;
            loginButton.IsEnabled = false;
            esqueciSenhaButton.IsEnabled = false;
        }

        public void carregandoCompleto()
        {
            // Every failure path in Logar calls this before its alert, so the form is usable again
            // once the message is dismissed.
            IsLoading = false;
            loginButton.IsEnabled = true;
            esqueciSenhaButton.IsEnabled = true;
        }

        private bool isLoading;

        public bool IsLoading
        {
            get { return isLoading; }

            set
            {
                // The change event is raised on every set, even when the value does not change.
                isLoading = value;

                RaisePropertyChanged("IsLoading");
            }
        }//END LOADING ON BUTTON

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string name)
        {
            // The null check lets the property change safely before anything has subscribed, as
            // happens when the constructor sets IsLoading before the binding context is assigned.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }


    }
}
