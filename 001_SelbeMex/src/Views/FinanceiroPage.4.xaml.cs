using SelbeMex.Models;
using SelbeMex.Services;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using System;
using System.Diagnostics;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SelbeMex.Views.AguardePage;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinanceiroPage : TabbedPage
    {
        /// <summary>
        /// Subscribes to the topic and wires push handlers before InitializeComponent, so they are
        /// in place even if the page's XAML setup throws.
        /// </summary>
        public FinanceiroPage()
        {
            // Subscribing to the "cobrancas" topic lets billing pushes reach every device without
            // storing the token on a server first.
            CrossFirebasePushNotification.Current.Subscribe("cobrancas");

            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                // Keeps the newest device token under "pushkey"; each refresh overwrites the
                // previous one.
                Preferences.Set("pushkey", p.Token);
            };

            CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
                try
                {
                    // The access-blocked check runs before the "pushNotification" preference, so a
                    // blocked message appears even when the user has turned notifications off.
                    if (p.Data.ContainsKey("bloquear"))
                    {
                        if (p.Data["bloquear"].ToString() == "1")
                        {
                            Mensagem espelhoAtivo = new Mensagem()
                            {
                                Title = "Acesso Negado",
                                Message = $"Seu acesso está temporariamente bloqueado.\nAguarde até que seu gerente ou administrador libere novamente.",
                                Ok = "Fechar",
                                Tarefa = null,
                                Page = null
                            };

                            Mensagens(espelhoAtivo);
                            return;
                        }
                    }
                    // Every branch below uses the indexer, which throws when "action" or "IDCron"
                    // is missing; the catch then logs and the rest of the chain is skipped.
                    if (Preferences.Get("pushNotification", true))
                    {
                        // Because this test comes first, a payload whose action is in this list is
                        // only refreshed, even if it also carries an IDCron of 7, 8, 9 or 12.
                        if (p.Identifier == "Gerente_Corrigir" || p.Data["action"].ToString() == "buscar_espelho" || p.Data["action"].ToString() == "buscar_ponto" ||
                            p.Data["action"].ToString() == "buscar_fechamento" || p.Data["action"].ToString() == "buscar_pagamento" || p.Data["action"].ToString() == "buscar_despesa_caixa_p" ||
                            p.Data["action"].ToString() == "buscar_cobranca" || p.Data["action"].ToString() == "buscar_escala" || p.Data["action"].ToString() == "buscar_bloqueio" ||
                            p.Data["action"].ToString() == "buscar_loja")
                        {
                            AtualizarInformacoes();
                        }
                        else if (p.Data["IDCron"].ToString() == "7")
                        {
                            // Each IDCron branch is also gated by its own preference, which
                            // defaults to true if it was never set.
                            if (Preferences.Get("cobrancaPush", true))
                            {
                                // IDCron 7, 8 and 9 store billing profiles "3", "2" and "4",
                                // record the date and clear "bloquearFinanceiro"; only 7 stays on
                                // this page, while 8 and 9 open the license screen.
                                Preferences.Set("perfilAsaas", "3");
                                Preferences.Set("UpdatePerfilAsaas", DateTime.Now.ToLongDateString());
                                Preferences.Set("bloquearFinanceiro", 0);

                                AtualizarInformacoes();
                            }
                        }
                        else if (p.Data["IDCron"].ToString() == "8")
                        {
                            if (Preferences.Get("lembreteCobrancaPush", true))
                            {
                                Preferences.Set("perfilAsaas", "2");
                                Preferences.Set("UpdatePerfilAsaas", DateTime.Now.ToLongDateString());
                                Preferences.Set("bloquearFinanceiro", 0);

                                App.NavegarPage(new LicenseScanPage());
                            }
                        }
                        else if (p.Data["IDCron"].ToString() == "9")
                        {
                            if (Preferences.Get("bloqueioPush", true))
                            {
                                Preferences.Set("perfilAsaas", "4");
                                Preferences.Set("UpdatePerfilAsaas", DateTime.Now.ToLongDateString());
                                Preferences.Set("bloquearFinanceiro", 0);

                                App.NavegarPage(new LicenseScanPage());
                            }
                        }
                        else if (p.Data["action"].ToString() == "bloquear")
                        {
                            App.NavegarPage(new LicenseScanPage());
                        }
                        else if (p.Data["action"].ToString() == "espelho")
                        {
                            ProcessarEspelho();
                        }
                        else if (p.Data["IDCron"].ToString() == "12")
                        {
                            ProcessarEspelho();
                        }
                        else if (p.Data["action"].ToString() == "desbloquear")
                        {
                            // Fire-and-forget, so the catch here never sees errors raised after
                            // EnviarStatus first awaits.
                            _ = EnviarStatus();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"Erro capturado: {ex.Message}");
                }
            };

            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // "primeiroUso" is cleared before the defaults are written, so this block runs only
            // once per install.
            if (Preferences.Get("primeiroUso", true))
            {
                Preferences.Set("primeiroUso", false);
                Preferences.Set("cobrancaPush", true);
                Preferences.Set("lembreteCobrancaPush", true);
                Preferences.Set("bloqueioPush", true);
                Preferences.Set("espelhoPush", true);
                Preferences.Set("pushNotification", true);
            }

            this.Popped += FinanceiroPage_Popped;

            if (Preferences.Get("financeiroLiberado", false))
            {
                NotificarMembros();
            }

            // Runs on every construction, whether or not the "financeiroLiberado" notice above was
            // sent.
            AtualizarInformacoes();

            Espelho();
        }
    }
}
