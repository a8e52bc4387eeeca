/*
 * Holds one Financeiro entry as listed in FinanceiroResponse. Money amounts are doubles.
 * ValorGratuidade and the three recalculation amounts are nullable, while ValorOriginal,
 * ValorFinal and ValorLiquidado default to 0. The bool flags and the two Sinal strings carry no
 * logic here and hold whatever the code filling the object sets.
 */
using System;

namespace SelbeMex.Models
{
    public class Financeiro
    {
        /// <summary>
        /// CodAlunoEscola is a string, while CODITEM, CodStatus and SeqDocumento are ints.
        /// </summary>
        public string CodAlunoEscola { get; set; }
        public int CODITEM { get; set; }
        public int CodStatus { get; set; }
        public DateTime DtCompetencia { get; set; }
        public int SeqDocumento { get; set; }
        public string Status { get; set; }
        public string Curso { get; set; }
        public string TipoServico { get; set; }
        public string Servico { get; set; }
        public DateTime DtVencimento { get; set; }
        /// <summary>
        /// Null here means no amount. HasCreditoRecalc and HasDebitoRecalc are separate settable
        /// flags and are not derived from these nulls in this class.
        /// </summary>
        public double? ValorGratuidade { get; set; }
        public double? ValorCreditoRecalc { get; set; }
        public double? ValorDebitoRecalc { get; set; }
        public double? ValorRecalculo { get; set; }
        public double ValorOriginal { get; set; }
        public double ValorFinal { get; set; }
        public double ValorLiquidado { get; set; }
        public string LinhaDigitavel { get; set; }
        public bool IsLiquidado { get; set; }
        public bool HasCreditoRecalc { get; set; }
        public bool HasDebitoRecalc { get; set; }
        public bool IsVisible { get; set; }
        public string Sinal { get; set; }
        public string SinalGratuidade { get; set; }
        public bool Vencido { get; set; }
        public bool DataSuperior30dias { get; set; }
        public bool MostrarRegistro { get; set; }
        public bool MostrarCopiarLinha { get; set; }
        /// <summary>
        /// IsEmpty and IsNotEmpty are independent settable properties, and nothing in this class
        /// keeps them opposite.
        /// </summary>
        public bool IsEmpty { get; set; }
        public bool IsNotEmpty { get; set; }
    }
}
