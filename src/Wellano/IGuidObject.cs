/*
 * Anything identified by a Guid exposes it through a read-only property.
 */
using System;

namespace Wellano
{
    public interface IGuidObject
    {
        Guid Guid { get; }
    }
}
