/*
 * A per-company document type with a name, a description and three independent flags; nothing here
 * enforces any combination of the flags.
 */
namespace MobileApp.Models
{
    public class BelgeTanim
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public string Ad { get; set; }
        public string Description { get; set; }
        public bool RecruitmentDocument { get; set; }
        public bool RequestFromHr { get; set; }
        public bool ToBeUploadedDocument { get; set; }
    }
}
