/*
 * Shows a student's weekly class timetable as six tab lists, Monday (DiaSemana 2) through Saturday
 * (DiaSemana 7). Each time the page appears, OnAppearing checks for internet and takes the
 * start-up response from the application properties, or fetches it through the toolbox.
 * MontarQuadro then finds the current course in the local SQLite table, posts it as JSON to the
 * QuadroHorarios endpoint under that response's url, and sorts the returned entries into per-day
 * lists ordered by start time. Days with no classes get a single placeholder entry. IsLoading is
 * switched on around the request and raised through PropertyChanged, since the page is its own
 * BindingContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Services;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorariosPage : TabbedPage, System.ComponentModel.INotifyPropertyChanged
    {

        /// <summary>
        /// The per-day lists stay null until the first response that has entries, and each such
        /// response replaces them with new lists.
        /// </summary>
        public List<Horario> listSegunda;
        public List<Horario> listTerca;
        public List<Horario> listQuarta;
        public List<Horario> listQuinta;
        public List<Horario> listSexta;
        public List<Horario> listSabado;

        /// <summary>
        /// The connection is opened when the field is initialized, which happens before the
        /// constructor body runs, so MontarQuadro can query it at once.
        /// </summary>
        SQLiteConnection db = DbService.IniciarBanco();

        private Usuario userSession;
        private Usuario user;
        /// <summary>
        /// Holds the start-up data; OnAppearing replaces it, and its url is the base for the
        /// timetable request.
        /// </summary>
        StartAppResponse response = new StartAppResponse();

        SelbeMex.Util.Toolbox toolbox;

        bool isLoading;
        /// <summary>
        /// Setting this raises PropertyChanged on every assignment, including assignments that
        /// repeat the current value.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Hides the event inherited from the Forms base class. Because the class lists
        /// INotifyPropertyChanged again, subscribers that use the interface are mapped to this
        /// event, and RaisePropertyChanged raises only this one.
        /// </summary>
        public new event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string name)
        {
            // With no subscribers the event is null, and the check avoids invoking it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        public HorariosPage()
        {
            InitializeComponent();

            response = new StartAppResponse();
            toolbox = new Util.Toolbox();
            IsLoading = false;

            // The platform name is compared as a string; on iOS each day list gets a 60-unit top
            // margin and other platforms keep their default.
            if (Xamarin.Essentials.DeviceInfo.Platform.ToString().Equals("iOS"))
            {
                ListDiaSemana2.Margin = new Thickness(0, 60, 0, 0);
                ListDiaSemana3.Margin = new Thickness(0, 60, 0, 0);
                ListDiaSemana4.Margin = new Thickness(0, 60, 0, 0);
                ListDiaSemana5.Margin = new Thickness(0, 60, 0, 0);
                ListDiaSemana6.Margin = new Thickness(0, 60, 0, 0);
                ListDiaSemana7.Margin = new Thickness(0, 60, 0, 0);
            }

            BindingContext = this;

        }

        /// <summary>
        /// Runs on every appearance, so the timetable is requested again each time the user returns
        /// to the page. Exceptions reached here are only written to the console.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                // Only the full Internet access level passes; any other level shows the popup and
                // skips loading.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await NoInternetPopup();
                    return;
                }

                // A start-up response stored under this key in the application properties is
                // reused, so the toolbox is called only when the key is missing.
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("startAppResponse"))
                {
                    response = Xamarin.Forms.Application.Current.Properties["startAppResponse"] as StartAppResponse;
                }
                else
                {
                    response = await toolbox.VerificaStarApp();
                }

                // MontarQuadro is not awaited, so OnAppearing finishes before the request
                // completes; request failures are handled inside MontarQuadro.
                MontarQuadro();
            }
            catch (Exception er)
            {
                System.Console.Write(er.Message);
            }
        }

        async Task NoInternetPopup()
        {
            await DisplayAlert("Sem internet", "Necessário acesso a internet, favor verificar.", "Fechar");
        }

        /// <summary>
        /// Sets the loading flag, posts the course, and fills and binds the six day lists, or shows
        /// an alert; the loading flag is cleared on every exit from the try block.
        /// </summary>
        private async void MontarQuadro()
        {
            CursoAluno cursoSession = toolbox.VerifyCursoAluno();

            // Matches on course, school and campus together; when no row matches, FirstOrDefault
            // gives null, which is then serialized as the JSON literal null.
            CursoAluno cursoAluno = db.Table<CursoAluno>().Where(x => x.CodCurso == cursoSession.CodCurso && x.CodEscola == cursoSession.CodEscola && x.CodCampus == cursoSession.CodCampus).FirstOrDefault();

            HttpContent codCurso = new StringContent(JsonConvert.SerializeObject(cursoAluno), Encoding.UTF8, "application/json");

            string responseString = string.Empty;

            try
            {
                carregandoIniciado();

                HttpClient httpClient = new HttpClient();
                // The trailing slash makes the relative name "QuadroHorarios" resolve under
                // ".../api/"; without the slash, standard Uri resolution would replace the "api"
                // segment.
                httpClient.BaseAddress = new Uri(response.url + "/api/");

                var api = "QuadroHorarios";
                var httpPost = await httpClient.PostAsync(api, codCurso);

                // A non-success status ends the method after clearing the loading flag, and the
                // previous lists stay bound.
                if (!httpPost.IsSuccessStatusCode)
                {
                    carregandoCompleto();
                    await DisplayAlert("ERRO", "Erro de conexão, favor tente mais tarde.", "Fechar");
                    return;
                }

                responseString = await httpPost.Content.ReadAsStringAsync();

                HorariosResponse responseHorarios = new HorariosResponse();

                // The body is expected to be a JSON array of schedule entries; malformed JSON
                // throws and is handled by the catch below.
                responseHorarios.Horarios = JsonConvert.DeserializeObject<List<Horario>>(responseString);

                if (responseHorarios.Horarios.Count > 0)
                {

                    // New lists are created on each load, so entries from an earlier appearance
                    // are not duplicated.
                    listSegunda = new List<Horario>();
                    listTerca = new List<Horario>();
                    listQuarta = new List<Horario>();
                    listQuinta = new List<Horario>();
                    listSexta = new List<Horario>();
                    listSabado = new List<Horario>();

                    foreach (var horario in responseHorarios.Horarios)
                    {
                        // Real classes get the default font, a height of 40, and NoAula false with
                        // Elements true, the opposite of the placeholder flags below.
                        horario.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
                        horario.NoAula = false;
                        horario.Elements = true;
                        horario.HeightRequest = 40;

                        // Values 2 to 7 map to Monday through Saturday; any other value, such as 1
                        // or 8, is logged and the entry is dropped.
                        switch (horario.DiaSemana)
                        {
                            case 2:
                                listSegunda.Add(horario);
                                break;
                            case 3:
                                listTerca.Add(horario);
                                break;
                            case 4:
                                listQuarta.Add(horario);
                                break;
                            case 5:
                                listQuinta.Add(horario);
                                break;
                            case 6:
                                listSexta.Add(horario);
                                break;
                            case 7:
                                listSabado.Add(horario);
                                break;
                            default:
                                System.Console.WriteLine("Default case");
                                break;
                        }
                    }

                    // An empty day gets one placeholder row with a large font, a height of 80 and
                    // NoAula true. Each of the six days repeats the same block, so a change must
                    // be made in all six.
                    if (listSegunda.Count == 0)
                    {
                        Horario horarioAlert = new Horario();
                        horarioAlert.Disciplina = "Você não possui aulas registradas neste dia";
                        horarioAlert.ImgNoAula = "sun_64.png";
                        horarioAlert.NoAula = true;
                        horarioAlert.Elements = false;
                        horarioAlert.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                        horarioAlert.HeightRequest = 80;
                        listSegunda.Add(horarioAlert);
                    }

                    if (listTerca.Count == 0)
                    {
                        Horario horarioAlert = new Horario();
                        horarioAlert.Disciplina = "Você não possui aulas registradas neste dia";
                        horarioAlert.ImgNoAula = "sun_64.png";
                        horarioAlert.NoAula = true;
                        horarioAlert.Elements = false;
                        horarioAlert.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                        horarioAlert.HeightRequest = 80;
                        listTerca.Add(horarioAlert);
                    }

                    if (listQuarta.Count == 0)
                    {
                        Horario horarioAlert = new Horario();
                        horarioAlert.Disciplina = "Você não possui aulas registradas neste dia";
                        horarioAlert.ImgNoAula = "sun_64.png";
                        horarioAlert.NoAula = true;
                        horarioAlert.Elements = false;
                        horarioAlert.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                        horarioAlert.HeightRequest = 80;
                        listQuarta.Add(horarioAlert);
                    }

                    if (listQuinta.Count == 0)
                    {
                        Horario horarioAlert = new Horario();
                        horarioAlert.Disciplina = "Você não possui aulas registradas neste dia";
                        horarioAlert.ImgNoAula = "sun_64.png";
                        horarioAlert.NoAula = true;
                        horarioAlert.Elements = false;
                        horarioAlert.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                        horarioAlert.HeightRequest = 80;
                        listQuinta.Add(horarioAlert);
                    }

                    if (listSexta.Count == 0)
                    {
                        Horario horarioAlert = new Horario();
                        horarioAlert.Disciplina = "Você não possui aulas registradas neste dia";
                        horarioAlert.ImgNoAula = "sun_64.png";
                        horarioAlert.NoAula = true;
                        horarioAlert.Elements = false;
                        horarioAlert.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                        horarioAlert.HeightRequest = 80;
                        listSexta.Add(horarioAlert);
                    }

                    if (listSabado.Count == 0)
                    {
                        Horario horarioAlert = new Horario();
                        horarioAlert.Disciplina = "Você não possui aulas registradas neste dia";
                        horarioAlert.ImgNoAula = "sun_64.png";
                        horarioAlert.NoAula = true;
                        horarioAlert.Elements = false;
                        horarioAlert.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                        horarioAlert.HeightRequest = 80;
                        listSabado.Add(horarioAlert);
                    }

                    // OrderBy copies each list into a new one sorted by HoraInicial, and entries
                    // with equal start times keep their response order because OrderBy is stable.
                    ListDiaSemana2.ItemsSource = listSegunda.OrderBy(x => x.HoraInicial).ToList();
                    ListDiaSemana3.ItemsSource = listTerca.OrderBy(x => x.HoraInicial).ToList();
                    ListDiaSemana4.ItemsSource = listQuarta.OrderBy(x => x.HoraInicial).ToList();
                    ListDiaSemana5.ItemsSource = listQuinta.OrderBy(x => x.HoraInicial).ToList();
                    ListDiaSemana6.ItemsSource = listSexta.OrderBy(x => x.HoraInicial).ToList();
                    ListDiaSemana7.ItemsSource = listSabado.OrderBy(x => x.HoraInicial).ToList();

                    carregandoCompleto();
                }
                else
                {
                    // With an empty array the loading flag is cleared before the alert, and the
                    // page is then popped off the main page's navigation stack.
                    carregandoCompleto();
                    await DisplayAlert("ATENÇÃO", "Suas disciplinas não possuem horários definidos.", "Fechar");
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                }

            }
            catch (Exception)
            {
                carregandoCompleto();
                await DisplayAlert("ERRO", "error", "Fechar");
            }
        }

        /// <summary>
        /// Starts loading; paired with carregandoCompleto below, which ends it.
        /// </summary>
        public void carregandoIniciado()
        {
            IsLoading = true;
        }

        public void carregandoCompleto()
        {
            IsLoading = false;
        }
    }
}
