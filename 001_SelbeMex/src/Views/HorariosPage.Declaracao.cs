namespace SelbeMex.Views {
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using SelbeMex.Util;
    using SelbeMex.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class HorariosPage : global::Xamarin.Forms.TabbedPage, global::System.ComponentModel.INotifyPropertyChanged {
    }
}
