using SelbeMex.Models;
using SelbeMex.Services;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using System;
using System.Diagnostics;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class FinanceiroPage : TabbedPage
    {
    }
}
