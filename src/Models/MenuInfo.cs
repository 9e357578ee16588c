/*
 * A menu entry with an image, a label, a permission and a click handler held as a delegate
 * property.
 */
using System;

namespace MobileApp.Models
{
    public class MenuInfo
    {
        public string ImagePath { get; set; }
        public EventHandler ClickEvent { get; set; }
        public string LabelText { get; set; }
        public MenuPermissionDto PermissionInfo { get; set; }
    }
}
