using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichaFinanceiraPage : ContentPage
    {
        /// <summary>
        /// Constructor must call InitializeComponent, or the XAML-declared controls stay null.
        /// </summary>
        public FichaFinanceiraPage()
        {
            InitializeComponent();
        }
    }
}
