/*
 * An approval's id, a text-typed decision and optional extra info.
 */
namespace MobileApp.Models
{
    public class MobileApprovalResult
    {
        public int ApprovalId { get; set; }
        public string DidApprove { get; set; }
        public string AdditionalInfo { get; set; }

    }
}
