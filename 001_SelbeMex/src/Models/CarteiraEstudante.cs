/*
 * SQLite row holding the same image addresses and DataExpira as CarteirinhaResponse, plus a
 * Criacao time, keyed by Matricula so the table keeps one row per Matricula.
 */
using System;

namespace SelbeMex.Models
{
    public class CarteiraEstudante
    {
        [SQLite.PrimaryKey]
        public string Matricula { get; set; }
        public string EnderecoImagemFront { get; set; }
        public string EnderecoImagemBack { get; set; }
        public DateTime DataExpira { get; set; }
        public DateTime Criacao { get; set; }
    }
}
