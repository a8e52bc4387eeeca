/*
 * Holds one DisciplinaMatriculada with course, campus, turno, subject and class labels, total
 * hours and lesson count, then the assessment and attendance values. Almost everything after
 * QtdAulasDisc is nullable, so a missing value stays null rather than zero.
 */
using System;

namespace SelbeMex.Models
{
    public class DisciplinaMatriculada
    {
        public string Curso { get; set; }
        public string Campus { get; set; }
        public string Turno { get; set; }
        public string SiglaDisciplina { get; set; }
        public string Disciplina { get; set; }
        public string TipoDisciplina { get; set; }
        public double CHTotalDisc { get; set; }
        public int QtdAulasDisc { get; set; }
        public string Turma { get; set; }
        public string TipoAula { get; set; }
        /// <summary>
        /// P1 to P4, Recuperacao and SegundaChamada each pair a nullable date with a nullable Nota,
        /// so either one can be absent on its own.
        /// </summary>
        public DateTime? DtP1 { get; set; }
        public double? NotaP1 { get; set; }
        public DateTime? DtP2 { get; set; }
        public double? NotaP2 { get; set; }
        public DateTime? DtP3 { get; set; }
        public double? NotaP3 { get; set; }
        public DateTime? DtP4 { get; set; }
        public double? NotaP4 { get; set; }
        public DateTime? DtRecuperacao { get; set; }
        public double? NotaRecuperacao { get; set; }
        public DateTime? DtSegundaChamada { get; set; }
        public double? NotaSegundaChamada { get; set; }
        /// <summary>
        /// The attendance values are nullable too. ReprovadoFaltas is an int?, not a bool.
        /// </summary>
        public int? NumFaltas { get; set; }
        public int? NumAulasDadas { get; set; }
        public DateTime? UltimaDtAula { get; set; }
        public double? PercFaltas { get; set; }
        public int? ReprovadoFaltas { get; set; }
    }
}
