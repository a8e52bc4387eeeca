using SelbeMex.Models;
using SelbeMex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class FichaFinanceiraPage : ContentPage
    {
    }
}
