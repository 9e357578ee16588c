/*
 * Holds one message addressed to a user, a role or both, since UserId and RoleId are each
 * nullable.
 */
using MobileApp.Enums;
using System;

namespace MobileApp.Models
{
    /// <summary>
    /// Personele ya da ilgili role yollanan mesajlar için
    /// verileri içeren model.
    /// </summary>
    public class PersonelMesaj
    {
        public int Id { get; set; }
        public Guid? UserId { get; set; }
        public Guid? RoleId { get; set; }
        public MessageType MessageType { get; set; }
        public string Message { get; set; }
        public string Link { get; set; }
        public string IconClass { get; set; }
        /// <summary>
        /// IsRead pairs with the nullable ReadDate, which stays null until a read time is set.
        /// </summary>
        public bool IsRead { get; set; }
        public bool SoftDelete { get; set; }
        public DateTime MessageDate { get; set; }
        public DateTime? ReadDate { get; set; }
    }
}
