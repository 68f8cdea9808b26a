// Stands in for the host's attributes: stored class version and properties the user may assign.
using System;

namespace Cad.CyUtil.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassVersionAttribute : Attribute
    {
        public ClassVersionAttribute(int version) { Version = version; }

        public int Version { get; }
    }

    public enum AssignablePropertyType { Simple, Matrix, TextualRepresentationAvailable }

    // Marks a property shown in the property view under the text resourceName of resourceType.
    [AttributeUsage(AttributeTargets.Property)]
    public class AssignablePropertyAttribute : Attribute
    {
        public AssignablePropertyAttribute(Type resourceType, string resourceName, AssignablePropertyType propertyType)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
            PropertyType = propertyType;
        }

        public Type ResourceType { get; }

        public string ResourceName { get; }

        public AssignablePropertyType PropertyType { get; }
    }
}
