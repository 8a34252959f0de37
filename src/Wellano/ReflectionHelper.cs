/*
 * Reads a field or property value by name through reflection, matching public or non-public,
 * instance or static members.
 */
using System;
using System.Reflection;

namespace Wellano
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// Because of DeclaredOnly, the member must be declared on parent's runtime type itself,
        /// not inherited. Otherwise the lookup yields null and GetValue throws
        /// NullReferenceException.
        /// </summary>
        public static object GetConcreteField(string name, object parent)
        {
            var fieldInfo = parent.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            return fieldInfo.GetValue(parent);
        }

        public static object GetConcreteProperty(string name, object parent)
        {
            var propertyInfo = parent.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            return propertyInfo.GetValue(parent);
        }

        public static void ShowMembers(Type type)
        {
            foreach (var member in type.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
            }
        }
    }
}
