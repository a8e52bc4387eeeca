/*
 * Runs the app on the console phone against the loopback university server and checks the text
 * each screen prints and the addresses the app hands to Browser.Abertos. Each test begins with
 * Ambiente.Entrar, which empties the database, boots the app and logs in, so no test depends on
 * another's leftovers. The phone, the Browser list and Servidor.Dados are static and shared by the
 * whole run, which is why the assembly turns off parallel tests and why the one test that edits
 * Servidor.Dados puts it back in a finally block.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Dispositivo;
using SelbeMex.Views;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SelbeMex.Tests
{
    /// <summary>The home tab: banners, shortcut cards, partner news, like and fixed banner.</summary>
    public class HomeTests
    {
        /// <summary>
        /// Takes the most recent address the app asked the browser to open; Last throws if nothing
        /// was opened, so such a test fails with an exception rather than an assertion.
        /// </summary>
        static string UltimoEndereco() => Browser.Abertos.Last().ToString();

        [Fact]
        public void Home_mostra_banners_atalhos_e_parceiros_por_posicao()
        {
            var tela = Ambiente.Entrar("2020001", "ana123");

            // Banner images carry the server's own base address because ListaBanner prefixes
            // Base(r) to each UrlArquivo.
            Assert.Contains("Lista BannerCarrousel:\n  [1] Image: http://127.0.0.1", tela);
            Assert.Contains("/imagens/banner2.png", tela);
            // The partner list sits right under the NEWS heading, and ListaParceiros returns
            // partners only when the student's ParceiroAtivo is true, so this check relies on the
            // first student having it set.
            Assert.Contains("NEWS\nLista secondList (altura 280):\n  [1] Image: ", tela);
            // Partners are expected on screen in the order the server lists them, so the
            // first-served name has the lower index.
            Assert.True(tela.IndexOf("Academia Forma") < tela.IndexOf("Livraria Saber"));
            foreach (var atalho in new[] { "Renegocie suas dívidas", "Pagamento em crédito", "2ª via Boletos" })
                Assert.Contains(atalho, tela);
        }

        [Fact]
        public void Atalhos_abrem_portal_financeiro_e_negociacao()
        {
            Ambiente.Entrar("2020001", "ana123");

            var portal = Aparelho.Comando("tap Pagamento em crédito");
            Assert.Contains("==== PAGAMENTOS EM CRÉDITO ====", portal);
            // The credit-payment page is an HTML form that posts the student's matrícula as a
            // hidden field, and the test compares the exact markup.
            Assert.Contains("<form ACTION='https://portal.university.example/PlataformaPagamento/Login/Subscribe/' METHOD='POST'>", portal);
            Assert.Contains("<INPUT TYPE='HIDDEN' Name='matricula' Id='' VALUE='2020001'>", portal);
            // Returns to the home tab so that the next shortcut can be tapped.
            Aparelho.Comando("back");
            Assert.Contains("==== FINANCEIRO ====", Aparelho.Comando("tap 2ª via Boletos"));
            Aparelho.Comando("back");
            Aparelho.Comando("tap Renegocie suas dívidas");
            // The negotiation shortcut opens the external browser instead of a page, with the
            // matrícula and chave in the query string.
            Assert.Equal("https://portal.university.example/PortalNegociacao/Login/SubscribeAPP?matricula=2020001&chave=YOUR_PORTAL_KEY", UltimoEndereco());
        }

        [Fact]
        public void Like_banners_e_banner_fixo()
        {
            Ambiente.Entrar("2020001", "ana123");

            Assert.Contains("Obrigado, Ana Souza! Seu like foi adicionado!", Aparelho.Comando("tap BtnLike"));
            // The like alert has to be dismissed before further commands reach the home page.
            Aparelho.Comando("answer Fechar");
            // Banners are picked by their 1-based position as printed, and each one opens its own
            // link.
            Aparelho.Comando("item BannerCarrousel 1");
            Assert.Equal("https://www.university.example/vestibular", UltimoEndereco());
            Aparelho.Comando("item BannerCarrousel 2");
            Assert.Equal("https://www.university.example/", UltimoEndereco());
            Aparelho.Comando("item BannerCarrousel 3");
            Assert.Equal("http://biblioteca.university.example/", UltimoEndereco());
            Aparelho.Comando("tap banner_fixo.png");
            Assert.Equal("https://www.university.example/", UltimoEndereco());
            var parceiro = Aparelho.Comando("item secondList 2");
            Assert.True(parceiro.Contains("Livraria Saber\n15% de desconto"), parceiro);
        }

        [Fact]
        public void Sem_parceiros_a_secao_news_some()
        {
            // The course name is passed, so Entrar also picks DIREITO in selectCursos and taps
            // ENTRAR a second time.
            var tela = Ambiente.Entrar("2020002", "bruno123", "DIREITO");

            Assert.DoesNotContain("NEWS", tela);
            Assert.DoesNotContain("secondList", tela);
        }

        [Fact]
        public void Sem_resposta_de_inicio_avisa_instabilidade_e_sai()
        {
            Ambiente.Entrar("2020001", "ana123");
            var clientes = Universidade.Servidor.Dados["Clientes"];
            // With Clientes empty, /token rejects every user name and password with invalid_grant,
            // so the app receives no token when it starts again.
            Universidade.Servidor.Dados["Clientes"] = new JsonArray();
            try
            {
                // Restarts the app while the login saved by Entrar is still in the database.
                var tela = Aparelho.Ligar();

                Assert.Contains("ALERTA LOGIN: Estamos passando por momentos de instabilidade em nossos serviços.", tela);
                Aparelho.Comando("answer Fechar");
                // After the alert is closed, the app falls back to the login page.
                Assert.IsType<LoginPage>(Plataforma.App.MainPage);
            }
            finally
            {
                // Restoring the list matters because Dados is static and every later test reads
                // the same object.
                Universidade.Servidor.Dados["Clientes"] = clientes;
            }
        }
    }

    /// <summary>The partners menu and the profile tab.</summary>
    public class ParceirosPerfilTests
    {
        [Fact]
        public void Parceiros_por_posicao_e_link_so_https()
        {
            Ambiente.Entrar("2020001", "ana123");

            var lista = Aparelho.Comando("tap PARCEIROS");
            Assert.Contains("Lista parceiros:\n  [1] Image: ", lista);
            Assert.True(lista.IndexOf("Academia Forma") < lista.IndexOf("Livraria Saber"));
            // The first partner's detail shows its text without a pURL button, whereas the second
            // partner's has one.
            var semHttps = Aparelho.Comando("item parceiros 1");
            Assert.Contains("Academia Forma\nMatrícula grátis\nAlunos não pagam matrícula.", semHttps);
            Assert.DoesNotContain("pURL", semHttps);
            Aparelho.Comando("back");
            Assert.Contains("Button pURL: [Clique aqui]", Aparelho.Comando("item parceiros 2"));
            Aparelho.Comando("tap pURL");
            Assert.Equal("https://livraria.example/saber", Browser.Abertos.Last().ToString());
        }

        [Fact]
        public void Parceiros_sem_internet_volta_ao_shell()
        {
            Ambiente.Entrar("2020001", "ana123");
            // Only the app's view of connectivity changes; Limpar sets NetworkAccess back to
            // Internet for the next test.
            Aparelho.Comando("network off");

            Assert.Contains("ALERTA Sem internet", Aparelho.Comando("tap PARCEIROS"));
            // Closing the alert returns to the shell's home tab.
            var tela = Aparelho.Comando("answer Fechar");

            Assert.IsType<SelbeMex.AppShell>(Plataforma.App.MainPage);
            Assert.Contains("Lista BannerCarrousel:", tela);
        }

        [Fact]
        public void Perfil_mostra_o_curso_escolhido_e_abre_o_feedback()
        {
            Ambiente.Entrar("2020002", "bruno123", "DIREITO");

            var tela = Aparelho.Comando("tap Perfil");

            // The profile shows the campus, course and shift of the course picked at login.
            Assert.True(tela.Contains("Bruno Costa Lima\nMatricula\n2020002\nCampus\nNORTE\nCurso\nDIREITO\nTurno\nMANHA"), tela);
            Aparelho.Comando("tap Feedback");
            Assert.Equal("https://www.university.example/feedback", Browser.Abertos.Last().ToString());
        }
    }
}
