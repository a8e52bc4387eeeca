/*
 * LoginRequest sends login, senha, versao and SO. UsuarioResponse returns the same properties as
 * the Usuario model, but hashes with a stricter parse.
 */
namespace SelbeMex.Arguments
{
    public class LoginRequest
    {
        public string login { get; set; }
        public string senha { get; set; }
        public string versao { get; set; }
        public string SO { get; set; }
    }

    public class UsuarioResponse
    {
        public string Codigo_U { get; set; }
        public string Matricula { get; set; }
        public string CPF { get; set; }
        public string NomeCompleto { get; set; }
        public string Telefone { get; set; }
        public string Celular { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }
        public string ImagemFoto { get; set; }
        public string IdFacebook { get; set; }
        public int CodEscola { get; set; }
        public int CodAluno { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool Sucess { get; set; }
        public string UserNameSSO { get; set; }
        public string PasswordSSO { get; set; }
        public bool ParceiroAtivo { get; set; }

        /// <summary>
        /// Hashes by parsing Matricula as int, so "12345" gives 12345. A null Matricula throws
        /// ArgumentNullException, a non-numeric one throws FormatException, and one beyond int
        /// range throws OverflowException. Any hashing of such an object, for example as a
        /// dictionary key, fails with that exception.
        /// </summary>
        public override int GetHashCode()
        {
            return int.Parse(Matricula);
        }
    }
}
