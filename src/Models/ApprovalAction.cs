/*
 * Holds one approval step taken on a record, with per-field changes kept as ApprovalActionDetail
 * rows whose ApprovalActionId matches this Id. The details collection is created on demand, so
 * callers can add to it without a null check.
 */
using System;
using System.Collections.Generic;

namespace MobileApp.Models
{
    public class ApprovalAction
    {
        private ICollection<ApprovalActionDetail> _approvalActionDetails;
        public long Id { get; set; }
        public int ApprovalId { get; set; }
        public int ApprovalIdentityId { get; set; }
        public string RecordId { get; set; }
        public byte Status { get; set; }
        public bool? ShowForTimeline { get; set; }
        public bool? IsRead { get; set; }
        public Guid UserId { get; set; }
        public Guid SessionId { get; set; }
        public string AdditionalInfo { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public virtual ICollection<ApprovalActionDetail> ApprovalActionDetails
        {
            // Never returns null: if the field is null, even after null was assigned, a new empty
            // List is stored and returned.
            get => _approvalActionDetails ?? (_approvalActionDetails = new List<ApprovalActionDetail>());
            set => _approvalActionDetails = value;
        }
    }
}
