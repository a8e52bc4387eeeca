using System.ComponentModel;
using Xamarin.Forms;
using SelbeMex.ViewModels;
  
namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
    }
}
