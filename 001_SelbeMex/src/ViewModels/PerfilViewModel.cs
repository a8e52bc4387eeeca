using System;
using System.Windows.Input;
using SelbeMex.Util;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SelbeMex.ViewModels
{
    public class PerfilViewModel
    {
        /// <summary> Abre no navegador a página de feedback da universidade. </summary>
        public ICommand OpenWebCommand { get; } = new Command(async () =>
            await Browser.OpenAsync(new Uri(Constants.URL_TORBELIA + "/feedback"), BrowserLaunchMode.SystemPreferred));
    }
}
