using SelbeMex.Services;
using SelbeMex.Util;
using SelbeMex.ViewModels;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
    }
}
