using System;

namespace MobileApp.Helpers.CustomAttributes
{
    /// <summary>Leaves the property out of the forms BasicDisplayEditor builds.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HiddenFieldAttribute : Attribute { }

    /// <summary>The path, from the model, of the value a form shows for the property (e.g. "Il.Ad").</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NavigationPropAttribute : Attribute
    {
        public NavigationPropAttribute(string path) => Path = path;

        public string Path { get; }
    }
}
