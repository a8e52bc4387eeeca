/*
 * Loads the logged-in student's charges once, at construction, and sorts them into three bound
 * collections. Carregar takes the user and the start-app response from
 * Application.Current.Properties or, failing that, from Toolbox, posts the enrollment to
 * ListaFinanceiro and hands the result to Separar; any failure gives three lists holding only
 * their empty row. Preencher refills each collection in place. HideOrShowList and Atualizar toggle
 * one charge's IsVisible and reassign it in its list so the view refreshes that row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Util;
using Xamarin.Forms;

namespace SelbeMex.ViewModels
{
    /// <summary>
    /// Cobranças do aluno logado, separadas em vencidas, a vencer e liquidadas. Uma lista vazia
    /// recebe uma linha IsEmpty; só uma cobrança fica aberta por vez.
    /// </summary>
    public class FinanceiroViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The charge toggled last; HideOrShowList closes it before opening another.
        /// </summary>
        private Financeiro cobrancaAberta;
        private bool isLoading;

        public ObservableCollection<Financeiro> FinanceiroListVencido { get; } = new ObservableCollection<Financeiro>();
        public ObservableCollection<Financeiro> FinanceiroListVencer { get; } = new ObservableCollection<Financeiro>();
        public ObservableCollection<Financeiro> FinanceiroListLiquidado { get; } = new ObservableCollection<Financeiro>();

        public event PropertyChangedEventHandler PropertyChanged;

        public FinanceiroViewModel()
        {
            Carregar();
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLoading)));
            }
        }

        /// <summary>
        /// async void, started from the constructor without awaiting, so the view model is returned
        /// before any data arrives and the lists fill later through collection change events.
        /// </summary>
        private async void Carregar()
        {
            IsLoading = true;
            try
            {
                // If the stored value is not a Usuario, the as-cast gives null and
                // usuario.Matricula below throws, which the catch turns into empty lists.
                var usuario = Application.Current.Properties.ContainsKey("usuarioLogado")
                    ? Application.Current.Properties["usuarioLogado"] as Usuario
                    : new Toolbox().getUserDb();

                var resposta = Application.Current.Properties.ContainsKey("startAppResponse")
                    ? Application.Current.Properties["startAppResponse"] as StartAppResponse
                    : await new Toolbox().VerificaStarApp();

                var conteudo = new StringContent(JsonConvert.SerializeObject(new FinanceiroRequest { Matricula = usuario.Matricula }), Encoding.UTF8, "application/json");
                // The server comes from the start-app response's url, not from Constants; the
                // trailing "/api/" makes the relative name ListaFinanceiro resolve to
                // url/api/ListaFinanceiro.
                var client = new HttpClient { BaseAddress = new Uri(resposta.url + "/api/") };
                var httpResponse = await client.PostAsync("ListaFinanceiro", conteudo);

                var cobrancas = new List<Financeiro>();
                // A non-success status is not treated as an error: the empty list goes on to
                // Separar, so every collection shows its empty row.
                if (httpResponse.IsSuccessStatusCode)
                {
                    var financeiro = JsonConvert.DeserializeObject<FinanceiroResponse>(await httpResponse.Content.ReadAsStringAsync());
                    // A null ListFinanceiro in the JSON keeps the empty list.
                    cobrancas = financeiro.ListFinanceiro ?? cobrancas;
                }

                Separar(cobrancas);
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
                // Filling the lists even on failure replaces stale content with the empty rows.
                Separar(new List<Financeiro>());
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary> Liquidadas pela baixa; as demais pelo vencimento em relação a hoje. </summary>
        public void Separar(List<Financeiro> cobrancas)
        {
            foreach (var cobranca in cobrancas)
            {
                // Comparing .Date drops the time of day: an unpaid charge due yesterday is
                // overdue, one due today is not and goes to the upcoming list, and a paid charge
                // is never overdue whatever its date.
                cobranca.Vencido = !cobranca.IsLiquidado && cobranca.DtVencimento.Date < DateTime.Today;
                // Marks real charges so they can be told apart from the IsEmpty placeholder that
                // Preencher adds.
                cobranca.IsNotEmpty = true;
            }

            // The three filters are disjoint, since Vencido requires not paid; overdue and
            // upcoming run oldest due first, paid runs newest first.
            Preencher(FinanceiroListVencido, cobrancas.Where(x => x.Vencido).OrderBy(x => x.DtVencimento));
            Preencher(FinanceiroListVencer, cobrancas.Where(x => !x.IsLiquidado && !x.Vencido).OrderBy(x => x.DtVencimento));
            Preencher(FinanceiroListLiquidado, cobrancas.Where(x => x.IsLiquidado).OrderByDescending(x => x.DtVencimento));
        }

        private static void Preencher(ObservableCollection<Financeiro> lista, IEnumerable<Financeiro> cobrancas)
        {
            // The same instance is cleared and refilled because the properties are get-only and
            // bound; afterwards each list holds at least one item.
            lista.Clear();
            foreach (var cobranca in cobrancas)
                lista.Add(cobranca);

            // This placeholder is ignored by HideOrShowList.
            if (lista.Count == 0)
                lista.Add(new Financeiro { IsEmpty = true });
        }

        /// <summary> Abre a cobrança tocada e fecha a que estava aberta; tocar de novo a fecha. </summary>
        public void HideOrShowList(Financeiro cobranca)
        {
            if (cobranca == null || cobranca.IsEmpty)
                return;

            // Closing the previous charge first keeps at most one open; tapping the same charge
            // skips this and is toggled below, so a second tap closes it.
            if (cobrancaAberta != null && cobrancaAberta != cobranca)
            {
                cobrancaAberta.IsVisible = false;
                Atualizar(cobrancaAberta);
            }

            cobranca.IsVisible = !cobranca.IsVisible;
            Atualizar(cobranca);
            // Kept even after a closing tap; a later tap on another charge then sets this one's
            // IsVisible to false again, leaving it closed.
            cobrancaAberta = cobranca;
        }

        private void Atualizar(Financeiro cobranca)
        {
            // All three lists are searched though a charge sits in at most one; assigning the item
            // back at its own index raises a Replace notification, which makes the bound list
            // redraw that row.
            foreach (var lista in new[] { FinanceiroListVencido, FinanceiroListVencer, FinanceiroListLiquidado })
            {
                var indice = lista.IndexOf(cobranca);
                if (indice >= 0)
                    lista[indice] = cobranca;
            }
        }
    }
}
