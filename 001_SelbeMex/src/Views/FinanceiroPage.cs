using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelbeMex.ViewModels;
using SelbeMex.Views;
using Plugin.FirebasePushNotification;
using System.Diagnostics;

namespace SelbeMex.Views
{
	public partial class FinanceiroPage : TabbedPage
	{
	}
}
