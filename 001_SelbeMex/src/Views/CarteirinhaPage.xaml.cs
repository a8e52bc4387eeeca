/*
 * Displays the logged-in student's ID card as a front and a back image, reading from a local
 * SQLite cache when it can and otherwise from a web API. The constructor builds the title bar and
 * finds the user, first as a stored Usuario row and then from the session. It then starts
 * GerarCarteira without awaiting it. GerarCarteira either decodes the cached base64 images or
 * posts to the API, shows the returned image URLs, downloads both images and inserts them as
 * base64 into the cache. Failures replace the app's MainPage with a new AppShell, and the tap
 * handlers slide the PageUp panel.
 */
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Util;
using Newtonsoft.Json;
using SQLite;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarteirinhaPage : ContentPage
    {
        #region Variables

        public SQLiteConnection Conexao { get; }
        string imgFrente = "";
        string imgVerso = "";
        /// <summary>
        /// The SQLite file sits in the personal documents folder, and GerarCarteira opens the same
        /// file again through a second connection when it saves.
        /// </summary>
        private static string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "appdb.db3");
        /// <summary>
        /// This connection opens with the page and serves both the Usuario lookup and the card
        /// cache lookup.
        /// </summary>
        private SQLiteConnection db = new SQLiteConnection(dbPath, true);
        CarteirinhaResponse carteirinha = new CarteirinhaResponse();
        Usuario user = new Usuario();
        CarteiraEstudante carteirinhaBD;
        //Requests
        CarteirinhaRequest carteirinhaRequest;

        bool popupOn;

        #endregion Variables

        public CarteirinhaPage()
        {
            InitializeComponent();
            try
            {
                var stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
                stackLayout.Children.Add(new Image { Source = "circle16.png" });
                stackLayout.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#fff"),
                    Text = "CARTEIRA DE ESTUDANTE",
                    FontFamily = Device.RuntimePlatform == "Android" ? "UVAvoz.ttf#UVAvoz" : "UVAvozk",
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Header, typeof(Label))
                });

                NavigationPage.SetTitleView(this, stackLayout);

                // A missing "usuarioLogado" key makes the dictionary indexer throw, and the catch
                // below turns that into an alert.
                var userSession = Xamarin.Forms.Application.Current.Properties["usuarioLogado"] as Usuario;
                // A stored row for the same Matricula is preferred, and the session object is used
                // only when no row matches.
                user = db.Table<Usuario>().Where(x => x.Matricula == userSession.Matricula).FirstOrDefault();

                if (user == null)
                {
                    user = Xamarin.Forms.Application.Current.Properties["usuarioLogado"] as Usuario;
                }


                carteirinhaRequest = new CarteirinhaRequest()
                {
                    Matricula = user.Matricula,
                    Token = user.Token
                };

                // GerarCarteira is async void and is not awaited, so this catch does not see
                // errors raised after its first await; GerarCarteira handles those itself.
                GerarCarteira(carteirinhaRequest);
                // The panel starts 1000 units above its place, and DownBlue_Tapped slides it down
                // to 0.
                PageUp.TranslationY = -1000;

            }
            catch (Exception)
            {
                DisplayAlert("Erro", "Ocorreu um erro ao carregar a carteira do estudante.\n Favor envie um feedback do erro em perfil.", "Fechar");
            }
        }


        async void GerarCarteira(CarteirinhaRequest carteirinhaRequest)
        {
            // A cached row with a non-empty Matricula skips the network request entirely.
            var carteiraBD = db.Table<CarteiraEstudante>().Where(x => x.Matricula == user.Matricula).FirstOrDefault();

            lblCarregando.IsVisible = true;
            lblCarregando.TextColor = Color.White;
            // The request is sent as the JSON body, and the Matricula is also repeated in the
            // query string.
            StringContent content = new StringContent(JsonConvert.SerializeObject(carteirinhaRequest), Encoding.UTF8, "application/json");
            var result = string.Empty;

            try
            {
                if (carteiraBD == null || string.IsNullOrEmpty(carteiraBD.Matricula))
                {
                    HttpClient client = new HttpClient();
                    client.BaseAddress = new Uri(Constants.CarteirinhaAPi);
                    var method = "GerarCarteiraEstudanteImg?sMatricula=" + user.Matricula;

                    HttpResponseMessage response = await client.PostAsync(method, content);
                    // On a non-success status the user sees an alert, and the card images stay
                    // empty.
                    if (!response.IsSuccessStatusCode)
                    {
                        lblCarregando.IsVisible = false;
                        await DisplayAlert("ERRO", "Ocorreu um erro ao recuperar sua carteirinha, entre em contato com a secretária.", "Fechar");
                        return;
                    }

                    result = await response.Content.ReadAsStringAsync();
                    carteirinha = JsonConvert.DeserializeObject<CarteirinhaResponse>(result);
                    if (carteirinha.Sucess)
                    {
                        // The remote URLs are shown at once, and the image bytes are downloaded
                        // afterwards only to fill the cache.
                        imgFrente = carteirinha.EnderecoImagemFront;
                        imgVerso = carteirinha.EnderecoImagemBack;
                        cFrente.Source = imgFrente;
                        cVerso.Source = imgVerso;

                        if (carteirinhaBD == null)
                        {
                            carteirinhaBD = new CarteiraEstudante();
                        }

                        // DownloadImageAsync yields null instead of throwing when a download
                        // fails.
                        var ImgFrente = await DownloadImageAsync(carteirinha.EnderecoImagemFront);
                        var ImgVerso = await DownloadImageAsync(carteirinha.EnderecoImagemBack);

                        carteirinhaBD.Matricula = carteirinha.Matricula;
                        carteirinhaBD.DataExpira = carteirinha.DataExpira;
                        carteirinhaBD.Criacao = DateTime.Now;

                        carteirinhaBD.EnderecoImagemFront = ConvertImage.ImageToBase64(ImgFrente);
                        carteirinhaBD.EnderecoImagemBack = ConvertImage.ImageToBase64(ImgVerso);

                        // The row is written through a short-lived connection to the same file,
                        // and Insert adds a new row each time this branch runs.
                        SQLiteConnection conexao = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "appdb.db3"), true);
                        conexao.Insert(carteirinhaBD);
                        conexao.Dispose();

                        lblCarregando.IsVisible = false;
                    }
                    else
                    {
                        var tokenIsNull = carteirinha.ErrorCode == "20";

                        // When the API answers without Sucess, whatever the ErrorCode, the page is
                        // replaced by a new AppShell for the user.
                        lblCarregando.IsVisible = false;
                        Xamarin.Forms.Application.Current.MainPage = new AppShell(user);
                        return;
                    }
                }
                else
                {
                    // Base64 decoding runs inside the stream factory when the image loads, not
                    // here, so bad data is not caught by this try.
                    ImageSource frenteImg = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(carteiraBD.EnderecoImagemFront)));
                    ImageSource versoImg = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(carteiraBD.EnderecoImagemBack)));

                    cFrente.Source = frenteImg;
                    cVerso.Source = versoImg;
                    lblCarregando.IsVisible = false;
                }
            }
            catch (Exception)
            {
                // Any exception during the request, parsing, download or save leads back to a
                // fresh AppShell.
                lblCarregando.IsVisible = false;
                Xamarin.Forms.Application.Current.MainPage = new AppShell(user);
            }
        }


        /// <summary>
        /// One client is shared by both image downloads, and its timeout comes from the constant
        /// below.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient()
        {
            Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds),
        };

        private const int _downloadImageTimeoutInSeconds = 15;

        /// <summary>
        /// The bytes are returned only for 200 OK; any other status, including other 2xx codes, and
        /// any exception such as a timeout give null.
        /// </summary>
        private async Task<byte[]> DownloadImageAsync(string imageUrl)
        {
            try
            {
                using (HttpResponseMessage httpResponse = await _httpClient.GetAsync(imageUrl))
                {
                    if (httpResponse.StatusCode != HttpStatusCode.OK)
                        return null;

                    return await httpResponse.Content.ReadAsByteArrayAsync();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }


        private async void UpWhite_Tapped(object sender, EventArgs e)
        {
            // The panel slides up by the page's height over 500 ms, moving it out of view above.
            await PageUp.TranslateTo(0, -Page.Height, 500, Easing.SinIn);
        }

        private async void DownBlue_Tapped(object sender, EventArgs e)
        {
            await PageUp.TranslateTo(0, 0, 500, Easing.SinIn);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back navigation, and the whole root page is
            // replaced instead.
            Xamarin.Forms.Application.Current.MainPage = new AppShell(user);
            return true;
        }

    }
}
