/*
 * Builds a student dashboard page that, each time it appears, finds the server's start-up
 * response, loads banners and a partner list from that server with JSON POST requests, and fills a
 * toolbar from a static icon service. The page acts as its own binding source: OnAppearing fills
 * fields and collections first, then sets BindingContext so the XAML reads Banners, Toolbars,
 * CurrentToolbar and BannerFixos. The shared `response` field holds the server base URL, and
 * GetBanners and GetListaParceiros each look it up again from application properties or a new
 * start-app call when it is null. Tap handlers open browser links or push further pages. When no
 * start-up response can be found, Logout clears local SQLite tables, session properties and push
 * topics, then shows the login page.
 */
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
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
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Holds the server base URL (`url`) used to build every request on this page; OnAppearing
        /// sets it before GetBanners and GetListaParceiros read it.
        /// </summary>
        private StartAppResponse response;
        private Toolbox toolbox;

        #region Params Toolbar/Usual Services
        private ObservableCollection<Toolbar> _toolbar;
        private Toolbar _currentToolbar;
        private Usuario usuario;
        /// <summary>
        /// Created empty in the constructor; Logout unsubscribes one push topic for each of its
        /// non-empty fields.
        /// </summary>
        private TopicosPorAlunoCurso topicoAluno;
        /// <summary>
        /// Opened during field initialization, before the constructor body runs, and shared by
        /// Tapped_Toolbar and Logout.
        /// </summary>
        private SQLiteConnection db = DbService.IniciarBanco();
        #endregion

        /// <summary>
        /// GetBanners replaces this with a new collection on every call, so banners from an earlier
        /// appearance are discarded.
        /// </summary>
        public ObservableCollection<Banner> Banners { get; set; }

        public DashboardPage()
        {
            InitializeComponent();

            topicoAluno = new TopicosPorAlunoCurso();
            toolbox = new Toolbox();
            // Read once at construction; OnAppearing sends its Matricula for the partner list and
            // BtnLike_Clicked greets its NomeCompleto.
            usuario = toolbox.getUserDb();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // A cached response is used first; if the stored value is not a StartAppResponse,
                // `as` yields null and the page logs out below.
                if (Application.Current.Properties.ContainsKey("startAppResponse"))
                {
                    response = Application.Current.Properties["startAppResponse"] as StartAppResponse;
                }
                else
                    response = await toolbox.VerificaStarApp();

                // Without a start-up response there is no base URL, so the page alerts, logs out
                // and skips all loading.
                if (response == null)
                {
                    await this.DisplayAlert("LOGIN", "Estamos passando por momentos de instabilidade em nossos serviços.\nPor favor, tente mais tarde.", "Fechar");
                    Logout();
                    return;
                }
                
                // Filled before BindingContext is set, because BannerFixos raises no change
                // notification.
                bannerFixo = response.url + Constants.BANNER_FIXO;
                // Banners are awaited first, then the toolbar loads from the local service without
                // any network call.
                await GetBanners();
                LoadToolbar();

                // Replaces the DashboardViewModel declared in XAML, so every binding on the page
                // reads this page's properties. BannerFixos raises no change notification, so it is
                // filled before this assignment for the bindings to pick up its value.
                this.BindingContext = this;

                // GetListaParceiros returns an empty list on HTTP or exception failure, so this
                // Count check hides the area instead of throwing.
                List<ParceirosResponse> parceiros = await GetListaParceiros(usuario.Matricula);
                if (parceiros.Count > 0)
                {
                    VisibleContentSecondArea(true);
                    secondAreaName.Text = "NEWS";
                    // Example: 1 partner gives a height of 180 and 3 partners give 280; see
                    // verifyHeightList.
                    secondList.HeightRequest = verifyHeightList(parceiros.Count);
                    secondList.ItemsSource = parceiros.OrderBy(x => x.Posicao);
                }
                else
                    VisibleContentSecondArea(false);
            }
            catch (NullReferenceException ex)
            {
                // Both catch blocks only write the message to the console, so the page keeps
                // whatever was loaded before the failure.
                System.Console.Write(ex.Message);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        #region Likes
        private void BtnLike_Clicked(object sender, EventArgs e)
        {
            // The alert is not awaited; TratarNome formats the stored full name before it is
            // shown.
            this.DisplayAlert("Curtiu!", $"Obrigado, {toolbox.TratarNome(usuario.NomeCompleto)}! Seu like foi adicionado!", "Fechar");
        }
        #endregion

        #region Banner
        private async Task GetBanners()
        {
            try
            {
                // A new empty collection is announced before the request, so the banner list shows
                // nothing when offline or when the request fails.
                this.Banners = new ObservableCollection<Banner>();
                OnPropertyChanged("Banners");

                // With no internet access the method returns silently, leaving Banners empty and
                // showing no alert.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The request uses the user stored in application properties under
                    // "usuarioLogado", not the `usuario` field read from SQLite.
                    Usuario currentUser = Application.Current.Properties["usuarioLogado"] as Usuario;
                    string responseServices = string.Empty;
                    HttpClient client = new HttpClient();
                    var post = JsonConvert.SerializeObject(new BannerRequest { matricula = currentUser.Matricula });

                    var httpBannerContent = new StringContent(post, Encoding.UTF8, "application/json");
                    responseServices = string.Empty;

                    // Fallback chain: cached property first, then a start-app call on a
                    // thread-pool thread when the key is missing or holds null.
                    if (response == null)
                        if (Application.Current.Properties.ContainsKey("startAppResponse"))
                        {
                            response = Application.Current.Properties["startAppResponse"] as StartAppResponse;
                            if (response == null)
                                response = await Task.Run(async () => await toolbox.VerificaStarApp().ConfigureAwait(false));
                        }
                        else
                            response = await Task.Run(async () => await toolbox.VerificaStarApp().ConfigureAwait(false));

                    string url = response.url + "/api/ListaBanner";
                    var httpResponse = await client.PostAsync(url, httpBannerContent);

                    // A failed status shows an alert and returns, so Banners stays empty.
                    if (!httpResponse.IsSuccessStatusCode)
                    {
                        await this.DisplayAlert("ERRO", "Erro ao carregar banners, dê um feedback por favor.", "Fechar");
                        return;
                    }

                    responseServices = await httpResponse.Content.ReadAsStringAsync();

                    BannerResponse bannerResponse = new BannerResponse();
                    bannerResponse.Banners = JsonConvert.DeserializeObject<List<Banner>>(responseServices);

                    // Items are added one at a time to the bound collection, and each Add raises a
                    // collection change for the view.
                    foreach (Banner banner in bannerResponse.Banners)
                        Banners.Add(banner);
                }
            }
            catch (NullReferenceException ex)
            {
                System.Console.Write(ex.Message);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }
        #endregion

        #region Toolbar
        private void LoadToolbar()
        {
            try
            {
                // Icons are sorted ascending by Position and the first becomes CurrentToolbar; an
                // empty list makes Toolbars[0] throw, which the general catch writes to the
                // console.
                List<Toolbar> toolbars = MockToolbarService.Instance.GetIcons();

                toolbars = toolbars.OrderBy(x => x.Position).ToList();

                Toolbars = new ObservableCollection<Toolbar>(toolbars);
                CurrentToolbar = Toolbars[0];
            }
            catch (NullReferenceException ex)
            {
                System.Console.Write(ex);
            }
            catch (Exception ex)
            {
                System.Console.Write(ex);
            }
        }
        /// <summary>
        /// The setter raises a notification so the XAML rebinds when LoadToolbar assigns a new
        /// collection.
        /// </summary>
        public ObservableCollection<Toolbar> Toolbars
        {
            get => _toolbar;
            set
            {
                _toolbar = value;
                OnPropertyChanged("Toolbars");
            }
        }
        public Toolbar CurrentToolbar
        {
            get => _currentToolbar;
            set
            {
                _currentToolbar = value;
                this.OnPropertyChanged("CurrentToolbar");
            }
        }
        private async void Tapped_Toolbar(object sender, EventArgs e)
        {
            // The tapped Toolbar arrives as the gesture's command parameter.
            Toolbar item = (Toolbar)((TappedEventArgs)e).Parameter;
            // Reads the first stored user again from SQLite, separate from the field set in the
            // constructor.
            Usuario usuario = db.Table<Usuario>().FirstOrDefault();
            var platform = DeviceInfo.Platform;

            // Dispatch is by exact title text; a tapped item whose title matches no case does
            // nothing.
            switch (item.Title)
            {
                case "Renegocie suas dívidas":
                    {
                        // On Android the negotiation portal opens in the browser with the
                        // matrícula in the query string; other platforms push BlankPage with the
                        // item's Page value.
                        if (platform.ToString().Equals("Android"))
                            await Browser.OpenAsync(new Uri(Constants.URL_TORBELIA_PRODUCAO + "/PortalNegociacao/Login/SubscribeAPP" + "?matricula=" + usuario.Matricula + "&chave=YOUR_PORTAL_KEY"), BrowserLaunchMode.SystemPreferred);
                        else
                            await this.Navigation.PushAsync(new BlankPage(item.Page));
                    }
                    break;
                case "Pagamento em crédito":
                    {
                        await this.Navigation.PushAsync(new BlankPage(item.Page));
                    }
                    break;
                case "2ª via Boletos":
                    {
                        // Opens the financial statement page directly, without using item.Page.
                        await this.Navigation.PushAsync(new FichaFinanceiraPage());
                    }
                    break;
                case "Atendimento virtual":
                    {
                        await this.Navigation.PushAsync(new BlankPage(item.Page));
                    }
                    break;
            }
        }
       
        #endregion

        #region Recognizers
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Banner banner = (Banner)((TappedEventArgs)e).Parameter;

            string url = string.Empty;

            if (!string.IsNullOrEmpty(banner.Link))
                url += banner.Link.Contains("http://") || banner.Link.Contains("https://") ? banner.Link : "https://" + banner.Link;
            else
                url = Constants.URL_TORBELIA;

            await Browser.OpenAsync(new Uri(url), BrowserLaunchMode.SystemPreferred);
        }
        private async void TapGestureRecognizer_SecondArea(object sender, EventArgs e)
        {
            // The tapped partner is passed whole to ParceirosPage.
            ParceirosResponse parceiro = (ParceirosResponse)((TappedEventArgs)e).Parameter;
            await this.Navigation.PushAsync(new ParceirosPage(parceiro));
        }
        #endregion

        #region Methods
        /// <summary>
        /// The title label and the list are always shown or hidden together.
        /// </summary>
        private void VisibleContentSecondArea(bool isVisible)
        {
            secondAreaName.IsVisible = isVisible;
            secondList.IsVisible = isVisible;
        }
        private async Task<List<ParceirosResponse>> GetListaParceiros(string matricula)
        {
            // The request body is built before the try, so only the network and parsing steps fall
            // back to an empty list.
            var post = JsonConvert.SerializeObject(new ParceirosRequest { Matricula = matricula });
            var httpContent = new StringContent(post, Encoding.UTF8, "application/json");
            string resposta = string.Empty;

            try
            {
                HttpClient client = new HttpClient();
                if (response == null)
                    if (Application.Current.Properties.ContainsKey("startAppResponse"))
                    {
                        response = Application.Current.Properties["startAppResponse"] as StartAppResponse;
                        if (response == null)
                            response = await Task.Run(async () => await toolbox.VerificaStarApp().ConfigureAwait(false));
                    }
                    else
                        response = await Task.Run(async () => await toolbox.VerificaStarApp().ConfigureAwait(false));

                // The trailing slash on the base address makes the relative "ListaParceiros"
                // resolve to ".../api/ListaParceiros"; without it the "api" segment would be
                // replaced.
                client.BaseAddress = new Uri(response.url + "/api/");
                string url = "ListaParceiros";
                var httpResponse = await client.PostAsync(url, httpContent);

                if (!httpResponse.IsSuccessStatusCode)
                {
                    await DisplayAlert("ERRO", "Erro de conexão, favor tente mais tarde.", "Fechar");
                    // An empty list tells OnAppearing to hide the partner area.
                    return new List<ParceirosResponse>();
                }
                else
                {
                    resposta = await httpResponse.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<ParceirosResponse>>(resposta);
                }
            }
            catch (NullReferenceException ex)
            {
                System.Console.Write(ex.Message);
                return new List<ParceirosResponse>();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                return new List<ParceirosResponse>();
            }
        }

        /// <summary>
        /// Only an exact count of 1 gets the shorter 180 height; 0 or any larger count returns 280.
        /// </summary>
        private double verifyHeightList(int count)
        {
            if (count == 1)
                return 180;
            else
                return 280;
        }
        #endregion

        #region Loading
        /// <summary>
        /// carregandoIniciado and carregandoCompleto switch IsLoading on and off, and each change
        /// is announced through RaisePropertyChanged.
        /// </summary>
        public void carregandoIniciado()
        {
            IsLoading = true;
        }
        public void carregandoCompleto()
        {
            IsLoading = false;
        }
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }
        private bool isLoading;
        #endregion

        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Forwards to the page's inherited OnPropertyChanged, which notifies the bindings set up
        /// through BindingContext.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            OnPropertyChanged(name);
        }
        #endregion

        #region Banner Fixo
        private string bannerFixo;
        public string BannerFixos { get => bannerFixo; set => bannerFixo = value; }
        public async void clickBannerFixo(object sender, EventArgs e)
        {
            #region Openning app (LINK)
            string urlOpen = "www.university.example/";
            if (!urlOpen.Contains("http://") && !urlOpen.Contains("https://"))
                urlOpen = "https://" + urlOpen;
            await Browser.OpenAsync(new Uri(urlOpen), BrowserLaunchMode.SystemPreferred);
            #endregion
        }
        #endregion

        #region Logout
        /// <summary>
        /// Clears the session in order: local tables, application properties, push topics, then the
        /// root page.
        /// </summary>
        private async void Logout()
        {
            try
            {
                // Tables are cleared only when a Usuario row exists; otherwise they are left as
                // they are.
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

                // Removing a key that is absent does nothing, so this runs even when the session
                // was only partly created.
                if (App.Current.Properties != null)
                {
                    App.Current.Properties.Remove("usuarioLogado");
                    App.Current.Properties.Remove("cursoLogado");
                    App.Current.Properties.Remove("funcionalidadesMenu");
                    App.Current.Properties.Remove("startAppResponse");
                    App.Current.Properties.Remove("access_token_startAPP");
                    App.Current.Properties.Remove("access_token_methods");
                    App.Current.Properties.Remove("financeiroLinha");
                }

                if (topicoAluno != null)
                {
                    // Each topic name is Constants.INSTITUICAO followed by the field value,
                    // matching how a topic for that course, campus or mode is named.
                    if (!string.IsNullOrEmpty(topicoAluno.Curso))
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.Curso);

                    if (!string.IsNullOrEmpty(topicoAluno.Campus))
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.Campus);

                    if (!string.IsNullOrEmpty(topicoAluno.Modalidade))
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.Modalidade);

                    if (!string.IsNullOrEmpty(topicoAluno.TipoCurso))
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.TipoCurso);

                    if (!string.IsNullOrEmpty(topicoAluno.TipoCurso_Modalidade))
                        CrossFirebasePushNotification.Current.Unsubscribe(Constants.INSTITUICAO + topicoAluno.TipoCurso_Modalidade);
                }

                // Replacing MainPage discards the whole navigation stack, so back navigation
                // cannot return to the dashboard.
                Application.Current.MainPage = new LoginPage();
            }
            catch (Exception ex)
            {
                // On any failure the tables are cleared without the user check and the login page
                // is still shown, though application properties and push topics may remain.
                System.Console.Write(ex.Message);
                db.DeleteAll<Usuario>();
                db.DeleteAll<CursoAluno>();
                db.DeleteAll<CarteiraEstudante>();
                db.DeleteAll<FotoAluno>();
                db.DeleteAll<LogSession>();
                db.DeleteAll<FuncionalidadeMenu>();
                db.DeleteAll<TopicosPorAlunoCurso>();
                Application.Current.MainPage = new LoginPage();
            }
        }
        #endregion
    }
}
