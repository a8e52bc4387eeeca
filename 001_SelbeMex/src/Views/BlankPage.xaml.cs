/*
 * Shows one of three external web portals inside the page's web view, picked by the address string
 * passed to the constructor. The constructor reads the first stored Usuario from the local SQLite
 * database, compares the argument against three Constants values, and calls the matching GoTo
 * method. That method builds a small HTML page whose hidden form posts the user's Matricula and
 * submits itself on load, so the web view lands on the target site. fakeLoading runs in parallel
 * to show a spinner, and IsLoading, Titulo and PropertyChanged supply values to bindings once
 * BindingContext is set.
 */
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using SQLite;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlankPage : ContentPage
    {
        /// <summary>
        /// Backing field for Titulo; the constructor writes it directly, so no change notification
        /// is raised for the initial value.
        /// </summary>
        private String title;
        private bool isLoading = false;
        /// <summary>
        /// Opened when the page object is created, before the constructor body runs, so the Usuario
        /// query below can use it.
        /// </summary>
        private SQLiteConnection db = DbService.IniciarBanco();
        public BlankPage(String url)
        {
            InitializeComponent();

            // Yields null when the Usuario table is empty; the GoTo methods then throw on
            // user.Matricula and handle it in their own catch blocks.
            Usuario user = db.Table<Usuario>().FirstOrDefault();
            IsLoading = false;
            // url must not be null, since Equals is called on it. If it matches none of the three
            // constants, no source is loaded and the title stays null.
            if (url.Equals(Constants.SSO_PORTAL_NEGOCIACAO))
            {
                // Not awaited: fakeLoading returns at its first await, so the form is built and
                // loaded while the spinner is still showing.
                fakeLoading();
                GoToPortalNegociacao(user);
                title = "PORTAL DE NEGOCIAÇÃO";
            }
            else if (url.Equals(Constants.SSO_PLATAFORMA_PAGAMENTOS))
            {
                fakeLoading();
                GoToPagamentosAvencer(user);
                title = "PAGAMENTOS EM CRÉDITO";

            }

            else if (url.Equals(Constants.SSO_AGENDAMENTO_ATENDIMENTO))
            {
                fakeLoading();
                GoToAtendimentoAgendado(user);
                title = "ATENDIMENTO VIRTUAL";

            }

            // Set after title is assigned, so bindings to Titulo read the chosen heading when they
            // attach.
            BindingContext = this;
        }

        /// <summary>
        /// Loads a page whose body onload submits the first form. The browser then POSTs
        /// matriculanegociacaodebito, chave, perfil and loginIntranet to the
        /// /PortalNegociacao/Login/Subscribe/ path under Constants.URL_TORBELIA_PRODUCAO.
        /// </summary>
        private void GoToPortalNegociacao(Usuario user)
        {

            try
            {


                HtmlWebViewSource view = new HtmlWebViewSource();

                view.Html = "<html><body> <h1>Xamarin.Forms</h1> <p>Welcome to SOO.</p> </body></html>";

                // LOGAR NO PORTAL
                // IR PARA PORTAL DE NEGOCIAÇAO
                string sHtml = "<html>" +
                        "<body onload='document.forms[0].submit()'>" +
                        "\r" +
                        "<form ACTION='" + Constants.URL_TORBELIA_PRODUCAO + "" + "/PortalNegociacao/Login/Subscribe/' METHOD='POST'>" +
                        "\r" +
                        " <INPUT TYPE='HIDDEN' Name='matriculanegociacaodebito' Id='' VALUE='" + user.Matricula + "'>" +
                        "\r" +
                        " <INPUT TYPE='HIDDEN' Name='chave' Id='chave' VALUE='CHAVE_PORTAL_PLACEHOLDER'>" +
                        "\r" +
                        " <INPUT TYPE='HIDDEN' Name='perfil' Id='perfil' VALUE='Aluno'>" +
                        "\r" +
                        " <INPUT TYPE='HIDDEN' Name='loginIntranet' Id='' VALUE=''>" +
                        "\r" +
                        "</form></body></html>";

                // Only this assignment reaches the web view; the HTML is inline, so no base URL is
                // involved and the form action must be absolute.
                ssoView.Source = new HtmlWebViewSource { Html = sHtml };
            }
            catch (NullReferenceException e)
            {
                // A null user, or any other failure while building or assigning the source, ends
                // here: IsLoading is cleared and the message goes to the console, so the page
                // stays open with no portal content.
                carregandoCompleto();
                System.Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                carregandoCompleto();
                System.Console.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// Same auto-submitting form technique as GoToPortalNegociacao, but it posts to the
        /// /PlataformaPagamento/Login/Subscribe/ path and sends the Matricula in a field named
        /// matricula.
        /// </summary>
        private void GoToPagamentosAvencer(Usuario user)
        {

            try
            {


                HtmlWebViewSource view = new HtmlWebViewSource();

                view.Html = "<html><body> <h1>Xamarin.Forms</h1> <p>Welcome to SOO.</p> </body></html>";

                // LOGAR NO PORTAL
                // IR PARA PLATAFORMA DE PAGAMENTOS
                string sHtml = "<html>" +
                        "<body onload='document.forms[0].submit()'>" +
                        "\r" +
                        "<form ACTION='" + Constants.URL_TORBELIA_PRODUCAO + "" + "/PlataformaPagamento/Login/Subscribe/' METHOD='POST'>" +
                        "\r" +
                        " <INPUT TYPE='HIDDEN' Name='matricula' Id='' VALUE='" + user.Matricula + "'>" +
                        "\r" +
                        " <INPUT TYPE='HIDDEN' Name='chave' Id='chave' VALUE='CHAVE_PAGAMENTOS_PLACEHOLDER'>" +
                        "\r" +
                        " <INPUT TYPE='HIDDEN' Name='perfil' Id='perfil' VALUE='Aluno'>" +
                        "\r" +
                        " <INPUT TYPE='HIDDEN' Name='loginIntranet' Id='' VALUE=''>" +
                        "\r" +
                        "</form></body></html>"
                ;

                ssoView.Source = new HtmlWebViewSource { Html = sHtml };
            }
            catch (NullReferenceException e)
            {
                carregandoCompleto();
                System.Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                carregandoCompleto();
                System.Console.WriteLine(e.Message);
            }

        }




        /// <summary>
        /// Posts DES_LOGIN and DES_SENHA to a fixed virtual-service address with target _self. The
        /// response therefore replaces the generated page inside the same web view.
        /// </summary>
        private void GoToAtendimentoAgendado(Usuario user)
        {

            try
            {
                HtmlWebViewSource view = new HtmlWebViewSource();

                view.Html = "<html><body> <h1>Xamarin.Forms</h1> <p>Welcome to SOO.</p> </body></html>";

                // LOGAR NO PORTAL
                // IR PARA ATENDIMENTO AGENDADO
                string sHtml = "<html>" +
                        "<body onload='document.forms[0].submit()'>" +
                        "\r" +
                        "<form name='atende' action= 'http://atvirtual.example:88/atendimentovirtual/redireciona_portal.php' method='post' target='_self' >" +
                        "\r" +
                        " <input name='DES_LOGIN' type='hidden' value='"+ user.Matricula + "' />" +
                        "\r" +
                        " <input name='DES_SENHA' type='hidden' value='SENHA_PLACEHOLDER'/>" +
                        "\r" +
                        "</form></body></html>"
                ;
                ssoView.Source = new HtmlWebViewSource { Html = sHtml };
            }

            catch (NullReferenceException e)
            {
                carregandoCompleto();
                System.Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                carregandoCompleto();
                System.Console.WriteLine(e.Message);
            }

        }


        /// <summary>
        /// Builds the same form as GoToAtendimentoAgendado, with the same fields and action.
        /// </summary>
        private void GoToAtendimentoVirtual(Usuario user)
        {

            try
            {
                HtmlWebViewSource view = new HtmlWebViewSource();

                view.Html = "<html><body> <h1>Xamarin.Forms</h1> <p>Welcome to SOO.</p> </body></html>";

                // LOGAR NO PORTAL
                // IR PARA ATENDIMENTO VIRTUAL
                string sHtml = "<html>" +
                        "<body onload='document.forms[0].submit()'>" +
                        "\r" +
                        "<form name='atende' action= 'http://atvirtual.example:88/atendimentovirtual/redireciona_portal.php' method='post' target='_self' >" +
                        "\r" +
                        " <input name='DES_LOGIN' type='hidden' value='" + user.Matricula + "' />" +
                        "\r" +
                        " <input name='DES_SENHA' type='hidden' value='SENHA_PLACEHOLDER'/>" +
                        "\r" +
                        "</form></body></html>"
                ;
                ssoView.Source = new HtmlWebViewSource { Html = sHtml };


            }

            catch (NullReferenceException e)
            {
                carregandoCompleto();
                System.Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                carregandoCompleto();
                System.Console.WriteLine(e.Message);
            }

        }


        /// <summary>
        /// Shows the activity indicator for a fixed 6000 ms and then hides it, whether or not the
        /// web page has finished loading. Because it is async void, callers cannot await it, and
        /// the hide steps run on the captured UI context after the delay.
        /// </summary>
        public async void fakeLoading()
        {
            loading.IsRunning = true;
            loading.IsVisible = true;
            await Task.Delay(6000);
            loading.IsVisible = false;
            loading.IsRunning = false;
        }
        /// <summary>
        /// Sets IsLoading to true through the property, so bound views are notified.
        /// </summary>
        public void carregandoIniciado()
        {
            IsLoading = true;
        }

        /// <summary>
        /// Called from every catch block in the GoTo methods, so a failed load never leaves
        /// IsLoading set.
        /// </summary>
        public void carregandoCompleto()
        {
            IsLoading = false;
        }


        /// <summary>
        /// Bindable page heading; setting it raises PropertyChanged for "Titulo".
        /// </summary>
        public String Titulo
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged("Titulo");
            }
        }
        /// <summary>
        /// Loading flag for bindings. Each set raises PropertyChanged even when the value is
        /// unchanged.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with no subscribers the call
        /// does nothing.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
