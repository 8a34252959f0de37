using System;

namespace Wellano
{
    /// <summary>
    /// Inspector separator line with a title above a field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SeparatorAttribute : Attribute
    {
        public readonly string title;

        public SeparatorAttribute(string title)
        {
            this.title = title;
        }
    }
}
