namespace MobileApp.Models
{
    /// <summary>
    /// Testler için kullanılacak model.
    /// </summary>
    public class TestModel
    {
        /// <summary>
        /// Only plain values, with no attributes or navigation properties.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
    }
}
