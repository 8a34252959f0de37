using System;

namespace Wellano
{
    /// <summary>
    /// Inspector label of an array field's elements: name, numbered from 0 when isNumbered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ElementNameAttribute : Attribute
    {
        public readonly bool isNumbered;
        public readonly string name;

        public ElementNameAttribute(bool isNumbered, string name)
        {
            this.isNumbered = isNumbered;
            this.name = name;
        }
    }
}
