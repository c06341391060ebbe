/*
 * Marker attribute for classes and structs; it carries no data.
 */
using System;

namespace ProtoSharp
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class ProtoMessageAttribute : Attribute
    {
    }
}
