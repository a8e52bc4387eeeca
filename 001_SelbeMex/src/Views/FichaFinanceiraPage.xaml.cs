/*
 * Code-behind for a finance screen with three tabs: overdue, upcoming and settled entries. Each
 * tab switches which of three lists is visible and greys its own button. The logged-in user comes
 * from the application properties, or from the local SQLite table if none is stored there. Tapping
 * an entry expands it through the bound FinanceiroViewModel and remembers it. The copy button then
 * logs the event to a server whose base URL comes from the start-up response, and puts the entry's
 * digitable line on the clipboard.
 */
using System;
using System.Threading.Tasks;
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.ViewModels;
using SQLite;
using System.ComponentModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelbeMex.Util;
using Newtonsoft.Json;
using System.Text;
using Xamarin.Essentials;
using Plugin.Clipboard;

namespace SelbeMex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FichaFinanceiraPage : ContentPage
	{
		private Usuario user;
		private StartAppResponse response;

		/// <summary>
		/// Opened when the page is constructed; the constructor reads its Usuario table only when
		/// no usable user is stored in the application properties.
		/// </summary>
		SQLiteConnection db = new SQLiteConnection(dbPath);

		FinanceiroViewModel vm;

		public event PropertyChangedEventHandler PropertyChanged;

		Financeiro financeiro_clicado;

		CursoAluno cursoAluno;
		Toolbox toolbox;

		public FichaFinanceiraPage()
		{
			InitializeComponent();

			// Any failure here is only written to the console, so user may stay null.
			try
			{
				toolbox = new Toolbox();
				response = new StartAppResponse();

				DeviceInfo.Platform.ToString();
				if (Xamarin.Forms.Application.Current.Properties.ContainsKey("usuarioLogado"))
					user = (Xamarin.Forms.Application.Current.Properties["usuarioLogado"] as Usuario);

				// With no stored value, or one that is not a Usuario ("as" gives null), the first
				// locally saved user is used instead.
				if (user == null)
					user = db.Table<Usuario>().FirstOrDefault();
			}
			catch (Exception e)
			{
				Console.Write(e.Message);
			}
		}

		/// <summary>
		/// Runs every time the page is shown: the course data is refreshed and the overdue tab is
		/// selected again. The start-up response is taken from the application properties if
		/// cached, and fetched otherwise. LogAction builds its server address from that response.
		/// </summary>
		protected async override void OnAppearing()
		{
			base.OnAppearing();

			cursoAluno = toolbox.VerifyCursoAluno();

			BtnStartScreen();

			if (Application.Current.Properties.ContainsKey("startAppResponse"))
			{
				response = Xamarin.Forms.Application.Current.Properties["startAppResponse"] as StartAppResponse;
			}
			else
			{
				response = await toolbox.VerificaStarApp();
			}
		}

		/// <summary>
		/// Grey "#999999" marks the active tab and amber "#fcaf14" marks the others; the same
		/// pattern appears in each tab handler.
		/// </summary>
		void TapGestureRecognizer_Vencido(object sender, System.EventArgs e)
		{
			btnVencer.BackgroundColor = Color.FromHex("#fcaf14");
			btnVencido.BackgroundColor = Color.FromHex("#999999");
			btnLiquidado.BackgroundColor = Color.FromHex("#fcaf14");

			lvRegistrosVencidos.IsVisible = true;
			lvRegistrosVencer.IsVisible = false;
			lvRegistrosLiquidado.IsVisible = false;
		}

		/// <summary>
		/// Produces the same state as tapping the overdue tab, so each appearance starts there.
		/// </summary>
		void BtnStartScreen()
		{
			btnVencer.BackgroundColor = Color.FromHex("#fcaf14");
			btnVencido.BackgroundColor = Color.FromHex("#999999");
			btnLiquidado.BackgroundColor = Color.FromHex("#fcaf14");

			lvRegistrosVencidos.IsVisible = true;
			lvRegistrosVencer.IsVisible = false;
			lvRegistrosLiquidado.IsVisible = false;
		}

		void TapGestureRecognizer_Vencer(object sender, System.EventArgs e)
		{
			btnVencer.BackgroundColor = Color.FromHex("#999999");
			btnVencido.BackgroundColor = Color.FromHex("#fcaf14");
			btnLiquidado.BackgroundColor = Color.FromHex("#fcaf14");

			lvRegistrosVencidos.IsVisible = false;
			lvRegistrosVencer.IsVisible = true;
			lvRegistrosLiquidado.IsVisible = false;
		}

		void TapGestureRecognizer_Liquidado(object sender, System.EventArgs e)
		{
			btnVencer.BackgroundColor = Color.FromHex("#fcaf14");
			btnVencido.BackgroundColor = Color.FromHex("#fcaf14");
			btnLiquidado.BackgroundColor = Color.FromHex("#999999");

			lvRegistrosVencidos.IsVisible = false;
			lvRegistrosVencer.IsVisible = false;
			lvRegistrosLiquidado.IsVisible = true;
		}

		/// <summary>
		/// The view model expands or collapses the tapped entry. The entry is also kept in
		/// financeiro_clicado, which the copy button reads.
		/// </summary>
		void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
		{
			financeiro_clicado = new Financeiro();

			var vmf = this.BindingContext as FinanceiroViewModel;
			var Item = e.Item as Financeiro;

			vmf.HideOrShowList(Item);
			financeiro_clicado = Item;
		}

		/// <summary>
		/// Posts the log entry as JSON to response.url + "/api/InsertLogApp", using the stored
		/// "access_token" as a Bearer token. It returns true only for a success status code. Any
		/// exception gives false, including a missing "access_token" key, because the dictionary
		/// indexer throws for it.
		/// </summary>
		private async Task<bool> LogAction(string matricula, string evento, string versao, string so)
		{
			var request = new LogRequest
			{
				matricula = matricula,
				evento = evento,
				versao = versao,
				so = so
			};
			var iten = JsonConvert.SerializeObject(request);
			var content = new StringContent(iten, Encoding.UTF8, "application/json");
			string requestUri = string.Empty;

			try
			{
				var token = Xamarin.Forms.Application.Current.Properties["access_token"] as string;

				var client = new HttpClient
				{
					BaseAddress = new Uri(response.url + "/api/")
				};
				client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

				requestUri = string.Format("{0}", "InsertLogApp");

				var respons = await client.PostAsync(requestUri, content);
				if (!respons.IsSuccessStatusCode)
					return false;

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Uses the entry last tapped. Spaces and then dots are stripped, so "1234.5 678" becomes
		/// "12345678". The result of LogAction is not checked, so copying goes ahead even when
		/// logging fails.
		/// </summary>
		async void CopiarLinhaDigitavel(object sender, System.EventArgs e)
		{
			string linhaDigitavel = financeiro_clicado.LinhaDigitavel.Replace(" ", "");

			string removePoint = linhaDigitavel.Replace(".", "");

			var platform = DeviceInfo.Platform;
			var versao = Constants.VersaoApp.Replace("Versão: ", "");
			var so = platform.ToString();

			await LogAction(this.user.Matricula, Constants.FINANCEIRO, versao, so);

			string text = await CrossClipboard.Current.GetTextAsync();
			// The text is written again until reading the clipboard back returns exactly the
			// stripped line.
			do
			{
				CrossClipboard.Current.SetText(removePoint);
				text = await CrossClipboard.Current.GetTextAsync();
			} while (!text.Equals(removePoint));

			// The alert shows what was read back from the clipboard, not the local string.
			string value = await CrossClipboard.Current.GetTextAsync();
			await DisplayAlert("Linha digitágel", value + " \n copiada para área de transferência com sucesso!", "Fechar");
		}

		#region CARREGANDO
		private bool isLoading;

		public void carregandoIniciado()
		{
			IsLoading = true;
		}

		public void carregandoCompleto()
		{
			IsLoading = false;

		}

		/// <summary>
		/// The setter raises the notification on every assignment, even when the value does not
		/// change.
		/// </summary>
		public bool IsLoading
		{
			get
			{
				return isLoading;
			}
			set
			{
				isLoading = value;
				RaisePropertyChanged("IsLoading");
			}
		}

		public void RaisePropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		#endregion

	}
}
