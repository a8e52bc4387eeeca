/*
 * Holds the record nested in CursoMenuViewResponse: CodEscola, TipoCurso, Modalidade,
 * TipoCurso_Modalidade, Curso and Campus.
 */
namespace SelbeMex.Models
{
    public class TopicosPorAlunoCurso
    {
        public int CodEscola { get; set; }
        public string TipoCurso { get; set; }
        public string Modalidade { get; set; }
        public string TipoCurso_Modalidade { get; set; }
        public string Curso { get; set; }
        public string Campus { get; set; }
    }
}
