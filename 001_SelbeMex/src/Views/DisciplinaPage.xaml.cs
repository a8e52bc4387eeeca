/*
 * Builds the student's subjects page, which shows each enrolled subject as an accordion section
 * with its four grades and, for non-virtual courses, its attendance. Each time the page appears it
 * checks for internet, gets the start-up response that holds the API base URL, and then calls
 * GetDisciplinas. GetDisciplinas relies on MontarDisciplina to post the student's locally stored
 * course record to the API and read back the enrolled subjects. It then turns each subject into a
 * Grid. Any failure is shown to the user as an alert, and the method returns null instead of a
 * list. When the API returns no subjects, the app goes back to the main shell.
 */
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using SelbeMex.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisciplinaPage : ContentPage
    {
        /// <summary>
        /// Start-up data whose url is the base address for API calls. It is filled in OnAppearing
        /// and must be set before MontarDisciplina runs.
        /// </summary>
        private StartAppResponse response;
        private Toolbox toolbox;
        /// <summary>
        /// Local SQLite connection, opened when the page is created. It is used to look up the
        /// student's CursoAluno record and, when no subjects are returned, the stored Usuario.
        /// </summary>
        private SQLite.SQLiteConnection db = DbService.IniciarBanco();

        /// <summary> Metodo construtor. </summary>
        public DisciplinaPage()
        {
            InitializeComponent();
            // Placeholder until OnAppearing replaces it with the cached or freshly fetched
            // response.
            this.response = new StartAppResponse();
            this.toolbox = new Toolbox();
        }

        #region Eventos

        /// <summary> Evento ao aparecer tela. </summary>
        protected override async void OnAppearing()
        {

            // Without internet the method returns before Content is touched, so the page keeps
            // whatever content it already had.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("SEM INTERNET", "Necessário acesso a internet, favor verificar.", "Fechar");
                return;
            }

            // The cached response is reused when present. The `as` cast gives null if the stored
            // object is not a StartAppResponse.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("startAppResponse"))
                this.response = Xamarin.Forms.Application.Current.Properties["startAppResponse"] as StartAppResponse;
            else
                this.response = await toolbox.VerificaStarApp();

            // OnAppearing runs every time the page is shown, so the API request and the whole
            // layout are rebuilt on each visit.
            AccordionViewModel avm = new AccordionViewModel(await this.GetDisciplinas());


            // The generated accordion replaces the XAML content entirely.
            this.Content = new StackLayout
            {
                Children = { avm }
            };
        }

        #endregion

        #region Metodos

        /// <summary> Metodo para retornar as disciplinas e configurar os acordions. </summary>
        /// <returns>Lista de acordions</returns>
        public async Task<List<AccordionSource>> GetDisciplinas()
        {
            List<AccordionSource> vResult = new List<AccordionSource>();

            // Null here means the request failed and the user has already been alerted.
            var disciplinas = await this.MontarDisciplina();
            // MontarDisciplina already showed the error; the page stays empty.
            if (disciplinas == null)
                return null;

            // The session course only supplies the three keys. The full CursoAluno row, including
            // Turno, comes from the local database.
            var cursoSession = toolbox.VerifyCursoAluno();
            var curso = this.db.Table<CursoAluno>().Where(x => x.CodCurso == cursoSession.CodCurso && x.CodEscola == cursoSession.CodEscola && x.CodCampus == cursoSession.CodCampus).FirstOrDefault();

            if (disciplinas.Disciplinas.Count > 0)
            {
                foreach (var x in disciplinas.Disciplinas)
                {
                    // A missing grade is shown as "-". A present value is formatted by the
                    // nullable's ToString, which uses the current culture's number format.
                    string p1 = (x.NotaP1.HasValue) ? x.NotaP1.ToString() : "-";
                    string p2 = (x.NotaP2.HasValue) ? x.NotaP2.ToString() : "-";
                    string p3 = (x.NotaP3.HasValue) ? x.NotaP3.ToString() : "-";
                    string p4 = (x.NotaP4.HasValue) ? x.NotaP4.ToString() : "-";

                    string aulas = (x.NumAulasDadas.HasValue) ? x.NumAulasDadas.ToString() : "-";
                    string faltas = (x.NumFaltas.HasValue) ? x.NumFaltas.ToString() : "-";

                    // Layout per subject: rows 0–1 hold the four grades in a 2×2 grid, row 2 holds
                    // classes given and absences, and row 3 holds the absence bar spanning both
                    // columns. Rows 2 and 3 are only built when Turno is not "VIRTUAL".
                    var grid = new Grid();

                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    // Virtual courses get only the two grade rows, because no attendance block is
                    // added for them.
                    if (!curso.Turno.Equals("VIRTUAL"))
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                    // Absence indicator state: bar width (M), bar colour (C), warning text (T) and
                    // whether that text is visible (IV). These defaults apply when PercFaltas is
                    // below 1, giving a zero-width bar with no warning.
                    int percentageFaltasM = 0;
                    Color percentageFaltasC = Color.YellowGreen;
                    string percentageFaltasT = "";
                    bool percentageFaltasIV = false;

                    // A missing percentage is written back onto the item as 0, so the label below
                    // shows "0 %" instead of an empty value.
                    if (x.PercFaltas == null)
                        x.PercFaltas = 0;

                    // The four ranges do not overlap, so at most one block applies. For example, 7
                    // falls only in the 5–13 band, giving a 60-wide amber bar with the "avoid
                    // absences" warning. A value of 30 gives a 140-wide black bar marked failed
                    // for absences.
                    if (x.PercFaltas >= 1 && x.PercFaltas < 5)
                    {
                        percentageFaltasM = 20;
                        percentageFaltasC = Color.YellowGreen;
                    }
                    if (x.PercFaltas >= 5 && x.PercFaltas < 13)
                    {
                        percentageFaltasM = 60;
                        percentageFaltasC = Color.FromHex("f7c53d");
                        percentageFaltasT = "Evite faltas nesta disciplina";
                        percentageFaltasIV = true;
                    }
                    if (x.PercFaltas >= 13 && x.PercFaltas < 25)
                    {
                        percentageFaltasM = 100;
                        percentageFaltasC = Color.Red;
                        percentageFaltasT = "Atenção com suas faltas nesta disciplina";
                        percentageFaltasIV = true;
                    }
                    if (x.PercFaltas >= 25)
                    {
                        percentageFaltasM = 140;
                        percentageFaltasC = Color.Black;
                        percentageFaltasT = "Reprovado por faltas";
                        percentageFaltasIV = true;
                    }

                    // Each grade box pairs a caption with its value. Android needs the
                    // "file.ttf#Name" font form, while other platforms use the font name alone.
                    var n1 = new StackLayout()
                    {
                        Children = {
                            new Label { Text = "Nota 1", TextColor = Color.FromHex("#004c7f"), FontFamily = Device.RuntimePlatform == "Android" ? "FTN45.ttf#FTN45" : "FTN45", FontSize = 18, HorizontalOptions = LayoutOptions.Center },
                            new Label { Text = p1, TextColor = Color.FromHex("#004c7f"), FontFamily = Device.RuntimePlatform == "Android" ? "UVAvoz.ttf#UVAvoz" : "UVAvoz", FontSize = 26, HorizontalOptions = LayoutOptions.Center }
                        },
                        Padding = 10,
                        BackgroundColor = Color.FromHex("#ffd100")
                    };

                    var n2 = new StackLayout()
                    {
                        Children = {
                            new Label { Text = "Nota 2", TextColor = Color.FromHex("#004c7f"), FontFamily = Device.RuntimePlatform == "Android" ? "FTN45.ttf#FTN45" : "FTN45", FontSize = 18, HorizontalOptions = LayoutOptions.Center },
                            new Label { Text = p2, TextColor = Color.FromHex("#004c7f"), FontFamily = Device.RuntimePlatform == "Android" ? "UVAvoz.ttf#UVAvoz" : "UVAvoz", FontSize = 26, HorizontalOptions = LayoutOptions.Center }
                        },
                        Padding = 10,
                        BackgroundColor = Color.FromHex("#ffd100")
                    };

                    var n3 = new StackLayout()
                    {
                        Children = {
                            new Label { Text = "Nota 3", TextColor = Color.FromHex("#004c7f"), FontFamily = Device.RuntimePlatform == "Android" ? "FTN45.ttf#FTN45" : "FTN45", FontSize = 18, HorizontalOptions = LayoutOptions.Center },
                            new Label { Text = p3, TextColor = Color.FromHex("#004c7f"), FontFamily = Device.RuntimePlatform == "Android" ? "UVAvoz.ttf#UVAvoz" : "UVAvoz", FontSize = 26, HorizontalOptions = LayoutOptions.Center }
                        },
                        Padding = 10,
                        BackgroundColor = Color.FromHex("#ffd100")
                    };

                    var n4 = new StackLayout()
                    {
                        Children = {
                            new Label { Text = "Nota 4", TextColor = Color.FromHex("#004c7f"), FontFamily = Device.RuntimePlatform == "Android" ? "FTN45.ttf#FTN45" : "FTN45", FontSize = 18, HorizontalOptions = LayoutOptions.Center },
                            new Label { Text = p4, TextColor = Color.FromHex("#004c7f"), FontFamily = Device.RuntimePlatform == "Android" ? "UVAvoz.ttf#UVAvoz" : "UVAvoz", FontSize = 26, HorizontalOptions = LayoutOptions.Center }
                        },
                        Padding = 10,
                        BackgroundColor = Color.FromHex("#ffd100")
                    };

                    // Grid.Children.Add takes column first, then row, so n2 sits at column 1, row
                    // 0.
                    grid.Children.Add(n1, 0, 0);
                    grid.Children.Add(n2, 1, 0);
                    grid.Children.Add(n3, 0, 1);
                    grid.Children.Add(n4, 1, 1);

                    // Same Turno test as the row definitions above, so attendance widgets exist
                    // only where their row was planned.
                    if (!curso.Turno.Equals("VIRTUAL"))
                    {
                        var aD = new StackLayout()
                        {
                            Children = {
                            new Label { Text = "Aulas dadas", TextColor = Color.FromHex("#ffd100"), FontFamily = Device.RuntimePlatform == "Android" ? "FTN45.ttf#FTN45" : "FTN45", FontSize = 12, HorizontalOptions = LayoutOptions.Center },
                            new Label { Text = aulas, TextColor = Color.FromHex("#ffd100"), FontFamily = Device.RuntimePlatform == "Android" ? "UVAvoz.ttf#UVAvoz" : "UVAvoz", FontSize = 26, HorizontalOptions = LayoutOptions.Center }
                        },
                            Padding = 10,
                            BackgroundColor = Color.FromHex("#004c7f")
                        };

                        var nF = new StackLayout()
                        {
                            Children = {
                            new Label { Text = "Nº de faltas", TextColor = Color.FromHex("#ffd100"), FontFamily = Device.RuntimePlatform == "Android" ? "FTN45.ttf#FTN45" : "FTN45", FontSize = 12, HorizontalOptions = LayoutOptions.Center },
                            new Label { Text = faltas, TextColor = Color.FromHex("#ffd100"), FontFamily = Device.RuntimePlatform == "Android" ? "UVAvoz.ttf#UVAvoz" : "UVAvoz", FontSize = 26, HorizontalOptions = LayoutOptions.Center }
                        },
                            Padding = 10,
                            BackgroundColor = Color.FromHex("#004c7f")
                        };

                        grid.Children.Add(aD, 0, 2);
                        grid.Children.Add(nF, 1, 2);

                        // The bar's WidthRequest is the band width chosen above, not the raw
                        // percentage, so it grows in four steps rather than continuously.
                        var percent = new StackLayout()
                        {
                            Children =
                            {
                                new Label{Text = "PERCENTUAL DE FALTAS : "+x.PercFaltas.ToString()+" %", TextColor = Color.FromHex("#004c7f"),
                                    FontFamily = Device.RuntimePlatform == "Android" ? "FTN45.ttf#FTN45" : "FTN45", FontAttributes = FontAttributes.Bold, FontSize = 16 ,HorizontalOptions = LayoutOptions.Center,  VerticalOptions = LayoutOptions.Center },
                                new BoxView
                                {
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Center,
                                    HeightRequest = 5,
                                    WidthRequest = percentageFaltasM,
                                    Color = percentageFaltasC
                                },
                                new Label{Text = percentageFaltasT, IsVisible = percentageFaltasIV, HorizontalOptions = LayoutOptions.Center,
                                    FontFamily = Device.RuntimePlatform == "Android" ? "FTN45.ttf#FTN45" : "FTN45", FontSize = 14}
                            },
                            Padding = 10
                        };

                        grid.Children.Add(percent, 0, 3);
                        // Spanning both columns centres the percentage block under the two
                        // attendance boxes.
                        Grid.SetColumnSpan(percent, 2);
                    }



                    Color cor = Color.FromHex("dddddd");
                    Color corFont = Color.Black;
                    AccordionSource accordionSource = new AccordionSource
                    {
                        HeaderText = x.Disciplina,
                        HeaderTextColor = corFont,
                        HeaderBackGroundColor = cor,
                        ContentItems = grid
                    };

                    vResult.Add(accordionSource);
                }

                // Sections are sorted alphabetically by subject name after building, whatever
                // order the API returned.
                vResult = vResult.OrderBy(x => x.HeaderText).ToList();
                return vResult;
            }
            else
            {
                // An empty list from the API is treated as "no subjects registered": the user is
                // warned and sent back to the main shell.
                await DisplayAlert("ATENÇÃO", "Não existem disciplinas cadastradas. Entre em contato com a secretaria.", "Fechar");

                // The shell needs a user. The locally stored one is preferred, and the one kept in
                // application properties at login is the fallback.
                var usuario = db.Table<Usuario>().FirstOrDefault();

                if (usuario == null)
                {
                    usuario = Application.Current.Properties["usuarioLogado"] as Usuario;
                }

                Application.Current.MainPage = new AppShell(usuario);
                // Null is returned because MainPage has already been replaced.
                return null;
            }

        }

        /// <summary> Metodo para consultar as disciplinas matriculadas na API </summary>
        /// <returns>DisciplinasResponse</returns>
        private async Task<DisciplinasResponse> MontarDisciplina()
        {
            var cursoSession = toolbox.VerifyCursoAluno();

            var curso = this.db.Table<CursoAluno>().Where(x => x.CodCurso == cursoSession.CodCurso && x.CodEscola == cursoSession.CodEscola && x.CodCampus == cursoSession.CodCampus).FirstOrDefault();

            // The request body is the local CursoAluno record serialized as JSON. If no row
            // matched the session keys, the serialized body is the JSON null literal.
            var content = new StringContent(JsonConvert.SerializeObject(curso), Encoding.UTF8, "application/json");
            string result = string.Empty;
            try
            {
                var client = new HttpClient();
                // The trailing slash on the base address makes the relative url below resolve
                // under /api/ instead of replacing its last segment.
                client.BaseAddress = new Uri(response.url + "/api/");
                string url = "ListaDisciplinasMatriculadas?sCodigo_U=TORBELIA";
                var resp = await client.PostAsync(url, content);

                // Non-success status codes are reported with a generic message. The response body
                // is not read.
                if (!resp.IsSuccessStatusCode)
                {
                    await DisplayAlert("ERRO", "Erro de conexão, favor tente mais tarde.", "Fechar");
                    return null;
                }
                else
                {
                    result = await resp.Content.ReadAsStringAsync();
                    // The API returns a bare JSON array, which is wrapped here in a
                    // DisciplinasResponse so callers can read its Disciplinas list.
                    return new DisciplinasResponse { Disciplinas = JsonConvert.DeserializeObject<List<DisciplinaMatriculada>>(result) };
                }

            }
            catch (Exception er)
            {
                await DisplayAlert("ERRO", er.Message, "Fechar");
                return null;
            }
        }
        #endregion

    }
}
