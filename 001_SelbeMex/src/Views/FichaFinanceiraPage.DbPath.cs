/*
 * Gives FichaFinanceiraPage one shared path to the SQLite database file.
 */
using SelbeMex.Models;
using SQLite;
using System;
using System.IO;
using Xamarin.Forms;

namespace SelbeMex.Views
{
    public partial class FichaFinanceiraPage : ContentPage
    {
        /// <summary>
        /// Being static, this path is computed once per type and shared by every page instance.
        /// </summary>
        static string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "appdb.db3");
    }
}
