/*
 * Ties a Matricula and CodCurso to one CodFuncionalidade and its Nome_Funcionalidade.
 */
namespace SelbeMex.Models
{
    public class FuncionalidadeMenu
    {
        public string Matricula { get; set; }
        public int CodCurso { get; set; }
        public int CodFuncionalidade { get; set; }
        public string Nome_Funcionalidade { get; set; }
    }
}
