/*
 * SQLite row for one Mensagem: Matricula, Titulo, Corpo, Url, Icon and Imagem strings, a Lida
 * flag, a Data time, a MessageId and a Label.
 */
using System;

namespace SelbeMex.Models
{
    public class Mensagem
    {
        /// <summary>
        /// Id is generated locally and is the only key, so MessageId is not unique here and two
        /// rows can share it.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }
        public string Matricula { get; set; }
        public string Titulo { get; set; }
        public string Corpo { get; set; }
        public string Url { get; set; }
        public string Icon { get; set; }
        public string Imagem { get; set; }
        public bool Lida { get; set; }
        public DateTime Data { get; set; }
        public string MessageId { get; set; }
        public string Label { get; set; }
    }
}
