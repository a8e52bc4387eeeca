/*
 * On appearing, refreshes the student course data and loads the start-up response, preferring the
 * copy cached in application properties.
 */
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Util;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelbeMex.Views
{
    public partial class FinanceiroPage : TabbedPage
	{
        /// <summary>
        /// Resolves to appdb.db3 in the platform's personal documents folder.
        /// </summary>
        static string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "appdb.db3");
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            cursoAluno = toolbox.VerifyCursoAluno();
            if (Application.Current.Properties.ContainsKey("startAppResponse"))
            {
                // The as cast leaves response null when the stored value is not a
                // StartAppResponse.
                response = Application.Current.Properties["startAppResponse"] as StartAppResponse;
            }
            else
            {
                response = await toolbox.VerificaStarApp();
            }
        }
    }
}
