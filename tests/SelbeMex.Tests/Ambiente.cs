using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Dispositivo;
using SelbeMex.Models;
using SelbeMex.Services;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelbeMex.Tests
{
    /// <summary>
    /// One temporary HOME (with its Documents folder, where the app keeps appdb.db3) and one
    /// university server on loopback for the test run; each test starts from an empty database
    /// and a connected phone.
    /// </summary>
    public static class Ambiente
    {
        [ModuleInitializer]
        internal static void Iniciar()
        {
            var home = Path.Combine(Path.GetTempPath(), "selbemex-testes-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            var servidor = Universidade.Servidor.Criar("http://127.0.0.1:0");
            servidor.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("SELBEMEX_SERVIDOR", servidor.Urls.First());
        }

        public static void Limpar()
        {
            var db = DbService.CriarTabelas();
            db.DeleteAll<Usuario>();
            db.DeleteAll<CursoAluno>();
            db.DeleteAll<CarteiraEstudante>();
            db.DeleteAll<LogSession>();
            db.DeleteAll<FotoAluno>();
            db.DeleteAll<Mensagem>();
            db.DeleteAll<FuncionalidadeMenu>();
            db.DeleteAll<TopicosPorAlunoCurso>();
            db.Dispose();
            Connectivity.NetworkAccess = NetworkAccess.Internet;
        }

        /// <summary>Starts the app on the phone and logs in from the login page, choosing the course when given.</summary>
        public static string Entrar(string matricula, string senha, string curso = null)
        {
            Limpar();
            Aparelho.Ligar();
            Aparelho.Comando("type matriculaEntry " + matricula);
            Aparelho.Comando("type senhaEntry " + senha);
            var tela = Aparelho.Comando("tap ENTRAR");
            if (curso == null)
                return tela;
            Aparelho.Comando("pick selectCursos " + curso);
            return Aparelho.Comando("tap ENTRAR");
        }
    }
}
