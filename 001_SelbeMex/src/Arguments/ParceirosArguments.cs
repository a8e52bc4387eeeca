/*
 * ParceirosRequest carries only a Matricula. Each ParceirosResponse holds IdParceiro, Nome,
 * Imagem, Descricao, TituloPromo, Promocao, a Link and an integer Posicao.
 */
namespace SelbeMex.Arguments
{
    public class ParceirosRequest
    {
        public string Matricula { get; set; }
    }

    public class ParceirosResponse
    {
        public int IdParceiro { get; set; }
        public string Nome { get; set; }
        public string Imagem { get; set; }
        public string Descricao { get; set; }
        public string TituloPromo { get; set; }
        public string Promocao { get; set; }
        public string Link { get; set; }
        public int Posicao { get; set; }
    }
}
