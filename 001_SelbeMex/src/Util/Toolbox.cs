/*
 * Shared helpers for reading the local user and the logged-in course from the SQLite database,
 * shortening a full name, getting the start-up response and downloading images. The course lookup
 * caches its key fields as a UserSession under the "cursoLogado" application property, and later
 * calls use that entry instead of the latest login. Each instance opens its own connection with
 * DbService.IniciarBanco, so the tables must already exist.
 */
using SQLite;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using SelbeMex.Models;
using System.Linq;
using SelbeMex.Services;
using System.Net.Http;
using System.Net;
using SelbeMex.Arguments.Session;
using SelbeMex.Arguments;

namespace SelbeMex.Util
{
    public class Toolbox
    {
        SQLiteConnection db = DbService.IniciarBanco();

        private const int _downloadImageTimeoutInSeconds = 15;
        /// <summary>
        /// Each Toolbox instance has one client, with a 15-second timeout that applies to every
        /// image download.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient
        {
            Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds)
        };

        public Usuario getUserDb()
        {
            // Returns the first stored user, or null when the table is empty.
            return db.Table<Usuario>().FirstOrDefault();
        }

        public CursoAluno VerifyCursoAluno()
        {
            try
            {
                CursoAluno curso;
                if (!Xamarin.Forms.Application.Current.Properties.ContainsKey(@"cursoLogado"))
                {
                    // On first use the course comes from the most recent LogSession by dataLogin.
                    // First throws on an empty table, and the general catch turns that into null.
                    var login = db.Table<LogSession>().OrderByDescending(x => x.dataLogin).First();
                    if (login == null)
                    {
                        login = db.Table<LogSession>().OrderByDescending(x => x.dataLogin).First();
                    }

                    curso = db.Table<CursoAluno>().Where(x => x.Matricula == login.Matricula && x.CodCurso == login.CodCurso && x.CodCampus == login.CodCampus).FirstOrDefault();

                    // Caching the course here makes later calls take the branch below. If no
                    // course matched, SetCursoSession swallows the resulting null error and null
                    // is returned.
                    SetCursoSession(curso);

                    return curso;
                }
                else
                {
                    // The cached key is used as it is, so a newer login row does not change the
                    // course until the "cursoLogado" property is replaced.
                    var cursoLogado = (Xamarin.Forms.Application.Current.Properties["cursoLogado"]) as UserSession;

                    curso = db.Table<CursoAluno>().Where(x => x.Matricula == cursoLogado.Matricula && x.CodCurso == cursoLogado.CodCurso && x.CodCampus == cursoLogado.CodCampus).FirstOrDefault();
                }

                return curso;
            }
            catch (NullReferenceException e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
        }

        private void SetCursoSession(CursoAluno curso)
        {
            try
            {
                UserSession userSession = new UserSession();
                {
                    userSession.CodCampus = curso.CodCampus;
                    userSession.CodCurso = curso.CodCurso;
                    userSession.CodEscola = curso.CodEscola;
                    userSession.Matricula = curso.Matricula;
                }
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey(@"cursoLogado"))
                {
                    Xamarin.Forms.Application.Current.Properties.Remove(@"cursoLogado");
                }

                Xamarin.Forms.Application.Current.Properties.Add(@"cursoLogado", userSession);
            }
            catch (NullReferenceException e)
            {
                Console.Write(e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
            }
        }

        public string TratarNome(string nome)
        {
            try
            {
                // Keeps the first and last space-separated words, so "A B C" becomes "A C". A null
                // name throws and yields an empty string.
                string[] nomes = nome.Split(' ');
                if (nomes.Length > 0)
                    return nomes[0] + @" " + nomes[nomes.Length - 1];
                else return nomes[0];
            }
            catch (NullReferenceException e)
            {
                Console.Write(e.Message.ToString());
                return string.Empty;
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
                return string.Empty;
            }
        }

        public async Task<StartAppResponse> VerificaStarApp()
        {
            try
            {
                var accessType = Connectivity.NetworkAccess;

                StartAppResponse response = new StartAppResponse();
                StartAppService starAppService = new StartAppService();

                // Any access level other than full Internet, including constrained or local-only
                // access, takes this path. It returns a locally built answer that points at
                // Constants.AppAPIProductve, sets success and sets autorizado to Constants.SIM. It
                // does not call the service or update the cached "startAppResponse".
                if (accessType != NetworkAccess.Internet)
                {
                    {
                        response.url = Constants.AppAPIProductve;
                        response.success = true;
                        response.autorizado = Constants.SIM;
                        response.ErrorMessage = string.Empty;
                    };
                }
                else
                {
                    response = await starAppService.GetStartAppResponse();
                }

                return response;
            }
            catch (NullReferenceException e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
        }

        public async Task<byte[]> DownloadImageAsync(string imageUrl)
        {
            try
            {
                using (var httpResponse = await _httpClient.GetAsync(imageUrl))
                {
                    // Only 200 OK yields bytes. Any other status, including other 2xx codes,
                    // returns null, and so do timeouts and network errors through the catches.
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        return await httpResponse.Content.ReadAsByteArrayAsync();
                    }
                    else
                        return null;
                }
            }
            catch (NullReferenceException e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
                return null;
            }
        }
    }
}
