/*
 * Describes one toolbar entry: Icon, Title, a Page name, ColorStart, ColorEnd and TextColor as
 * strings, an integer Position and a Url.
 */
namespace SelbeMex.Models
{
    public class Toolbar
    {
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Page { get; set; }
        public string ColorStart { get; set; }
        public string ColorEnd { get; set; }
        public string TextColor { get; set; }
        public int Position { get; set; }
        public string Url { get; set; }
    }
}
