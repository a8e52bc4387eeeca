/*
 * Checks which page the app opens at start: the login page when the database holds no saved
 * student, and the shell when a student, course, session and menu item were saved beforehand,
 * which also sends an access log to the server.
 */
using System;
using Dispositivo;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Views;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SelbeMex.Tests
{
    public class InicioTests
    {
        [Fact]
        public void Sem_aluno_salvo_abre_o_login()
        {
            Ambiente.Limpar();

            var tela = Aparelho.Ligar();

            Assert.IsType<LoginPage>(Plataforma.App.MainPage);
            Assert.Contains("Entry matriculaEntry", tela);
            Assert.Contains("Button loginButton: [ENTRAR]", tela);
        }

        [Fact]
        public void Com_aluno_e_curso_salvos_abre_o_shell_com_o_nome_no_menu()
        {
            Ambiente.Limpar();
            // These rows take the place of an earlier login; Limpar ran first, so they are the
            // only ones.
            var db = DbService.IniciarBanco();
            db.Insert(new Usuario { Matricula = "2020001", NomeCompleto = "Ana Maria Souza", Sucess = true });
            db.Insert(new CursoAluno { Matricula = "2020001", CodCurso = 10, CodCampus = 1, CodEscola = 1, Curso = "ENGENHARIA CIVIL" });
            db.Insert(new LogSession { Matricula = "2020001", CodCurso = 10, CodCampus = 1, CodEscola = 1, dataLogin = DateTime.Now });
            db.Insert(new FuncionalidadeMenu { Matricula = "2020001", CodCurso = 10, Nome_Funcionalidade = "BOAS VINDAS" });
            db.Dispose();

            var tela = Aparelho.Ligar();

            Assert.IsType<AppShell>(Plataforma.App.MainPage);
            // The menu header shows the saved full name cut to its first and last words.
            Assert.Contains("Menu, cabeçalho: Ana Souza | ENGENHARIA CIVIL | 2020001", tela);
            // Registros is the server-side queue that InsertLogApp fills, in the form "log:
            // matrícula event version OS".
            Assert.Contains("log: 2020001 ACESSO LOGADO versão 2.3 Android - 11", Universidade.Servidor.Registros);
        }
    }
}
