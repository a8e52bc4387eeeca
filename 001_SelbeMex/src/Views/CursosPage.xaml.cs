/*
 * Builds the course-choice step of login: server course responses are copied into local CursoAluno
 * records and their names fill a picker. Picking a course saves it to SQLite if it is not stored
 * yet, and puts a UserSession under "cursoLogado" in Application.Current.Properties. Entering then
 * reads that session back, so a course must be picked first. It finds the user, stores the chosen
 * course's menu features and topics in the database and the session, logs the login and swaps
 * MainPage for AppShell. If the session key is gone, every session key is cleared and the login
 * page comes back.
 */
using SelbeMex.Arguments;
using SelbeMex.Arguments.Session;
using SelbeMex.Models;
using SelbeMex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CursosPage : ContentPage
    {
        /// <summary>
        /// Local copies of the received courses; the picker selection is matched against these by
        /// course name.
        /// </summary>
        private List<CursoAluno> listCursos;
        /// <summary>
        /// The raw responses are kept because only they carry each course's features and topics,
        /// looked up by CodCurso on entry.
        /// </summary>
        private List<CursoMenuViewResponse> cursosRecebidos;
        private List<FuncionalidadeMenu> funcionalidades;
        private TopicosPorAlunoCurso topico;
        /// <summary>
        /// One connection, opened when the page is built and shared by every handler here.
        /// </summary>
        private SQLite.SQLiteConnection db = DbService.IniciarBanco();

        /// <summary>
        /// Starts as an empty record; Entrar checks its Matricula to tell whether a course was
        /// picked.
        /// </summary>
        private CursoAluno cursoSelecionado = new CursoAluno();

        public CursosPage(List<CursoMenuViewResponse> _cursos)
        {
            cursosRecebidos = _cursos;
            listCursos = new List<CursoAluno>();
            funcionalidades = new List<FuncionalidadeMenu>();
            topico = new TopicosPorAlunoCurso();

            // Copies the identifying and display fields of each response into a storable
            // CursoAluno.
            foreach (var curso in _cursos)
            {
                var cursoAluno = new CursoAluno();

                cursoAluno.Matricula = curso.Matricula;
                cursoAluno.CodAluno = curso.CodAluno;
                cursoAluno.CodCurso = curso.CodCurso;
                cursoAluno.CodEscola = curso.CodEscola;
                cursoAluno.CodCampus = curso.CodCampus;
                cursoAluno.Curso = curso.Curso;
                cursoAluno.Campus = curso.Campus;
                cursoAluno.CodCurriculo = curso.CodCurriculo;
                cursoAluno.CodTurno = curso.CodTurno;
                cursoAluno.Turno = curso.Turno;
                cursoAluno.CodStatus = curso.CodStatus;
                cursoAluno.LoginApp = curso.LoginApp;

                listCursos.Add(cursoAluno);
            }

            // Named XAML elements such as selectCursos are assigned inside InitializeComponent, so
            // they are configured only after this call.
            InitializeComponent();

            selectCursos.Title = "Escolha o curso";
            selectCursos.TextColor = Color.Gray;

            // Picker items follow the order of _cursos, but the selection handler finds the course
            // by name, not by index.
            foreach (var item in _cursos)
            {
                selectCursos.Items.Add(item.Curso);

                selectCursos.SetBinding(
                    Picker.SelectedIndexProperty,
                    item.CodCurso.ToString());
            }

            EntrarButton.Clicked += EntrarButton_Clicked;
            cancelButton.Clicked += CancelButton_Clicked;
        }

        private void EntrarButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Both a selection and the "cursoLogado" session written by the picker handler are
                // needed to go on.
                if (cursoSelecionado != null && cursoSelecionado.Matricula != null)
                {
                    if (Application.Current.Properties.ContainsKey("cursoLogado"))
                    {
                        var userSession = Application.Current.Properties["cursoLogado"] as UserSession;

                        // The session holds only keys, so the user row is fetched by Matricula; if
                        // it is not stored, the user object kept in the session is used.
                        var user = (from x in db.Table<Usuario>() where x.Matricula == userSession.Matricula select x).FirstOrDefault();

                        if (user == null)
                        {
                            user = Application.Current.Properties["usuarioLogado"] as Usuario;
                        }

                        // First response whose CodCurso matches the chosen course; later
                        // duplicates are ignored.
                        var cursoAluno = (from x in cursosRecebidos.Where(x => x.CodCurso == cursoSelecionado.CodCurso) select x).FirstOrDefault();

                        funcionalidades = cursoAluno.FuncionalidadesPorStatus;

                        SetFuncionalidadesMenuSession(funcionalidades);

                        // Old features are cleared first, like the topics below.
                        db.DeleteAll<FuncionalidadeMenu>();
                        foreach (var item in funcionalidades)
                        {
                            // Each feature is stamped with the student and course so the stored
                            // rows belong to this login.
                            item.Matricula = cursoSelecionado.Matricula;
                            item.CodCurso = cursoSelecionado.CodCurso;

                            db.Insert(item);
                        }

                        topico = cursoAluno.TopicosPorAlunoCurso;
                        
                        // Only one topic row is kept, the one for the chosen course.
                        db.DeleteAll<TopicosPorAlunoCurso>();
                        db.Insert(topico);

                        // The login log is written after the menu data is saved, just before
                        // leaving the page.
                        GeraLogCurso(cursoSelecionado);

                        // Replacing MainPage drops this page, so the user cannot navigate back to
                        // it.
                        Application.Current.MainPage = new AppShell(user);
                    }
                    else
                    {
                        // Every session key is cleared so the next login starts with no leftover
                        // course, user or menu.
                        if (Application.Current.Properties.ContainsKey("cursoLogado"))
                        {
                            Application.Current.Properties.Remove("cursoLogado");
                        }

                        if (Application.Current.Properties.ContainsKey("usuarioLogado"))
                        {
                            Application.Current.Properties.Remove("usuarioLogado");
                        }

                        if (Application.Current.Properties.ContainsKey("funcionalidadesMenu"))
                        {
                            Application.Current.Properties.Remove("funcionalidadesMenu");
                        }

                        Application.Current.MainPage = new LoginPage();
                        // The alert is raised on the new login page, since this page is no longer
                        // shown.
                        Application.Current.MainPage.DisplayAlert("ERRO", "Favor efetue o login novamente.", "FECHAR");
                        return;
                    }

                }
                else
                {
                    // Reached when no course has been picked yet.
                    DisplayAlert("ERRO", "Selecione um curso para continuar.", "FECHAR");
                }

            }
            catch (Exception exp)
            {
                // Any failure is written to the console and shown, and the user stays on this page.
                Console.Write(exp.Message);
                DisplayAlert("ERRO", "Ocorreu um erro inesperado ao tentar efetuar o login, verifique seus dados, sua conexão e tente novamente.", "FECHAR");
            }
        }

        /// <summary>
        /// Cancelling undoes the partial login, as a login with no active course does: the stored
        /// user and the session keys go, so the next sign-in, maybe another student's, starts clean.
        /// </summary>
        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            if (Application.Current.Properties.ContainsKey("usuarioLogado"))
            {
                // Removes the stored user row using the object kept in the session, then drops the
                // key.
                db.Delete(Application.Current.Properties["usuarioLogado"] as Usuario);
                Application.Current.Properties.Remove("usuarioLogado");
            }
            // Removing an absent key just returns false, so no check is needed.
            Application.Current.Properties.Remove("cursoLogado");
            Application.Current.MainPage = new LoginPage();
        }

        private void selectCursos_SelectedIndexChanged(object sender, EventArgs e)
        {
            string itemSelecionado = selectCursos.Items[selectCursos.SelectedIndex];

            // Names come from the same list, so a match exists; with two courses of the same name,
            // e.g. both "Direito", the first one wins.
            cursoSelecionado = listCursos.Where(x => x.Curso == itemSelecionado).First();

            // A stored course is identified by the triple of course, school and campus codes.
            var curso = db.Table<CursoAluno>().Where(x => x.CodCurso == cursoSelecionado.CodCurso && x.CodEscola == cursoSelecionado.CodEscola && x.CodCampus == cursoSelecionado.CodCampus).FirstOrDefault();

            if (curso == null || curso.CodCurso != cursoSelecionado.CodCurso)
            {
                // Only courses not yet stored are inserted, so picking the same course twice adds
                // one row.
                db.Insert(cursoSelecionado);
            }

            // The session is rewritten on every pick, so it always holds the latest choice.
            SetUserSession(cursoSelecionado);
        }

        private void GeraLogCurso(CursoAluno curso)
        {
            var logSession = new LogSession();

            logSession.Id = curso.Id;
            logSession.Matricula = curso.Matricula;
            logSession.CodCurso = curso.CodCurso;
            logSession.CodCampus = curso.CodCampus;
            logSession.CodEscola = curso.CodEscola;
            // Local device time of the login.
            logSession.dataLogin = DateTime.Now;

            db.Insert(logSession);
        }

        private void SetUserSession(CursoAluno curso)
        {
            var user = new UserSession();

            user.CodCampus = curso.CodCampus;
            user.CodCurso = curso.CodCurso;
            user.CodEscola = curso.CodEscola;
            user.Matricula = curso.Matricula;

            // Properties.Add throws on an existing key, hence the removal first.
            if (Application.Current.Properties.ContainsKey("cursoLogado"))
            {
                Application.Current.Properties.Remove("cursoLogado");
            }

            Application.Current.Properties.Add("cursoLogado", user);
        }

        private void SetFuncionalidadesMenuSession(List<FuncionalidadeMenu> funcionalidades)
        {
            var session = new FuncionalidadesSession();

            session.Funcionalidades = funcionalidades;

            // Same remove-then-add as the user session, since Add rejects a duplicate key.
            if (Application.Current.Properties.ContainsKey("funcionalidadesMenu"))
            {
                Application.Current.Properties.Remove("funcionalidadesMenu");
            }

            Application.Current.Properties.Add("funcionalidadesMenu", session);
        }
    }
}
