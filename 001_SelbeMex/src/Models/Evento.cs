/*
 * Plain record of one Evento: Imagem, Titulo, Texto, a Like count, DataEvento, and HoraInicial and
 * HotaFinal held as full DateTime values.
 */
using System;

namespace SelbeMex.Models
{
    public class Evento
    {
        public int Id { get; set; }
        public string Imagem { get; set; }
        public string Titulo { get; set; }
        public string Texto { get; set; }
        public int Like { get; set; }
        public DateTime DataEvento { get; set; }
        public DateTime HoraInicial { get; set; }
        public DateTime HotaFinal { get; set; }
    }
}
