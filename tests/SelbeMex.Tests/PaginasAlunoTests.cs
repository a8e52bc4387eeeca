/*
 * Checks the pages opened from the shell menu after login: student card, weekly timetable,
 * finance, and grades and absences. Each test reads the screen text returned by Aparelho.Comando.
 * Some also open the local database through DbService.IniciarBanco to see what a page saved. Tests
 * that change Universidade.Servidor.Dados to force a failure restore it in finally, since the data
 * is shared across tests.
 */
using System;
using System.Linq;
using Dispositivo;
using Plugin.Clipboard;
using SelbeMex.Models;
using SelbeMex.Services;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SelbeMex.Tests
{
    /// <summary>Student card, timetable, finance, grades and absences.</summary>
    public class PaginasAlunoTests
    {
        [Fact]
        public void Carteirinha_busca_guarda_e_depois_mostra_a_guardada()
        {
            Ambiente.Entrar("2020001", "ana123");

            // The first visit fetches the card and stores it. The back image starts off screen,
            // shifted by -1000.
            var primeira = Aparelho.Comando("tap CARTEIRINHA");
            Assert.Contains("Image cFrente: http://127.0.0.1", primeira);
            Assert.Contains("carteira_verso.png (tocável) (fora da tela, deslocada -1000)", primeira);
            var guardada = DbService.IniciarBanco().Table<CarteiraEstudante>().Single();
            // The stored card expires on 31 December of the current year.
            Assert.Equal(new DateTime(DateTime.Today.Year, 12, 31), guardada.DataExpira.Date);
            Assert.StartsWith("iVBORw0KGgo", guardada.EnderecoImagemFront);
            // Tapping the front brings the back on screen with no offset. Tapping the back moves
            // it off again, to -731.
            Assert.Matches(@"cVerso: \S+ \(tocável\)(\n|$)", Aparelho.Comando("tap cFrente"));
            Assert.Contains("(fora da tela, deslocada -731)", Aparelho.Comando("tap cVerso"));
            Aparelho.Comando("back");
            // Marking the card as refused on the server shows that the second visit uses the
            // stored card rather than a new fetch. Removing the key in finally restores the
            // default.
            Universidade.Servidor.Dados["Alunos"][0]["CarteiraRecusada"] = "recusada";
            try
            {
                Assert.Contains("Image cFrente: (imagem guardada, 583 bytes)", Aparelho.Comando("tap CARTEIRINHA"));
            }
            finally
            {
                Universidade.Servidor.Dados["Alunos"][0].AsObject().Remove("CarteiraRecusada");
            }
        }

        [Fact]
        public void Carteirinha_recusada_volta_ao_shell()
        {
            Ambiente.Entrar("2020002", "bruno123", "ADMINISTRACAO EAD");

            // For a refused card, the page returns to the welcome screen and stores nothing.
            var tela = Aparelho.Comando("tap CARTEIRINHA");

            Assert.Contains("==== BEM-VINDO ====", tela);
            Assert.Empty(DbService.IniciarBanco().Table<CarteiraEstudante>().ToList());
        }

        [Fact]
        public void Horarios_por_dia_em_ordem_com_aviso_nos_dias_vazios()
        {
            Ambiente.Entrar("2020001", "ana123");

            var segunda = Aparelho.Comando("tap HORÁRIOS");
            // The timetable opens on the Monday tab, with classes ordered by start time. A day
            // without classes shows one placeholder row.
            Assert.Contains("Abas: [Seg] | Ter | Qua | Qui | Sex | Sab", segunda);
            Assert.Contains("  [1] 19:00 | 20:40 | FÍSICA I | Image: gps.png | Lab. 3 | Image: perfil.png | Profa. Rita Alves\n  [2] 20:50 | 22:30 | CÁLCULO I", segunda);
            Assert.Contains("  [1] Image sun: sun_64.png | Você não possui aulas registradas neste dia", Aparelho.Comando("tap Ter"));
            Assert.Contains("DESENHO TÉCNICO", Aparelho.Comando("tap Qua"));
            Aparelho.Comando("back");
            // With the network off, the timetable is not opened and the no-internet alert appears
            // instead.
            Aparelho.Comando("network off");
            Assert.Contains("ALERTA Sem internet", Aparelho.Comando("tap HORÁRIOS"));
        }

        [Fact]
        public void Curso_sem_horarios_nem_disciplinas_avisa_e_volta()
        {
            Ambiente.Entrar("2020002", "bruno123", "DIREITO");

            // A course with no timetable and no subjects shows an alert on both pages. Closing
            // each alert returns to the welcome screen.
            Assert.Contains("ALERTA ATENÇÃO: Suas disciplinas não possuem horários definidos.", Aparelho.Comando("tap HORÁRIOS"));
            Assert.Contains("==== BEM-VINDO ====", Aparelho.Comando("answer Fechar"));
            Assert.Contains("ALERTA ATENÇÃO: Não existem disciplinas cadastradas.", Aparelho.Comando("tap NOTAS E FALTAS"));
            Assert.Contains("==== BEM-VINDO ====", Aparelho.Comando("answer Fechar"));
        }

        [Fact]
        public void Financeiro_separa_abre_uma_por_vez_e_copia_a_linha_limpa()
        {
            Ambiente.Entrar("2020001", "ana123");

            var vencidas = Aparelho.Comando("tap FINANCEIRO");
            // Finance opens on the overdue list. Each tab button shows its own icon in gray.
            Assert.Contains("Botão: Image: sad | Vencidos (cor #FF999999)", vencidas);
            Assert.Contains("Lista lvRegistrosVencidos:\n  [1] MENSALIDADE | " + DateTime.Today.AddDays(-40).ToString("dd/MM/yyyy") + " | Image: negative.png\n  [2]", vencidas);
            // Expanding a row shows its billing month in MM/yyyy.
            Assert.Contains("Competência | " + DateTime.Today.AddMonths(-3).ToString("MM/yyyy"), Aparelho.Comando("item lvRegistrosVencidos 1"));
            var segunda = Aparelho.Comando("item lvRegistrosVencidos 2");
            // A charge without a payment slip shows the unavailable text and a disabled copy
            // button, and its value is not shown.
            Assert.Contains("Linha digitável | Boleto não disponível. | Button: [clipboard.png] (desativado)", segunda);
            Assert.DoesNotContain("R$ 1.009,40", segunda);
            // Paid charges appear under the Liquidadas tab with a success icon.
            Assert.Contains("  [1] MENSALIDADE | " + DateTime.Today.AddDays(-70).ToString("dd/MM/yyyy") + " | Image: success32.png", Aparelho.Comando("tap Liquidadas"));
            var aVencer = Aparelho.Comando("tap À vencer");
            Assert.Contains("Botão: Image: wink | À vencer (cor #FF999999)", aVencer);
            Assert.Contains("(=) Valor Final |  R$ 784,00", Aparelho.Comando("item lvRegistrosVencer 1"));

            // The copy button shows the line in an alert and puts only its digits on the
            // clipboard.
            Assert.Contains("ALERTA Linha digitágel: 34191790010104351004791020150008393000000078400", Aparelho.Comando("tap clipboard.png"));
            Assert.Equal("34191790010104351004791020150008393000000078400", CrossClipboard.Current.GetTextAsync().Result);
        }

        [Fact]
        public void Lista_vazia_mostra_sua_linha_de_aviso()
        {
            Ambiente.Entrar("2020002", "bruno123", "DIREITO");

            var tela = Aparelho.Comando("tap FINANCEIRO");

            // When there are no charges, the list holds a single notice row instead of records.
            Assert.Contains("Lista lvRegistrosVencidos:\n  [1] Não há cobranças liquidadas no momento", tela);
        }

        [Fact]
        public void Notas_e_faltas_por_disciplina_com_as_faixas_de_faltas()
        {
            Ambiente.Entrar("2020001", "ana123");

            var tela = Aparelho.Comando("tap NOTAS E FALTAS");
            // Subjects are listed as buttons in alphabetical order.
            Assert.Contains("Button: [ALGORITMOS]\nButton: [CÁLCULO I]\nButton: [DESENHO TÉCNICO]\nButton: [FÍSICA I]\nButton: [QUÍMICA GERAL]", tela);
            // Tapping a subject expands it. Missing grades show as a dash, and the absence
            // percentage uses a comma decimal.
            Assert.Contains("Button: [CÁLCULO I]\nNota 1\n7,5\nNota 2\n8\nNota 3\n-\nNota 4\n-\nAulas dadas\n40\nNº de faltas\n0\nPERCENTUAL DE FALTAS : 0 %\nButton: [DESENHO", Aparelho.Comando("tap CÁLCULO I"));
            // The absence bar grows across the bands. It is green with no note, yellow with Evite
            // faltas, red with Atenção, and black with Reprovado por faltas.
            Assert.Contains("PERCENTUAL DE FALTAS : 2,5 %\nBarra: 20 #FF9ACD32\nButton:", Aparelho.Comando("tap FÍSICA I"));
            Assert.Contains("Barra: 60 #FFF7C53D\nEvite faltas nesta disciplina", Aparelho.Comando("tap DESENHO TÉCNICO"));
            Assert.Contains("Barra: 100 #FFFF0000\nAtenção com suas faltas nesta disciplina", Aparelho.Comando("tap QUÍMICA GERAL"));
            Assert.Contains("Barra: 140 #FF000000\nReprovado por faltas", Aparelho.Comando("tap ALGORITMOS"));
            // A second tap on the same subject collapses it, so its band text disappears.
            Assert.DoesNotContain("Reprovado por faltas", Aparelho.Comando("tap ALGORITMOS"));
            Aparelho.Comando("back");
            // A non-numeric grade from the server becomes a conversion error alert, and the app
            // keeps running. The finally block restores 7.5.
            Universidade.Servidor.Dados["Disciplinas"][0]["NotaP1"] = "sem nota";
            try
            {
                Assert.Contains("ALERTA ERRO: Could not convert", Aparelho.Comando("tap NOTAS E FALTAS"));
                Assert.DoesNotContain("O APP PAROU", Aparelho.Comando("answer Fechar"));
            }
            finally
            {
                Universidade.Servidor.Dados["Disciplinas"][0]["NotaP1"] = 7.5;
            }
        }

        [Fact]
        public void Curso_virtual_mostra_so_as_notas()
        {
            Ambiente.Entrar("2020002", "bruno123", "ADMINISTRACAO EAD");
            Aparelho.Comando("tap NOTAS E FALTAS");

            var tela = Aparelho.Comando("tap TEORIA GERAL DA ADMINISTRAÇÃO");

            // A virtual course shows only the four grades, without the classes and absences rows.
            Assert.Contains("Button: [TEORIA GERAL DA ADMINISTRAÇÃO]\nNota 1\n8\nNota 2\n7\nNota 3\n-\nNota 4\n-", tela);
            Assert.DoesNotContain("Aulas dadas", tela);
        }
    }
}
