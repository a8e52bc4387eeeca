/*
 * Plain item with a string Id, Text and Description. Its string Id matches the string ids that
 * IDataStore methods take.
 */
namespace SelbeMex.Models
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
}
