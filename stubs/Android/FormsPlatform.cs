// Stand-in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android): Forms.Init,
// FormsAppCompatActivity.LoadApplication, platform services, one UI loop with its
// SynchronizationContext, pages appearing and disappearing as they are shown, and alerts and
// action sheets that wait for the user's answer. It draws nothing: stubs/device prints the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The activity and bundle are ignored; the real Forms.Init uses the activity as the
        /// Android context, while here it only starts the simulated platform.
        /// </summary>
        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Platform.Android.Plataforma.Iniciar();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        /// Only stores the app and sends it Start; the real LoadApplication also creates the native
        /// renderers and shows the main page.
        /// </summary>
        protected void LoadApplication(Application application) => Plataforma.Carregar(application);
    }

    /// <summary>An alert or action sheet waiting for the user's answer.</summary>
    public class Alerta
    {
        internal Alerta(Page pagina, AlertArguments alerta, ActionSheetArguments opcoes)
        {
            Pagina = pagina;
            Dialogo = alerta;
            Opcoes = opcoes;
        }

        public Page Pagina { get; }
        public AlertArguments Dialogo { get; }
        public ActionSheetArguments Opcoes { get; }

        public string Titulo => Dialogo?.Title ?? Opcoes.Title;

        public IEnumerable<string> Botoes => Dialogo != null
            ? new[] { Dialogo.Accept, Dialogo.Cancel }.Where(b => b != null)
            : Opcoes.Buttons.Concat(new[] { Opcoes.Destruction, Opcoes.Cancel }).Where(b => b != null);

        public override string ToString() => Dialogo != null
            ? $"{Dialogo.Title}: {Dialogo.Message} [{string.Join(" | ", Botoes)}]"
            : $"{Opcoes.Title} [{string.Join(" | ", Botoes)}]";
    }

    public static class Plataforma
    {
        static readonly BlockingCollection<Action> fila = new BlockingCollection<Action>();
        static readonly ContextoUI contexto = new ContextoUI();
        static readonly object assinante = new object();
        static readonly List<Alerta> alertas = new List<Alerta>();
        static int abandonados;
        static List<Page> visiveis = new List<Page>();
        static Thread threadUI;
        static int executando;
        static bool iniciada;

        public static readonly Size TamanhoTela = new Size(411, 731);

        public static Application App { get; private set; }

        internal static Thread ThreadUI => threadUI;

        /// <summary>Async void methods running (started on the UI loop and not yet finished).</summary>
        public static int Pendentes => contexto.Operacoes;

        /// <summary>Exceptions that escaped to the UI loop: on a phone each one closes the app.</summary>
        public static ConcurrentQueue<Exception> Falhas { get; } = new ConcurrentQueue<Exception>();

        public static IReadOnlyList<Alerta> Alertas
        {
            get { lock (alertas) return alertas.ToList(); }
        }

        public static IReadOnlyList<Page> PaginasVisiveis => visiveis;

        static Plataforma()
        {
            threadUI = new Thread(Laco) { IsBackground = true, Name = "UI" };
            threadUI.Start();
        }

        public static void Iniciar()
        {
            if (iniciada)
                return;
            iniciada = true;
            // The phone's language: Portuguese (Brazil), for dates and money.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("pt-BR");
            Invocar(() => Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR"));
            Device.PlatformServices = new ServicosPlataforma();
            Device.Info = new InfoAparelho();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
            // Alerts and action sheets are recorded for Responder instead of being shown as
            // Android dialogs, and their awaiting code resumes only when Responder answers.
            MessagingCenter.Subscribe<Page, AlertArguments>(assinante, Page.AlertSignalName,
                (pagina, args) => { lock (alertas) alertas.Add(new Alerta(pagina, args, null)); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(assinante, Page.ActionSheetSignalName,
                (pagina, args) => { lock (alertas) alertas.Add(new Alerta(pagina, null, args)); });
        }

        internal static void Carregar(Application application)
        {
            // An app loaded again leaves the old one's dialogs unanswered: their waiting code never resumes.
            lock (alertas)
            {
                abandonados += alertas.Count;
                alertas.Clear();
            }
            visiveis = new List<Page>();
            App = application;
            application.SendStart();
        }

        static void Laco()
        {
            SynchronizationContext.SetSynchronizationContext(contexto);
            foreach (var acao in fila.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref executando, 1);
                try
                {
                    acao();
                    // Pages appear and disappear only when the queue has drained, whereas on a
                    // device renderers send these events as pages attach and detach.
                    if (fila.Count == 0)
                        AtualizarTela();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[exceção não tratada no laço da interface] " + e);
                    Falhas.Enqueue(e);
                }
                finally
                {
                    Interlocked.Exchange(ref executando, 0);
                }
            }
        }

        /// <summary>Queues work on the UI loop.</summary>
        public static void Executar(Action acao) => fila.Add(acao);

        /// <summary>Runs on the UI loop and waits for the result.</summary>
        public static T Invocar<T>(Func<T> funcao)
        {
            if (Thread.CurrentThread == threadUI)
                return funcao();
            var resultado = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Executar(() =>
            {
                try { resultado.SetResult(funcao()); }
                catch (Exception e) { resultado.SetException(e); }
            });
            return resultado.Task.GetAwaiter().GetResult();
        }

        public static void Invocar(Action acao) => Invocar(() => { acao(); return true; });

        static bool Ocioso()
        {
            int abertos;
            lock (alertas) abertos = alertas.Count + abandonados;
            return fila.Count == 0 && Volatile.Read(ref executando) == 0 && contexto.Operacoes <= abertos;
        }

        /// <summary>
        /// Waits until the app has nothing left to do: no queued work and no async work running,
        /// other than what waits for an open alert. False when the limit passes first.
        /// </summary>
        public static bool AguardarOcioso(TimeSpan limite)
        {
            var fim = DateTime.UtcNow + limite;
            int estavel = 0;
            while (DateTime.UtcNow < fim)
            {
                if (Ocioso())
                {
                    if (++estavel >= 5)
                        return true;
                }
                else
                    estavel = 0;
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>Answers the newest open alert or action sheet with one of its buttons.</summary>
        public static void Responder(string botao)
        {
            Alerta alerta;
            lock (alertas) alerta = alertas.LastOrDefault();
            if (alerta == null)
                throw new InvalidOperationException("Nenhum alerta aberto.");
            if (!alerta.Botoes.Contains(botao))
                throw new InvalidOperationException($"O alerta não tem o botão \"{botao}\".");
            lock (alertas) alertas.Remove(alerta);
            Executar(() =>
            {
                if (alerta.Dialogo != null)
                    alerta.Dialogo.SetResult(botao == alerta.Dialogo.Accept);
                else
                    alerta.Opcoes.SetResult(botao);
            });
        }

        /// <summary>The pages on screen, outermost first: modal or main page, then the shown child.</summary>
        public static List<Page> CadeiaVisivel()
        {
            var cadeia = new List<Page>();
            if (App?.MainPage == null)
                return cadeia;
            var modais = App.NavigationProxy.ModalStack;
            Adicionar(modais.Count > 0 ? modais[modais.Count - 1] : App.MainPage, cadeia);
            return cadeia;
        }

        static void Adicionar(Page pagina, List<Page> cadeia)
        {
            if (pagina == null)
                return;
            cadeia.Add(pagina);
            if (pagina is Shell shell)
            {
                var secao = shell.CurrentItem?.CurrentItem;
                var conteudo = secao?.CurrentItem;
                if (conteudo == null)
                    return;
                Page topo = ((IShellContentController)conteudo).GetOrCreateContent();
                var pilha = secao.Stack;
                if (pilha.Count > 1 && pilha[pilha.Count - 1] != null)
                    topo = pilha[pilha.Count - 1];
                var modais = secao.Navigation.ModalStack;
                if (modais.Count > 0)
                    topo = modais[modais.Count - 1];
                Adicionar(topo, cadeia);
            }
            else if (pagina is IPageContainer<Page> container)
                Adicionar(container.CurrentPage, cadeia);
        }

        /// <summary>Sends disappearing to pages no longer shown and appearing to newly shown ones.</summary>
        static void AtualizarTela()
        {
            for (int volta = 0; volta < 5; volta++)
            {
                var nova = CadeiaVisivel();
                if (nova.SequenceEqual(visiveis))
                    return;
                var antigas = visiveis;
                visiveis = nova;
                foreach (var pagina in antigas.AsEnumerable().Reverse().Where(p => !nova.Contains(p)))
                    pagina.SendDisappearing();
                foreach (var pagina in nova.Where(p => !antigas.Contains(p)))
                {
                    Habilitar(pagina);
                    try { pagina.Layout(new Rectangle(Point.Zero, TamanhoTela)); }
                    catch (Exception e) { Console.Error.WriteLine("[layout] " + e.Message); }
                    pagina.SendAppearing();
                }
            }
        }

        /// <summary>Every view of a shown page has its native side, as renderers give it on Android.</summary>
        static void Habilitar(Element elemento)
        {
            if (elemento is VisualElement visual)
            {
                if (elemento is Page pagina && !pagina.IsPlatformEnabled)
                    pagina.DescendantAdded += (s, e) => Habilitar(e.Element);
                visual.IsPlatformEnabled = true;
            }
            foreach (var filho in elemento.LogicalChildren)
                Habilitar(filho);
        }

        sealed class ContextoUI : SynchronizationContext
        {
            int operacoes;

            public int Operacoes => Volatile.Read(ref operacoes);

            public override void Post(SendOrPostCallback d, object state) => Executar(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Invocar(() => d(state));

            public override void OperationStarted() => Interlocked.Increment(ref operacoes);

            public override void OperationCompleted() => Interlocked.Decrement(ref operacoes);

            public override SynchronizationContext CreateCopy() => this;
        }

        sealed class RecursosSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class InfoAparelho : DeviceInfo
        {
            /// <summary>
            /// A fixed 411 by 731 unit screen at scale 2.625, where the real platform reads the
            /// device's display metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(TamanhoTela.Width * 2.625, TamanhoTela.Height * 2.625);
            public override Size ScaledScreenSize => TamanhoTela;
            public override double ScalingFactor => 2.625;
        }

        sealed class TickerUI : Ticker
        {
            Timer timer;

            /// <summary>
            /// Ticks every 16 ms from a thread-pool timer posted to the UI loop, rather than from
            /// Android's animator.
            /// </summary>
            protected override void EnableTimer()
                => timer = new Timer(_ => Executar(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>The app's private storage: a folder in the temporary directory.</summary>
        sealed class ArmazenamentoApp : IIsolatedStorageFile
        {
            /// <summary>
            /// Files go under the temporary directory rather than the app's private files folder.
            /// </summary>
            static readonly string raiz = Path.Combine(Path.GetTempPath(), "selbemex-armazenamento");

            static string Caminho(string caminho) => Path.Combine(raiz, caminho);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Caminho(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Caminho(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Caminho(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Caminho(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
                => Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
                => Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access, share));
        }

        sealed class ServicosPlataforma : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            public bool IsInvokeRequired => Thread.CurrentThread != threadUI;

            /// <summary>
            /// Always Light; the real platform follows the device's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Executar(action);

            public Ticker CreateTicker() => new TickerUI();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
                => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Caption: return 12;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new ArmazenamentoApp();

            /// <summary>
            /// Prints the address instead of starting an activity to open it, as the real platform
            /// does.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("[navegador] " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Executar(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }

            public void QuitApplication()
            {
            }

            /// <summary>A rough text size: 0.6 em per character, one line tall.</summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Estimates size from text length instead of measuring native views: a
                // 10-character Label at size 14 with no width limit gives 10 × 14 × 0.6 = 84 wide
                // by 14 × 1.4 = 19.6 tall; Buttons and Entries use size 14, and views without text
                // get 40 by 40.
                string texto = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
                double fonte = (view as Label)?.FontSize ?? 14;
                var tamanho = texto != null
                    ? new Size(Math.Min(texto.Length * fonte * 0.6, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint), fonte * 1.4)
                    : new Size(40, 40);
                return new SizeRequest(tamanho);
            }
        }
    }
}
