/*
 * Holds one Horario slot: codes, Sigla, Turma, Disciplina and TipoAula, DtAula with DiaSemana and
 * Tempo, Professor, Sala2, and start and end times as strings. ImgNoAula, NoAula, Elements,
 * FontSize and HeightRequest sit beside the data and carry no logic here.
 */
using SelbeMex.Util;
using System;

namespace SelbeMex.Models
{
    public class Horario
    {
        public string Codigo_U { get; set; }
        public string CodAlunoEscola { get; set; }
        public string Sigla { get; set; }
        public string Turma { get; set; }
        public string Disciplina { get; set; }
        public string TipoAula { get; set; }
        /// <summary>
        /// HoraInicial and HoraFinal are strings kept apart from this DateTime, so nothing in this
        /// class ties them to its date.
        /// </summary>
        public DateTime DtAula { get; set; }
        public int DiaSemana { get; set; }
        public int Tempo { get; set; }
        public string Professor { get; set; }
        public string Sala2 { get; set; }
        public string HoraInicial { get; set; }
        public string HoraFinal { get; set; }
        public string ImgNoAula { get; set; }
        public bool NoAula { get; set; }
        public bool Elements { get; set; }
        public double FontSize { get; set; }
        public double HeightRequest { get; set; }
    }
}
