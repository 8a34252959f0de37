using System;
using System.Collections.Generic;

namespace Wellano
{
    /// <summary>
    /// A domain registered in CoreBehaviour once under each of its keys.
    /// NOTE: ISemiSingletonPass is not a base here, or Get would be ambiguous with IUnitDomain's.
    /// </summary>
    public interface ISemiSingletonDomain : IUnitDomain
    {
        List<Type> Keys { get; }
    }
}
