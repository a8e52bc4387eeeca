/*
 * Loads the menu entries stored locally for a user's registration and caches them, wrapped in a
 * FuncionalidadesSession, under the "funcionalidadesMenu" application property for later use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelbeMex.Arguments.Session;
using SelbeMex.Models;
using SQLite;
using Xamarin.Forms;

namespace SelbeMex.Services
{
    public static class MenuServices
    {
        public static void SetFuncionalidadesMenuSession(Usuario usuario, SQLiteConnection db)
        {
            try
            {
                var funcionalidades = db.Table<FuncionalidadeMenu>().Where(x => x.Matricula == usuario.Matricula).ToList();

                FuncionalidadesSession funcSession = new FuncionalidadesSession();
                funcSession.Funcionalidades = funcionalidades;

                // The old entry is removed first because Add throws on a key that is already
                // present.
                if (Application.Current.Properties.ContainsKey(@"funcionalidadesMenu"))
                {
                    Application.Current.Properties.Remove(@"funcionalidadesMenu");
                }

                Application.Current.Properties.Add(@"funcionalidadesMenu", funcSession);
            }
            catch (NullReferenceException e)
            {
                Console.Write(e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.Write(e.Message.ToString());
            }
        }
    }
}
