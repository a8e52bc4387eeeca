/*
 * SQLite row with the same properties as UsuarioResponse, keyed by Matricula. TokenService reads
 * the first row of this table to put a Matricula on its exception log.
 */
namespace SelbeMex.Models
{
    public class Usuario
    {
        public string Codigo_U { get; set; }
        /// <summary>
        /// As the primary key, Matricula is unique in the table, so the table holds at most one row
        /// per Matricula value.
        /// </summary>
        [SQLite.PrimaryKey]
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
        /// A numeric Matricula that fits in int is its own hash: "12345" hashes to 12345. Any other
        /// Matricula, or none, hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return int.TryParse(Matricula, out int hash) ? hash : 0;
        }
    }
}
