/*
 * Marks a PieceDomain as a content domain without adding any members.
 */
using UnityEngine;

namespace Wellano
{
    public abstract class ContentDomain<T1> : PieceDomain<T1> where T1 : IPieceBehaviour
    {
    }
}
