using SelbeMex.ViewModels;
using SelbeMex.Views;
using SelbeMex.Models;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
        
    }
}
