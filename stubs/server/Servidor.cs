// Stand-in for the university's HTTP API: an ASP.NET Core minimal API on a loopback address. It
// computes every answer from dados.json (beside it) and the request, and prints what it records.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Universidade
{
    public static class Servidor
    {
        /// <summary>The data being served; what the server records is appended to Registros.</summary>
        public static JsonNode Dados { get; private set; }
        public static ConcurrentQueue<string> Registros { get; } = new ConcurrentQueue<string>();

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("uso: server http://127.0.0.1:PORTA");
                return 2;
            }
            Criar(args[0]).Run();
            return 0;
        }

        public static WebApplication Criar(string endereco)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(endereco);
            var app = builder.Build();
            var dados = Dados = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dados.json")));
            var tokens = new ConcurrentDictionary<string, string>();
            var alunos = dados["Alunos"].AsArray();

            string Base(HttpRequest r) => $"{r.Scheme}://{r.Host}";
            bool Autorizado(HttpRequest r) => r.Headers.Authorization.ToString() is string h
                && h.StartsWith("Bearer ") && tokens.ContainsKey(h.Substring(7));
            async Task<JsonNode> Corpo(HttpRequest r) => JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync()) ?? new JsonObject();
            string Texto(JsonNode no, string nome) => no.AsObject().FirstOrDefault(p => string.Equals(p.Key, nome, StringComparison.OrdinalIgnoreCase)).Value?.ToString();
            JsonNode Aluno(string matricula) => alunos.FirstOrDefault(a => (string)a["Matricula"] == matricula);
            IResult Json(JsonNode no) => Results.Content(no?.ToJsonString() ?? "null", "application/json");
            void Imprimir(string linha)
            {
                Registros.Enqueue(linha);
                Console.WriteLine("[servidor] " + linha);
            }
            JsonNode Cursos(JsonNode aluno) => new JsonArray(aluno["Cursos"].AsArray().Where(c => (bool?)c["Ativo"] == true).Select(c => (JsonNode)new JsonObject
            {
                ["CodEscola"] = (int)aluno["CodEscola"], ["CodAluno"] = (int)aluno["CodAluno"], ["Matricula"] = (string)aluno["Matricula"],
                ["CodCampus"] = (int)c["CodCampus"], ["Campus"] = (string)c["Campus"], ["CodCurso"] = (int)c["CodCurso"], ["Curso"] = (string)c["Curso"],
                ["CodCurriculo"] = (int?)c["CodCurriculo"] ?? 0, ["CodTurno"] = (int)c["CodTurno"], ["Turno"] = (string)c["Turno"],
                ["CodStatus"] = (int)c["CodStatus"], ["LoginApp"] = 1,
                ["FuncionalidadesPorStatus"] = new JsonArray(c["Funcionalidades"].AsArray().Select((f, i) => (JsonNode)new JsonObject
                { ["CodFuncionalidade"] = i + 1, ["Nome_Funcionalidade"] = (string)f }).ToArray()),
                ["TopicosPorAlunoCurso"] = c["Topicos"].DeepClone()
            }).ToArray());

            app.MapPost("/token", async (HttpRequest r) =>
            {
                var form = await r.ReadFormAsync();
                bool valido = form["grant_type"] == "password" && dados["Clientes"].AsArray()
                    .Any(c => (string)c["Usuario"] == form["username"] && (string)c["Senha"] == form["password"]);
                if (!valido)
                    return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
                var token = Guid.NewGuid().ToString("N");
                tokens[token] = form["username"];
                return Results.Json(new { access_token = token, token_type = "bearer", expires_in = 3600 });
            });

            app.MapPost("/api/IniciarApp", async (HttpRequest r) =>
            {
                if (!Autorizado(r))
                    return Results.Unauthorized();
                var pedido = await Corpo(r);
                bool atual = Version.TryParse(Texto(pedido, "versao"), out var versao) && versao >= Version.Parse((string)dados["VersaoMinima"]);
                return Results.Json(new { url = Base(r), autorizado = atual ? "S" : "N", success = true, ErrorMessage = "" });
            });

            app.MapPost("/api/Login", async (HttpRequest r) =>
            {
                var pedido = await Corpo(r);
                var aluno = Aluno(Texto(pedido, "login"));
                if (aluno == null || (string)aluno["Senha"] != Texto(pedido, "senha"))
                    return Results.Json(new { Sucess = false, ErrorCode = "20", ErrorMessage = "Usuário ou senha inválidos." });
                if (aluno["Bloqueio"] != null)
                    return Results.Json(new { Sucess = false, ErrorCode = "40", ErrorMessage = (string)aluno["Bloqueio"] });
                var usuario = new JsonObject();
                foreach (var campo in new[] { "Codigo_U", "Matricula", "CPF", "NomeCompleto", "Telefone", "Celular", "Email", "CodEscola", "CodAluno" })
                    usuario[campo] = aluno[campo]?.DeepClone();
                usuario["ImagemFoto"] = aluno["ImagemFoto"] != null ? Base(r) + aluno["ImagemFoto"] : null;
                usuario["ParceiroAtivo"] = (bool?)aluno["ParceiroAtivo"] ?? false;
                usuario["Token"] = Guid.NewGuid().ToString("N");
                usuario["Sucess"] = true;
                return Json(usuario);
            });

            app.MapPost("/api/ListaCursosLogin", async (HttpRequest r) =>
            {
                var aluno = Aluno(Texto(await Corpo(r), "matricula"));
                return aluno == null ? Results.NotFound() : Json(Cursos(aluno));
            });

            app.MapPost("/api/EsqueciSenha", async (HttpRequest r) =>
            {
                string cpf = new string((Texto(await Corpo(r), "CPF") ?? "").Where(char.IsDigit).ToArray());
                var aluno = alunos.FirstOrDefault(a => (string)a["CPF"] == cpf);
                if (aluno == null)
                    return Results.Json(new { Sucess = false, ErrorCode = "20", ErrorMessage = "CPF não encontrado. Procure a secretaria." });
                var nova = Guid.NewGuid().ToString("N").Substring(0, 8);
                aluno["Senha"] = nova;
                Imprimir($"e-mail para {aluno["Email"]}: nova senha da matrícula {aluno["Matricula"]} é {nova}");
                return Results.Json(new { Sucess = true, Email = (string)aluno["Email"] });
            });

            app.MapPost("/api/ListaBanner", async (HttpRequest r) =>
            {
                var aluno = Aluno(Texto(await Corpo(r), "matricula"));
                if (aluno == null)
                    return Results.NotFound();
                return Json(new JsonArray(dados["Banners"].AsArray().Select(b =>
                {
                    var banner = b.DeepClone();
                    banner["UrlArquivo"] = Base(r) + b["UrlArquivo"];
                    return banner;
                }).ToArray()));
            });

            app.MapPost("/api/ListaParceiros", async (HttpRequest r) =>
            {
                var aluno = Aluno(Texto(await Corpo(r), "Matricula"));
                if (aluno == null)
                    return Results.NotFound();
                if ((bool?)aluno["ParceiroAtivo"] != true)
                    return Json(new JsonArray());
                return Json(new JsonArray(dados["Parceiros"].AsArray().Select(p =>
                {
                    var parceiro = p.DeepClone();
                    parceiro["Imagem"] = Base(r) + p["Imagem"];
                    return parceiro;
                }).ToArray()));
            });

            app.MapPost("/api/QuadroHorarios", async (HttpRequest r) =>
            {
                var curso = await Corpo(r);
                var codCurso = Texto(curso, "CodCurso");
                return Json(new JsonArray(dados["Horarios"].AsArray().Where(h => h["CodCurso"].ToString() == codCurso).Select(h =>
                {
                    var horario = h.DeepClone();
                    horario["Codigo_U"] = (string)Aluno(Texto(curso, "Matricula"))?["Codigo_U"];
                    horario["CodAlunoEscola"] = Texto(curso, "Matricula");
                    return horario;
                }).ToArray()));
            });

            app.MapPost("/api/ListaDisciplinasMatriculadas", async (HttpRequest r) =>
            {
                var curso = await Corpo(r);
                var aluno = Aluno(Texto(curso, "Matricula"));
                var dadosCurso = aluno?["Cursos"].AsArray().FirstOrDefault(c => c["CodCurso"].ToString() == Texto(curso, "CodCurso"));
                return Json(new JsonArray(dados["Disciplinas"].AsArray()
                    .Where(d => (string)d["Matricula"] == Texto(curso, "Matricula") && d["CodCurso"].ToString() == Texto(curso, "CodCurso"))
                    .Select(d =>
                    {
                        var disciplina = d.DeepClone();
                        disciplina["Curso"] = (string)dadosCurso?["Curso"];
                        disciplina["Campus"] = (string)dadosCurso?["Campus"];
                        disciplina["Turno"] = (string)dadosCurso?["Turno"];
                        return disciplina;
                    }).ToArray()));
            });

            app.MapPost("/api/ListaFinanceiro", async (HttpRequest r) =>
            {
                var matricula = Texto(await Corpo(r), "Matricula");
                var hoje = DateTime.Today;
                return Json(new JsonObject
                {
                    ["ListFinanceiro"] = new JsonArray(dados["Cobrancas"].AsArray().Where(c => (string)c["Matricula"] == matricula).Select(c =>
                    {
                        var cobranca = c.DeepClone().AsObject();
                        var vencimento = hoje.AddDays((int)c["DiasParaVencer"]);
                        bool liquidado = (bool?)c["Liquidado"] ?? false;
                        cobranca["DtVencimento"] = vencimento;
                        cobranca["DtCompetencia"] = new DateTime(hoje.Year, hoje.Month, 1).AddMonths((int)c["MesesCompetencia"]);
                        cobranca["IsLiquidado"] = liquidado;
                        cobranca["Vencido"] = !liquidado && vencimento < hoje;
                        cobranca.Remove("DiasParaVencer");
                        cobranca.Remove("MesesCompetencia");
                        cobranca.Remove("Liquidado");
                        return (JsonNode)cobranca;
                    }).ToArray())
                });
            });

            app.MapPost("/api/GerarCarteiraEstudanteImg", (HttpRequest r) =>
            {
                var aluno = Aluno(r.Query["sMatricula"]);
                if (aluno == null)
                    return Results.Json(new { Sucess = false, ErrorCode = "20", ErrorMessage = "Matrícula não encontrada." });
                if (aluno["CarteiraRecusada"] != null)
                    return Results.Json(new { Sucess = false, ErrorCode = "30", ErrorMessage = (string)aluno["CarteiraRecusada"] });
                return Results.Json(new
                {
                    Matricula = (string)aluno["Matricula"],
                    EnderecoImagemFront = Base(r) + "/imagens/carteira_frente.png",
                    EnderecoImagemBack = Base(r) + "/imagens/carteira_verso.png",
                    DataExpira = new DateTime(DateTime.Today.Year, 12, 31),
                    Sucess = true
                });
            });

            app.MapGet("/imagens/{nome}", (string nome) =>
            {
                var arquivo = Path.Combine(AppContext.BaseDirectory, "imagens", Path.GetFileName(nome));
                return File.Exists(arquivo) ? Results.File(File.ReadAllBytes(arquivo), "image/png") : Results.NotFound();
            });

            app.MapPost("/api/InsertLogApp", async (HttpRequest r) =>
            {
                if (!Autorizado(r))
                    return Results.Unauthorized();
                var log = await Corpo(r);
                Imprimir($"log: {Texto(log, "matricula")} {Texto(log, "evento")} versão {Texto(log, "versao")} {Texto(log, "so")}");
                return Results.Json(true);
            });

            app.MapPost("/api/InsertOrUpdateRetornoMensagem", async (HttpRequest r) =>
            {
                if (!Autorizado(r))
                    return Results.Unauthorized();
                var retorno = await Corpo(r);
                string lida = Texto(retorno, "DataHoraLeitura");
                Imprimir($"mensagem {Texto(retorno, "Label")} da matrícula {Texto(retorno, "Matricula")}: recebida {Texto(retorno, "DataHoraRecebido")}"
                    + (string.IsNullOrEmpty(lida) ? "" : $", lida {lida}"));
                return Results.Json(new { Matricula = Texto(retorno, "Matricula"), LabelMessage = Texto(retorno, "Label"), Sucess = true });
            });

            return app;
        }
    }
}
