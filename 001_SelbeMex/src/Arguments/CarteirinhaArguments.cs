/*
 * The request sends a Matricula with a Token, and the response returns front and back image
 * addresses, a DataExpira date, ErrorCode, ErrorMessage and a Sucess flag.
 */
using System;

namespace SelbeMex.Arguments
{
    public class CarteirinhaRequest
    {
        public string Matricula { get; set; }
        public string Token { get; set; }
    }

    public class CarteirinhaResponse
    {
        public string Matricula { get; set; }
        public string EnderecoImagemFront { get; set; }
        public string EnderecoImagemBack { get; set; }
        public DateTime DataExpira { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool Sucess { get; set; }
    }
}
