using SelbeMex.Models;
using SelbeMex.ViewModels;
using Plugin.Clipboard;
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class HorariosPage : TabbedPage, INotifyPropertyChanged
    {
        void Relayout()
        {
            // Reloads the XAML on every call, so each update rebuilds the tabs from scratch.
            InitializeComponent();

            // Only "UpdateSchedules" messages whose sender is a HorariosPage trigger this rebuild;
            // the subscription made by the previous rebuild is dropped first.
            MessagingCenter.Unsubscribe<HorariosPage>(this, "UpdateSchedules");
            MessagingCenter.Subscribe<HorariosPage>(this, "UpdateSchedules", (_) =>
            {
                Relayout();
            });
        }
    }
}
