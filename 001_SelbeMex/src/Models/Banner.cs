/*
 * Holds one banner as listed in BannerResponse: Id, Nome, Posicao, Link and Descricao, a nullable
 * IdImagem, NomeImg, IdArquivo typed as object, UrlArquivo, a Color string, and AlturaRep and
 * LarguraRep as doubles.
 */
namespace SelbeMex.Models
{
    public class Banner
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public int Posicao { get; set; }
        public string Link { get; set; }
        public string Descricao { get; set; }
        public int? IdImagem { get; set; }
        public string NomeImg { get; set; }
        public object IdArquivo { get; set; }
        public string UrlArquivo { get; set; }
        public string Color { get; set; }
        public double AlturaRep { get; set; }
        public double LarguraRep { get; set; }
    }
}
