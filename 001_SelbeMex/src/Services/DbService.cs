/*
 * Opens the app's single SQLite file, appdb.db3 in the personal documents folder. CriarTabelas
 * also creates or updates the tables for the eight model types, while IniciarBanco only opens the
 * file and so relies on those tables already existing. Each call returns a new connection that the
 * caller keeps.
 */
using SQLite;
using SelbeMex.Models;
using System.IO;
using System;

namespace SelbeMex.Services
{
    public static class DbService
    {
        public static SQLiteConnection CriarTabelas()
        {
            string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "appdb.db3");

            var db = new SQLiteConnection(dbPath, true);

            db.CreateTable<Usuario>();
            db.CreateTable<CursoAluno>();
            db.CreateTable<CarteiraEstudante>();
            db.CreateTable<LogSession>();
            db.CreateTable<FotoAluno>();
            db.CreateTable<Mensagem>();
            db.CreateTable<FuncionalidadeMenu>();
            db.CreateTable<TopicosPorAlunoCurso>();

            return db;
        }
    
        public static SQLiteConnection IniciarBanco()
        {
            var dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "appdb.db3");

            var db = new SQLiteConnection(dbPath, true);

            return db;
        }
    }
}
