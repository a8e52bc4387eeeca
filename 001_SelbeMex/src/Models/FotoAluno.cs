/*
 * SQLite row holding a Nome, a Stream string and a Matricula under an auto-incremented Id, so one
 * Matricula may have several rows.
 */
using SQLite;

namespace SelbeMex.Models
{
    public class FotoAluno
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Stream { get; set; }
        public string Matricula { get; set; }
    }
}
