// Stands in for the host's object collections: a list of document objects and a list of object types.
using System;
using System.Collections.Generic;

namespace Cad.CyCore.Collections
{
    [Serializable]
    public class BaseObjectCollList : List<BaseObject>
    {
        public BaseObjectCollList() { }

        public BaseObjectCollList(IEnumerable<BaseObject> items) : base(items) { }
    }

    public class TypeList : List<Type>
    {
    }
}
