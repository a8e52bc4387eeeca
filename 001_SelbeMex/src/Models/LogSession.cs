/*
 * SQLite row with the same fields as UserSession except Lembrar, plus a dataLogin time, under an
 * auto-incremented Id.
 */
using SQLite;
using System;

namespace SelbeMex.Models
{
    public class LogSession
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Matricula { get; set; }
        public int CodCurso { get; set; }
        public int CodEscola { get; set; }
        public int CodCampus { get; set; }
        public DateTime dataLogin { get; set; }
    }
}
