/*
 * A plain id, text and description triple, all strings.
 */
namespace MobileApp.Models
{
    public class Item
    {
        public string Id { get; set; }
        public string Text { get; set; }

        public string Description { get; set; }
    }
}
