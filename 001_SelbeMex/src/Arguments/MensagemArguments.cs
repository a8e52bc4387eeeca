/*
 * MensagemRequest carries a Matricula and Label with a received time and a nullable
 * DataHoraLeitura, where null means no value. MensagemResponse returns Matricula and LabelMessage
 * with ErrorCode, ErrorMessage and Sucess.
 */
using System;

namespace SelbeMex.Arguments
{
    public class MensagemRequest
    {
        public string Matricula { get; set; }
        public string Label { get; set; }
        public DateTime DataHoraRecebido { get; set; }
        public DateTime? DataHoraLeitura { get; set; }
    }

    public class MensagemResponse
    {
        public string Matricula { get; set; }
        public string LabelMessage { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool Sucess { get; set; }
    }
}
