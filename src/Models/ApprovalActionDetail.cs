/*
 * One changed field of an approval action, with its name and old and new values as strings, linked
 * through ApprovalActionId.
 */
namespace MobileApp.Models
{
    public class ApprovalActionDetail
    {
        public long Id { get; set; }
        public long ApprovalActionId { get; set; }
        public string FieldName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
