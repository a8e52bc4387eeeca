using SelbeMex.Models;
using SelbeMex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichaFinanceiraPage : ContentPage
    {
        public FichaFinanceiraPage()
        {
            InitializeComponent();

            // Every binding in the page's XAML, such as Items, resolves against this view model,
            // and each page gets its own instance.
            BindingContext = new ViewModelItemFichaFinanceira();
        }
    }
}
