using SelbeMex.ModelsDAO;
using SelbeMex.Services;
using SelbeMex.Utils;
using SelbeMex.ViewModels;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
    }
}
