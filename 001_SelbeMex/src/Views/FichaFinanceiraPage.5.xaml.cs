using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelbeMex.ViewModels;
using SelbeMex.Models;

namespace SelbeMex.Views
{
    public partial class FichaFinanceiraPage : ContentPage
    {
    }
}
