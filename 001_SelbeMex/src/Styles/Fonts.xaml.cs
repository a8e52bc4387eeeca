/*
 * Code-behind for a compiled XAML resource dictionary that loads its markup on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {
            InitializeComponent();
        }
    }
}
