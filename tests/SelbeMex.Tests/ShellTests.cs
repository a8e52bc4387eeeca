/*
 * Exercises the shell shown after login: its menu entries, the Firebase push topics subscribed for
 * the student and course, and logout. CrossFirebasePushNotification.Current.SubscribedTopics is
 * read to see which topics login added and logout removed, and the local database and app
 * properties are checked for what logout clears.
 */
using System.Linq;
using Dispositivo;
using Plugin.FirebasePushNotification;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Views;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SelbeMex.Tests
{
    public class ShellTests
    {
        [Fact]
        public void Menu_abre_as_paginas_do_curso()
        {
            Ambiente.Entrar("2020001", "ana123");

            // Each menu page is left with back so that the next tap is made from the shell. The
            // Mensagens and Perfil tabs are reached without back.
            Assert.Contains("==== CARTEIRINHA ====", Aparelho.Comando("tap CARTEIRINHA"));
            Aparelho.Comando("back");
            Assert.Contains("==== HORÁRIO SEMANAL ====", Aparelho.Comando("tap HORÁRIOS"));
            Aparelho.Comando("back");
            Assert.Contains("==== FINANCEIRO ====", Aparelho.Comando("tap FINANCEIRO"));
            Aparelho.Comando("back");
            Assert.Contains("==== NOTAS E FALTAS ====", Aparelho.Comando("tap NOTAS E FALTAS"));
            Aparelho.Comando("back");
            Assert.Contains("Lista parceiros:", Aparelho.Comando("tap PARCEIROS"));
            Aparelho.Comando("back");
            Assert.Contains("==== MENSAGENS ====", Aparelho.Comando("tap Mensagens"));
            Assert.Contains("ENGENHARIA CIVIL", Aparelho.Comando("tap Perfil"));
        }

        [Fact]
        public void Topicos_do_curso_e_parceiros_em_breve()
        {
            Ambiente.Entrar("2020002", "bruno123", "ADMINISTRACAO EAD");

            // Login subscribes to one topic for the registration and more topics derived from the
            // course; all six must be present.
            var topicos = CrossFirebasePushNotification.Current.SubscribedTopics;
            foreach (var topico in new[] { "SELBEMEX_2020002", "SELBEMEX_ADMEAD", "SELBEMEX_VIRTUAL", "SELBEMEX_EAD", "SELBEMEX_GRADUACAO", "SELBEMEX_GRADUACAO_EAD" })
                Assert.Contains(topico, topicos);
            // For this course, partners are only announced in an alert.
            Assert.Contains("ALERTA Parceiros: Em breve traremos novidades para você!", Aparelho.Comando("tap PARCEIROS"));
        }

        [Fact]
        public void Sair_limpa_os_dados_e_volta_ao_login()
        {
            Ambiente.Entrar("2020001", "ana123");

            // Logout drops the student and course topics, empties the Usuario and LogSession
            // tables and removes the usuarioLogado property.
            Aparelho.Comando("tap SAIR");

            Assert.IsType<LoginPage>(Plataforma.App.MainPage);
            Assert.DoesNotContain("SELBEMEX_ENGCIVIL", CrossFirebasePushNotification.Current.SubscribedTopics);
            Assert.DoesNotContain("SELBEMEX_2020001", CrossFirebasePushNotification.Current.SubscribedTopics);
            var db = DbService.IniciarBanco();
            Assert.Null(db.Table<Usuario>().FirstOrDefault());
            Assert.Null(db.Table<LogSession>().FirstOrDefault());
            Assert.False(Plataforma.App.Properties.ContainsKey("usuarioLogado"));
            // With no stored session left, restarting the device opens the login page again.
            Aparelho.Ligar();
            Assert.IsType<LoginPage>(Plataforma.App.MainPage);
        }
    }
}
