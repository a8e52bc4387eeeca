/*
 * Stores in SQLite the scalar fields of CursoMenuViewResponse, without its nested functionality
 * list or topics record.
 */
using SQLite;

namespace SelbeMex.Models
{
    public class CursoAluno
    {
        /// <summary>
        /// Id is generated on insert and is the only key, so the same Matricula, or the same
        /// Matricula and CodCurso, can appear in many rows.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Matricula { get; set; }
        public int CodAluno { get; set; }
        public int CodCurso { get; set; }
        public int CodEscola { get; set; }
        public int CodCampus { get; set; }
        public string Curso { get; set; }
        public string Campus { get; set; }
        public int CodCurriculo { get; set; }
        public int CodTurno { get; set; }
        public string Turno { get; set; }
        public int CodStatus { get; set; }
        public int LoginApp { get; set; }
    }
}
