/*
 * Returns the name of the member a lambda reads, as in x => x.Name; the body must be a bare member
 * access, or the cast throws InvalidCastException.
 */
using System;
using System.Linq.Expressions;

namespace Wellano
{
    public static class ExpressionHelper
    {
        public static string GetMemberName<T, TValue>(this Expression<Func<T, TValue>> memberAccess)
        {
            return ((MemberExpression)memberAccess.Body).Member.Name;
        }

        public static string GetMemberName<T>(Expression<Func<T>> memberAccess)
        {
            return ((MemberExpression)memberAccess.Body).Member.Name;
        }
    }
}
