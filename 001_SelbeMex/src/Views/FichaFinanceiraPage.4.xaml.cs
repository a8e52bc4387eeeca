using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class FichaFinanceiraPage : ContentPage
    {
    }
}
