using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelbeMex.ViewModels;
using SelbeMex.Views;

namespace SelbeMex.Views
{
	public partial class FinanceiroPage : TabbedPage
	{
	}
}
