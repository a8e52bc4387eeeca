/*
 * Sends push messages with the push command and checks four results: the notification shown, the
 * Mensagem row saved in the local database, the records the server receives, and the messages list
 * and message page. Image addresses point at the test server named by an environment variable, so
 * both an image that exists and one that does not can be tried. Underscores in push values appear
 * as spaces in the displayed text.
 */
using System;
using System.Linq;
using Dispositivo;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using Xamarin.Essentials;
using Xunit;

namespace SelbeMex.Tests
{
    /// <summary>Push messages as MainActivity's app receives them, the messages tab and a message's page.</summary>
    public class MensagensTests
    {
        /// <summary>
        /// Base address of the test server that serves the push images.
        /// </summary>
        static readonly string Servidor = Environment.GetEnvironmentVariable("SELBEMEX_SERVIDOR");

        [Fact]
        public void Push_notifica_guarda_uma_vez_e_avisa_o_servidor()
        {
            Ambiente.Entrar("2020001", "ana123");

            var tela = Aparelho.Comando($"push title=Prova_amanhã body=Sala_101 url=university.example/provas image={Servidor}/imagens/aviso.png label=L7 id=p1");
            // A second push reusing id p1 is not stored again. Single on MessageId would throw
            // otherwise, and the server gets only one recebida record.
            Aparelho.Comando("push title=Outra body=Outra label=L7 id=p1");

            Assert.Contains("NOTIFICAÇÃO: Prova amanhã - Sala 101 (com imagem)", tela);
            var mensagem = DbService.IniciarBanco().Table<Mensagem>().Single(m => m.MessageId == "p1");
            // The message is tied to the logged-in registration and starts unread.
            Assert.Equal(("Prova amanhã", "2020001", "L7", false), (mensagem.Titulo, mensagem.Matricula, mensagem.Label, mensagem.Lida));
            Assert.Single(Universidade.Servidor.Registros, r => r.StartsWith("mensagem L7 da matrícula 2020001: recebida") && !r.Contains("lida"));

            // An image the server cannot serve still produces the notification, only without the
            // image marker.
            var semImagem = Aparelho.Comando($"push title=Sem_imagem body=Texto image={Servidor}/imagens/nenhuma.png id=p5");
            Assert.Contains("NOTIFICAÇÃO: Sem imagem - Texto", semImagem);
            Assert.DoesNotContain("(com imagem)", semImagem);
            Aparelho.Comando("push title=Simples body=Texto id=p6");
            var simples = DbService.IniciarBanco().Table<Mensagem>().Single(m => m.MessageId == "p6");
            // A missing url, image or label is stored as an empty string.
            Assert.Equal(("", "", ""), (simples.Url, simples.Imagem, simples.Label));
        }

        [Fact]
        public void Push_sem_aluno_guarda_com_asterisco_e_sem_matricula()
        {
            Ambiente.Limpar();
            Aparelho.Ligar();

            // With no student logged in, the title gets an asterisk prefix and the registration is
            // the SEM_MARTICULA constant.
            Aparelho.Comando("push title=Aviso body=Teste label=L1 id=p2");

            var mensagem = DbService.IniciarBanco().Table<Mensagem>().Single();
            Assert.Equal(("*Aviso", Constants.SEM_MARTICULA), (mensagem.Titulo, mensagem.Matricula));
        }

        [Fact]
        public void Mensagens_mais_novas_primeiro_leitura_link_e_exclusao()
        {
            Ambiente.Entrar("2020001", "ana123");
            Aparelho.Comando("push title=Primeira body=Com_link url=university.example/provas label=L3 id=p3");
            Aparelho.Comando("push title=Segunda body=Sem_link label=L4 id=p4");
            Aparelho.Comando("push title=Terceira body=Link_quebrado url=link_quebrado label=L5 id=p5");

            var lista = Aparelho.Comando("tap Mensagens");
            // The list puts the newest message first, so after three pushes item 1 is Terceira and
            // item 3 is Primeira.
            Assert.Contains("  [2] NÃO LIDA | Segunda | ", lista);
            Assert.Contains("  [3] NÃO LIDA | Primeira | ", lista);
            Aparelho.Comando("item mensagens 1");
            // A malformed link produces an alert instead of stopping the app.
            var quebrado = Aparelho.Comando("tap openLink");
            Assert.Contains("ALERTA Ops..: Ocorreu um erro na leitura dos dados.", quebrado);
            Assert.DoesNotContain("O APP PAROU", quebrado);
            Aparelho.Comando("answer Fechar");
            Aparelho.Comando("back");

            var pagina = Aparelho.Comando("item mensagens 3");
            Assert.Contains("Primeira\nRecebido em " + DateTime.Today.ToString("dd/MM/yyyy") + "\nCom link", pagina);
            // Opening a message reports it as read to the server. The list then drops its NÃO LIDA
            // tag.
            Assert.Contains(Universidade.Servidor.Registros, r => r.StartsWith("mensagem L3 da matrícula 2020001") && r.Contains(", lida "));
            Aparelho.Comando("tap openLink");
            // A link given without a scheme is opened with https prepended.
            Assert.Equal("https://university.example/provas", Browser.Abertos.Last().ToString());
            Aparelho.Comando("back");
            Assert.Contains("  [3] Primeira | ", Aparelho.Comando("tap Mensagens"));

            // A message without a url shows no openLink button.
            Assert.DoesNotContain("openLink", Aparelho.Comando("item mensagens 2"));
            Assert.Contains("Deseja apagar a mensagem? [Sim | Não]", Aparelho.Comando("tap deleteMessage"));
            Aparelho.Comando("answer Não");
            // Answering Não keeps all three rows. Answering Sim deletes the row, shows an alert,
            // and closing it returns to the list.
            Assert.Equal(3, DbService.IniciarBanco().Table<Mensagem>().Count());
            Aparelho.Comando("tap deleteMessage");
            Aparelho.Comando("answer Sim");
            var depois = Aparelho.Comando("answer Fechar");
            Assert.Contains("Lista mensagens:\n  [1] Terceira | ", depois);
            Assert.DoesNotContain("Segunda", depois);
        }
    }
}
