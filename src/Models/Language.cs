namespace MobileApp.Models
{
    /// <summary>
    /// Şirketin destek verdiği dillerin bilgilerini içerir.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// A short key holds at most 32767 languages.
        /// </summary>
        public short Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string OriginalName { get; set; }
    }
}
