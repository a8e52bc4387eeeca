/*
 * Drives the login page through Aparelho.Comando, whose text commands (tap, type, answer, pick)
 * return the rendered screen and any open alert as text. The tests search that text and also check
 * Plataforma.App.MainPage to tell the login page from the shell. Ambiente.Entrar performs a whole
 * login and returns the resulting screen. Tests that need the bare login page call Ambiente.Limpar
 * and then Aparelho.Ligar instead. Universidade.Servidor.Dados is shared mutable server data, so
 * each test that changes it puts the value back in a finally block.
 */
using System.Linq;
using Dispositivo;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Views;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SelbeMex.Tests
{
    public class LoginTests
    {
        [Fact]
        public void Um_curso_abre_o_shell_com_o_curso()
        {
            // With a single active course the login goes straight to the shell. The header shows
            // the name cut to its first and last words, then the course, then the registration.
            var tela = Ambiente.Entrar("2020001", "ana123");

            Assert.IsType<AppShell>(Plataforma.App.MainPage);
            Assert.Contains("Ana Souza | ENGENHARIA CIVIL | 2020001", tela);
        }

        [Fact]
        public void Campos_vazios_e_senha_errada_dao_cada_um_seu_alerta()
        {
            Ambiente.Limpar();
            Aparelho.Ligar();
            // Validation is checked in a fixed order: both fields empty, then password missing,
            // then registration missing. Each alert must be closed with answer before the next
            // tap.
            Assert.Contains("Favor preencha os campos!", Aparelho.Comando("tap ENTRAR"));
            Aparelho.Comando("answer Fechar");
            Aparelho.Comando("type matriculaEntry 2020001");
            Assert.Contains("Informe sua senha!", Aparelho.Comando("tap ENTRAR"));
            Aparelho.Comando("answer Fechar");
            // A type command with no value clears the field, so only the password is filled and
            // the third check is reached.
            Aparelho.Comando("type matriculaEntry");
            Aparelho.Comando("type senhaEntry ana123");
            Assert.Contains("Informe uma matricula válida!", Aparelho.Comando("tap ENTRAR"));
            Aparelho.Comando("answer Fechar");
            Aparelho.Comando("type matriculaEntry 2020001");
            Aparelho.Comando("type senhaEntry errada");
            Assert.Contains("ALERTA ERRO: Usuário ou senha incorretos", Aparelho.Comando("tap ENTRAR"));
            // A wrong password leaves the login page as the main page.
            Assert.IsType<LoginPage>(Plataforma.App.MainPage);
        }

        [Fact]
        public void Outro_codigo_de_erro_mostra_a_mensagem_do_servidor()
        {
            // For error codes other than wrong credentials, the alert carries the server's own
            // message text.
            var tela = Ambiente.Entrar("2020004", "diego123");

            Assert.Contains("ALERTA ERRO: Matrícula bloqueada. Procure a secretaria.", tela);
        }

        [Fact]
        public void Sem_internet_avisa_antes_de_tentar()
        {
            Ambiente.Limpar();
            Aparelho.Ligar();
            // Connectivity is checked before the fields are validated, so the no-internet alert
            // appears even though both fields are empty.
            Aparelho.Comando("network off");

            Assert.Contains("ALERTA Sem internet", Aparelho.Comando("tap ENTRAR"));
        }

        [Fact]
        public void Versao_abaixo_da_minima_e_recusada()
        {
            // A minimum version above the app's makes login refuse. The finally block restores 2.0
            // because later tests share this data.
            Universidade.Servidor.Dados["VersaoMinima"] = "3.0";
            try
            {
                var tela = Ambiente.Entrar("2020001", "ana123");

                Assert.Contains("ALERTA VERSÃO INVÁLIDA", tela);
                Assert.IsType<LoginPage>(Plataforma.App.MainPage);
            }
            finally
            {
                Universidade.Servidor.Dados["VersaoMinima"] = "2.0";
            }
        }

        [Fact]
        public void Sem_curso_ativo_avisa_e_nao_guarda_o_aluno()
        {
            var tela = Ambiente.Entrar("2020003", "carla123");

            Assert.Contains("ALERTA CURSOS ATIVOS", tela);
            // The user table stays empty, so a student without an active course is not persisted.
            Assert.Null(DbService.IniciarBanco().Table<Usuario>().FirstOrDefault());
        }

        [Fact]
        public void Dois_cursos_pedem_a_escolha_do_curso()
        {
            // Two active courses show a picker instead of entering the shell. Tapping ENTRAR with
            // nothing picked raises its own alert.
            Assert.Contains("Picker selectCursos: (Escolha o curso) {ADMINISTRACAO EAD | DIREITO}", Ambiente.Entrar("2020002", "bruno123"));
            Assert.Contains("Selecione um curso para continuar.", Aparelho.Comando("tap ENTRAR"));
            Aparelho.Comando("answer FECHAR");
            Aparelho.Comando("pick selectCursos DIREITO");

            var tela = Aparelho.Comando("tap ENTRAR");

            Assert.Contains("Bruno Lima | DIREITO | 2020002", tela);
            // The menu follows the chosen course: for this one, CARTEIRINHA and PARCEIROS are
            // disabled.
            Assert.Contains("Menu: CARTEIRINHA (desativado) | HORÁRIOS | FINANCEIRO | NOTAS E FALTAS | PARCEIROS (desativado) | SAIR", tela);
        }

        [Fact]
        public void Cancelar_a_escolha_volta_ao_login()
        {
            Ambiente.Entrar("2020002", "bruno123");

            // CANCELAR on the course choice returns to the login page. A different student can
            // then log in normally.
            Aparelho.Comando("tap CANCELAR");

            Assert.IsType<LoginPage>(Plataforma.App.MainPage);
            Aparelho.Comando("type matriculaEntry 2020001");
            Aparelho.Comando("type senhaEntry ana123");
            Aparelho.Comando("tap ENTRAR");
            // The profile tab shows the full name, unlike the shortened header.
            Assert.Contains("Ana Maria Souza\nMatricula\n2020001", Aparelho.Comando("tap Perfil"));
        }

        [Fact]
        public void Recuperar_senha_pelo_cpf()
        {
            Ambiente.Limpar();
            Aparelho.Ligar();
            Aparelho.Comando("tap ESQUECI SENHA");
            // Password reset first rejects an empty CPF, then an unknown one. The accepted CPF is
            // typed with its punctuation.
            Assert.Contains("ALERTA ERRO: Informe o CPF", Aparelho.Comando("tap REDEFINIR"));
            Aparelho.Comando("answer Fechar");
            Aparelho.Comando("type CPFEntry 99988877766");
            Assert.Contains("ALERTA ERRO: CPF não encontrado.", Aparelho.Comando("tap REDEFINIR"));
            Aparelho.Comando("answer Fechar");
            Aparelho.Comando("type CPFEntry 444.555.666-77");
            try
            {
                Assert.Contains("Nova senha enviada para o email: diego.ramos@aluno.university.example", Aparelho.Comando("tap REDEFINIR"));

                // Closing the success alert also closes the reset page, leaving the login page
                // with an empty modal stack.
                var tela = Aparelho.Comando("answer Fechar");

                Assert.Contains("==== LoginPage ====", tela);
                Assert.Empty(Plataforma.App.MainPage.Navigation.ModalStack);
            }
            finally
            {
                // A successful reset changes this student's stored password in the shared server
                // data. It is restored here so other tests can still log in with it.
                Universidade.Servidor.Dados["Alunos"][3]["Senha"] = "diego123";
            }
        }
    }
}
