/*
 * Empty marker attribute for fields, inherited, and allowed at most once per field.
 */
namespace UnityEngine
{
    using System;

    [AttributeUsage(AttributeTargets.Field, Inherited=true, AllowMultiple=false)]
    public sealed class IntAttribute : Attribute
    {
    }
}
