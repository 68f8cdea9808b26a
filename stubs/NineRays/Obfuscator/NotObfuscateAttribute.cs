// Stands in for the obfuscator's marker attribute that keeps a type's names unchanged.
using System;

namespace NineRays.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class NotObfuscateAttribute : Attribute
    {
    }
}
