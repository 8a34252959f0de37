using System;

namespace Wellano
{
    /// <summary>
    /// The script execution order of a behaviour class; lower runs earlier.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecutionOrderAttribute : Attribute
    {
        public readonly int order;

        public ExecutionOrderAttribute(int order)
        {
            this.order = order;
        }
    }
}
