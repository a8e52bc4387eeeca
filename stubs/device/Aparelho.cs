// Stand-in for the phone's screen and touch, shared by the device console and the tests: starts
// the launcher activity, prints what the shown page holds (lists through their own templates),
// and turns commands into the touches and keys a user would make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Android.App;
using Firebase.Messaging;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Carrossel = PanCardView.CarouselView;

namespace Dispositivo
{
    public static class Aparelho
    {
        public static TimeSpan Limite { get; set; } = TimeSpan.FromSeconds(30);

        static readonly ConditionalWeakTable<VisualElement, Dictionary<object, View>> linhas = new ConditionalWeakTable<VisualElement, Dictionary<object, View>>();
        static int notificacoesVistas, enderecosVistos, falhasVistas;
        // Android keeps the messaging service alive between messages; a new start makes a new one.
        static FirebaseMessagingService servico;

        /// <summary>Starts the app as Android does: the launcher activity, then OnCreate.</summary>
        public static string Ligar()
        {
            var tipo = typeof(SelbeMex.Droid.MainActivity).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            // These counters mark what earlier runs left in the shared lists, so Tela reports only
            // the notifications, browser openings and failures that come after this start, unlike
            // a phone, whose notification shade keeps older entries until they are dismissed.
            notificacoesVistas = NotificationManager.Shown.Count;
            enderecosVistos = Browser.Abertos.Count;
            falhasVistas = Plataforma.Falhas.Count;
            servico = null;
            Plataforma.Executar(() => ((Activity)Activator.CreateInstance(tipo)).PerformCreate(null));
            return Aguardar();
        }

        /// <summary>Waits until the app is idle, then returns the screen.</summary>
        public static string Aguardar()
        {
            if (!Plataforma.AguardarOcioso(Limite))
                Console.Error.WriteLine("[aparelho] o app não ficou ocioso no tempo limite");
            return Tela();
        }

        /// <summary>Runs one command line and returns the screen once the app is idle.</summary>
        public static string Comando(string linha)
        {
            try
            {
                Executar(linha.Trim());
            }
            catch (Exception e)
            {
                // An error from the command, unwrapped when it comes through a reflection call,
                // shows as one line starting with "!" above the screen, and the session carries
                // on.
                return "! " + (e is TargetInvocationException t ? t.InnerException : e).Message + "\n" + Aguardar();
            }
            return Aguardar();
        }

        static void Executar(string linha)
        {
            var partes = linha.Split(new[] { ' ' }, 2);
            string resto = partes.Length > 1 ? partes[1] : "";
            string[] dois = resto.Split(new[] { ' ' }, 2);
            string primeiro = dois[0], segundo = dois.Length > 1 ? dois[1] : "";
            switch (partes[0])
            {
                case "type": Plataforma.Invocar(() => Digitar(primeiro, segundo)); break;
                case "tap": Plataforma.Invocar(() => Tocar(resto)); break;
                case "pick": Plataforma.Invocar(() => Escolher(primeiro, segundo)); break;
                case "item": Plataforma.Invocar(() => TocarLinha(primeiro, int.Parse(segundo))); break;
                case "back": Plataforma.Invocar(Voltar); break;
                case "answer": Plataforma.Responder(resto); break;
                case "network":
                    Connectivity.NetworkAccess = resto == "off" ? NetworkAccess.None : NetworkAccess.Internet;
                    break;
                case "push": Push(resto); break;
                case "topics":
                    Console.WriteLine("Tópicos: " + string.Join(", ", CrossFirebasePushNotification.Current.SubscribedTopics));
                    break;
                default: throw new InvalidOperationException("Comando desconhecido: " + partes[0]);
            }
        }

        /// <summary>A Firebase data message, handed to the service registered for MESSAGING_EVENT.</summary>
        static void Push(string argumentos)
        {
            var dados = new Dictionary<string, string>();
            // Each key=value pair becomes a data entry with underscores turned into spaces, so
            // "push id=7 title=Olá_mundo" sends message id 7 and title "Olá mundo"; a pair with no
            // "=" makes Substring throw.
            foreach (var par in argumentos.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                int igual = par.IndexOf('=');
                dados[par.Substring(0, igual)] = par.Substring(igual + 1).Replace('_', ' ');
            }
            dados.TryGetValue("id", out var id);
            dados.Remove("id");
            var tipo = typeof(SelbeMex.Droid.MainActivity).Assembly.GetTypes().First(t =>
                t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains("com.google.firebase.MESSAGING_EVENT")));
            // The service is made once per start and reused for later pushes; Ligar clears it.
            servico = servico ?? (FirebaseMessagingService)Activator.CreateInstance(tipo);
            Plataforma.Executar(() => servico.OnMessageReceived(new RemoteMessage(id ?? Guid.NewGuid().ToString("N"), dados)));
        }

        // ---- o que está na tela ----

        static Page Folha => Plataforma.CadeiaVisivel().LastOrDefault();

        static void Bloqueado()
        {
            if (Plataforma.Alertas.Count > 0)
                throw new InvalidOperationException("Há um alerta aberto: responda com answer.");
        }

        /// <summary>The visible elements under an element, lists' rows included, in screen order.</summary>
        public static IEnumerable<Element> Visiveis(Element raiz)
        {
            if (raiz is VisualElement ve && !ve.IsVisible)
                yield break;
            yield return raiz;
            IEnumerable<Element> filhos;
            switch (raiz)
            {
                case var lista when EhLista(lista):
                    filhos = Linhas(lista).Select(l => l.Value);
                    break;
                case ContentPage pagina:
                    filhos = new[] { pagina.Content };
                    break;
                default:
                    filhos = raiz.LogicalChildren;
                    break;
            }
            foreach (var filho in filhos.Where(f => f != null))
                foreach (var e in Visiveis(filho))
                    yield return e;
        }

        /// <summary>
        /// The rows of a list with their items: a ListView's cells, or for a collection or carousel
        /// one view per item made from the list's own template.
        /// </summary>
        static List<KeyValuePair<object, Element>> Linhas(Element lista)
        {
            if (lista is ListView lv)
                return ((ITemplatedItemsView<Cell>)lv).TemplatedItems.Cast<Cell>()
                    .Select(c => new KeyValuePair<object, Element>(c.BindingContext, c is ViewCell vc ? vc.View : c)).ToList();
            var (fonte, modelo) = lista is Carrossel c ? (c.ItemsSource, c.ItemTemplate) : (((ItemsView)lista).ItemsSource, ((ItemsView)lista).ItemTemplate);
            var cache = linhas.GetOrCreateValue((VisualElement)lista);
            var resultado = new List<KeyValuePair<object, Element>>();
            if (fonte == null || modelo == null)
                return resultado;
            foreach (var item in fonte)
            {
                if (!cache.TryGetValue(item, out var linha))
                {
                    var selecionado = modelo is DataTemplateSelector seletor ? seletor.SelectTemplate(item, lista) : modelo;
                    linha = (View)selecionado.CreateContent();
                    linha.BindingContext = item;
                    // Each item's view is built once from the template and kept per list, so a row
                    // view, and anything set in it, lasts as long as the list does instead of
                    // being recycled.
                    cache[item] = linha;
                }
                resultado.Add(new KeyValuePair<object, Element>(item, linha));
            }
            return resultado;
        }

        static string Nome(Element e)
        {
            if (!string.IsNullOrEmpty(e.StyleId))
                return e.StyleId;
            for (Element p = e; p != null; p = p.Parent)
            {
                if (Xamarin.Forms.Internals.NameScope.GetNameScope(p) is Xamarin.Forms.Internals.NameScope escopo)
                {
                    var nomes = typeof(Xamarin.Forms.Internals.NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(escopo) as IDictionary<string, object>;
                    var nome = nomes?.FirstOrDefault(par => par.Value == e).Key;
                    if (nome != null)
                        return nome;
                }
            }
            return null;
        }

        static string Fonte(ImageSource fonte)
        {
            switch (fonte)
            {
                case FileImageSource arquivo: return arquivo.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case StreamImageSource stream:
                    // The image stream is read to its end only to print its size; nothing is
                    // decoded.
                    using (var s = stream.Stream(System.Threading.CancellationToken.None).Result)
                    {
                        var memoria = new System.IO.MemoryStream();
                        s.CopyTo(memoria);
                        return $"(imagem guardada, {memoria.Length} bytes)";
                    }
                default: return null;
            }
        }

        static string Texto(Label label) => label.FormattedText != null
            ? string.Concat(label.FormattedText.Spans.Select(s => s.Text))
            : label.Text;

        /// <summary>One element as a line of the screen, or null for what shows nothing.</summary>
        static string Descrever(Element e)
        {
            string nome = Nome(e);
            string n = nome != null ? " " + nome : "";
            switch (e)
            {
                case Label l when !string.IsNullOrEmpty(Texto(l)): return Texto(l);
                // A password field shows one asterisk per character, where Android shows dots.
                case Entry en: return $"Entry{n}: \"{(en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text)}\" ({en.Placeholder})";
                case Button b: return $"Button{n}: [{(string.IsNullOrEmpty(b.Text) && b.ImageSource != null ? Fonte(b.ImageSource) : b.Text)}]" + (b.IsEnabled ? "" : " (desativado)");
                case ImageButton ib: return $"ImageButton{n}: [{Fonte(ib.Source)}]";
                case Picker p: return $"Picker{n}: {(p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : "(" + p.Title + ")")} {{{string.Join(" | ", p.Items)}}}";
                case Image i when !string.IsNullOrEmpty(Fonte(i.Source)): return $"Image{n}: {Fonte(i.Source)}";
                case WebView w: return $"WebView{n}: " + (w.Source is HtmlWebViewSource h ? h.Html : (w.Source as UrlWebViewSource)?.Url);
                case ActivityIndicator a when a.IsRunning: return "(carregando...)";
                case BoxView bx when bx.Color != Color.Default && bx.WidthRequest > 0: return $"Barra: {bx.WidthRequest} {bx.Color.ToHex()}";
                case TextCell tc: return tc.Text + (string.IsNullOrEmpty(tc.Detail) ? "" : " - " + tc.Detail);
                default: return null;
            }
        }

        static bool EhLista(Element e) => e is ListView || e is ItemsView || e is Carrossel;

        static string NomeLista(Element lista, List<Element> listas)
            => Nome(lista) ?? "lista" + (listas.IndexOf(lista) + 1);

        static void Escrever(Element raiz, StringBuilder tela)
        {
            var listas = Visiveis(raiz).Where(EhLista).ToList();
            Escrever(raiz, tela, listas, "");
        }

        static void Escrever(Element e, StringBuilder tela, List<Element> listas, string recuo)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                return;
            if (EhLista(e))
            {
                var altura = ((VisualElement)e).HeightRequest;
                tela.AppendLine($"{recuo}Lista {NomeLista(e, listas)}" + (altura > 0 ? $" (altura {altura})" : "") + ":");
                int i = 0;
                foreach (var linha in Linhas(e))
                {
                    var textos = Visiveis(linha.Value).Select(Descrever).Where(t => t != null);
                    tela.AppendLine($"{recuo}  [{++i}] {string.Join(" | ", textos)}");
                }
                if (e is Carrossel carrossel)
                    foreach (var filho in carrossel.Children)
                        Escrever(filho, tela, listas, recuo);
                return;
            }
            if (Tocavel(e) != null && (e is Layout || e is ContentView))
            {
                var cor = ((VisualElement)e).BackgroundColor;
                tela.AppendLine($"{recuo}Botão: {string.Join(" | ", Visiveis(e).Skip(1).Select(Descrever).Where(t => t != null))}"
                    + (cor != Color.Default ? $" (cor {cor.ToHex()})" : ""));
                return;
            }
            var linhaTexto = Descrever(e);
            if (linhaTexto != null)
                tela.AppendLine(recuo + linhaTexto + (Tocavel(e) != null ? " (tocável)" : "")
                    + (ForaDaTela(e) ? $" (fora da tela, deslocada {Math.Round(Deslocamento(e))})" : ""));
            IEnumerable<Element> filhos = e is ContentPage p ? new[] { p.Content } : e.LogicalChildren;
            foreach (var filho in filhos.Where(f => f != null))
                Escrever(filho, tela, listas, recuo);
        }

        /// <summary>How far an element and its parents are moved up or down (TranslationY).</summary>
        static double Deslocamento(Element e)
        {
            double y = 0;
            for (var p = e as VisualElement; p != null; p = p.Parent as VisualElement)
                y += p.TranslationY;
            return y;
        }

        /// <summary>
        /// Unlike a real screen, which clips by laid-out bounds, only the summed TranslationY
        /// counts here: with a height of 800, an element moved by -800 is off screen and can't be
        /// touched, while horizontal moves, scrolling and layout position are ignored.
        /// </summary>
        static bool ForaDaTela(Element e) => Math.Abs(Math.Round(Deslocamento(e))) >= Plataforma.TamanhoTela.Height;

        static TapGestureRecognizer Tocavel(Element e)
            => (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

        static string Titulo(Page pagina)
        {
            var vista = Shell.GetTitleView(pagina) ?? NavigationPage.GetTitleView(pagina);
            if (vista != null)
            {
                var textos = Visiveis(vista).OfType<Label>().Select(Texto).Where(t => !string.IsNullOrEmpty(t));
                if (textos.Any())
                    return string.Join(" ", textos);
            }
            return string.IsNullOrEmpty(pagina.Title) ? pagina.GetType().Name : pagina.Title;
        }

        /// <summary>The screen as text: title, tabs, flyout, the shown page, then alerts, notifications and browser.</summary>
        public static string Tela() => Plataforma.Invocar(() =>
        {
            var tela = new StringBuilder();
            var cadeia = Plataforma.CadeiaVisivel();
            if (cadeia.Count == 0)
                return "(tela vazia)";
            var folha = cadeia.Last();
            var pai = cadeia.Count > 1 ? cadeia[cadeia.Count - 2] : null;
            tela.AppendLine($"==== {(pai is TabbedPage ? Titulo(pai) : Titulo(folha))} ====");
            if (cadeia[0] is Shell shell)
            {
                var secoes = shell.CurrentItem?.Items;
                if (secoes != null)
                    tela.AppendLine("Abas: " + string.Join(" | ", secoes.Select(s =>
                        (s == shell.CurrentItem.CurrentItem ? "[" + s.Title + "]" : s.Title) + (s.CurrentItem?.IsEnabled == false ? " (desativada)" : ""))));
                var controle = (IShellController)shell;
                if (controle.FlyoutHeader != null)
                    tela.AppendLine("Menu, cabeçalho: " + string.Join(" | ", Visiveis(controle.FlyoutHeader).Select(Descrever).Where(t => t != null)));
                tela.AppendLine("Menu: " + string.Join(" | ", EntradasMenu(shell).Select(m => m.Text + (m.IsEnabled ? "" : " (desativado)"))));
            }
            if (pai is TabbedPage abas)
                tela.AppendLine("Abas: " + string.Join(" | ", abas.Children.Select(c => c == abas.CurrentPage ? "[" + c.Title + "]" : c.Title)));
            Escrever(folha, tela);
            foreach (var alerta in Plataforma.Alertas)
                tela.AppendLine("ALERTA " + alerta);
            var notificacoes = NotificationManager.Shown.Skip(notificacoesVistas).ToList();
            notificacoesVistas += notificacoes.Count;
            foreach (var n in notificacoes)
                tela.AppendLine($"NOTIFICAÇÃO: {n.Value.Title} - {n.Value.Text}" + (n.Value.Picture != null ? " (com imagem)" : ""));
            List<Uri> enderecos;
            lock (Browser.Abertos) enderecos = Browser.Abertos.Skip(enderecosVistos).ToList();
            enderecosVistos += enderecos.Count;
            foreach (var endereco in enderecos)
                tela.AppendLine("NAVEGADOR: " + endereco);
            foreach (var falha in Plataforma.Falhas.Skip(falhasVistas))
                tela.AppendLine("O APP PAROU: " + falha.GetType().Name + ": " + falha.Message);
            falhasVistas = Plataforma.Falhas.Count;
            return tela.ToString().TrimEnd();
        });

        static IEnumerable<MenuItem> EntradasMenu(Shell shell)
            => ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(g => g)
                .Select(e => e as MenuItem ?? e.GetType().GetProperty("MenuItem")?.GetValue(e) as MenuItem)
                .Where(m => m != null);

        // ---- toques e teclas ----

        static IEnumerable<Element> NaTela()
        {
            var folha = Folha;
            var titulo = Shell.GetTitleView(folha) ?? NavigationPage.GetTitleView(folha);
            return Visiveis(folha).Concat(titulo != null ? Visiveis(titulo) : Enumerable.Empty<Element>()).Where(e => !ForaDaTela(e));
        }

        static T Achar<T>(string nome) where T : Element
            => NaTela().OfType<T>().FirstOrDefault(e => Nome(e) == nome)
               ?? throw new InvalidOperationException($"Nada chamado \"{nome}\" na tela.");

        static void Digitar(string nome, string texto)
        {
            Bloqueado();
            var campo = NaTela().OfType<InputView>().FirstOrDefault(e => Nome(e) == nome || (e as Entry)?.Placeholder == nome)
                ?? throw new InvalidOperationException($"Nenhum campo \"{nome}\" na tela.");
            if (!campo.IsEnabled)
                throw new InvalidOperationException($"O campo \"{nome}\" está desativado.");
            campo.Text = texto;
        }

        static void Escolher(string nome, string texto)
        {
            Bloqueado();
            var picker = Achar<Picker>(nome);
            int indice = picker.Items.IndexOf(texto);
            if (indice < 0)
                throw new InvalidOperationException($"\"{texto}\" não está entre as opções.");
            picker.SelectedIndex = indice;
        }

        /// <summary>
        /// Targets are matched by name, text or image source in screen order, not by position, so
        /// the first match wins where a phone would hit whatever lies on top.
        /// </summary>
        static void Tocar(string alvo)
        {
            Bloqueado();
            var elementos = NaTela().ToList();
            foreach (var e in elementos)
            {
                if (e is Button b && (Nome(b) == alvo || b.Text == alvo || (b.ImageSource != null && Fonte(b.ImageSource) == alvo)))
                {
                    if (!b.IsEnabled) throw new InvalidOperationException($"\"{alvo}\" está desativado.");
                    ((IButtonController)b).SendClicked();
                    return;
                }
                if (e is ImageButton ib && Nome(ib) == alvo)
                {
                    ((IButtonController)ib).SendClicked();
                    return;
                }
            }
            var cadeia = Plataforma.CadeiaVisivel();
            if (cadeia.Count > 1 && cadeia[cadeia.Count - 2] is TabbedPage abas && abas.Children.FirstOrDefault(c => c.Title == alvo) is Page aba)
            {
                abas.CurrentPage = aba;
                return;
            }
            if (cadeia[0] is Shell shell)
            {
                var secao = shell.CurrentItem?.Items.FirstOrDefault(s => s.Title == alvo);
                if (secao != null)
                {
                    if (secao.CurrentItem?.IsEnabled == false) throw new InvalidOperationException($"A aba \"{alvo}\" está desativada.");
                    shell.CurrentItem.CurrentItem = secao;
                    return;
                }
            }
            foreach (var e in elementos)
            {
                var gesto = Tocavel(e);
                if (gesto != null && (Nome(e) == alvo || Visiveis(e).Any(x => (x is Label l && Texto(l) == alvo) || Nome(x) == alvo
                    || (x is Image i && i.Source != null && Fonte(i.Source).EndsWith(alvo)))))
                {
                    gesto.SendTapped((View)e);
                    return;
                }
            }
            if (cadeia[0] is Shell menu && EntradasMenu(menu).FirstOrDefault(m => m.Text == alvo) is MenuItem entrada)
            {
                if (!entrada.IsEnabled) throw new InvalidOperationException($"\"{alvo}\" está desativado no menu.");
                ((IMenuItemController)entrada).Activate();
                return;
            }
            throw new InvalidOperationException($"Nada para tocar em \"{alvo}\".");
        }

        static void TocarLinha(string nomeLista, int n)
        {
            Bloqueado();
            var folha = Folha;
            var listas = Visiveis(folha).Where(EhLista).ToList();
            var lista = listas.FirstOrDefault(l => NomeLista(l, listas) == nomeLista)
                ?? throw new InvalidOperationException($"Nenhuma lista \"{nomeLista}\" na tela.");
            if (lista is ListView lv)
            {
                var celulas = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                if (n < 1 || n > celulas.Count) throw new InvalidOperationException($"A lista tem {celulas.Count} linhas.");
                lv.NotifyRowTapped(n - 1, (Cell)celulas[n - 1]);
                return;
            }
            var linhasDaLista = Linhas(lista);
            if (n < 1 || n > linhasDaLista.Count) throw new InvalidOperationException($"A lista tem {linhasDaLista.Count} linhas.");
            var par = linhasDaLista[n - 1];
            if (lista is SelectableItemsView selecionavel && selecionavel.SelectionMode != SelectionMode.None)
            {
                selecionavel.SelectedItem = par.Key;
                return;
            }
            var tocavel = Visiveis(par.Value).FirstOrDefault(x => Tocavel(x) != null)
                ?? throw new InvalidOperationException("A linha não responde a toques.");
            Tocavel(tocavel).SendTapped((View)tocavel);
        }

        static void Voltar()
        {
            Bloqueado();
            var app = Plataforma.App;
            var modais = app.NavigationProxy.ModalStack;
            var pagina = modais.Count > 0 ? modais[modais.Count - 1] : app.MainPage;
            // When no page handles back, only a message is printed: the pages stay and the next
            // command still acts on them, whereas Android would take the activity off the screen.
            if (!pagina.SendBackButtonPressed())
                Console.WriteLine("(o app foi para segundo plano)");
        }
    }
}
