using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelbeMex.ViewModels;
using PanCardView.CustomViews;
using SelbeMex.Models;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichaFinanceiraPage : ContentPage
    {
        /// <summary>
        /// Sets up the page only; no binding context is assigned here.
        /// </summary>
        public FichaFinanceiraPage()
        {
            // Must run first so elements named in the XAML exist before anything uses them.
            this.InitializeComponent();
        }
    }
}
