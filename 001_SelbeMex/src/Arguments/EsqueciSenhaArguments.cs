/*
 * The request sends only a CPF, and the response returns an Email along with ErrorCode,
 * ErrorMessage and a Sucess flag.
 */
namespace SelbeMex.Arguments
{
    public class EsqueciSenhaRequest
    {
        public string CPF { get; set; }
    }

    public class EsqueciSenhaResponse
    {
        public string Email { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool Sucess { get; set; }
    }
}
