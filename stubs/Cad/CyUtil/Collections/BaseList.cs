// Stands in for the host's serializable generic list.
using System;
using System.Collections.Generic;

namespace Cad.CyUtil.Collections
{
    [Serializable]
    public class BaseList<T> : List<T>
    {
        public BaseList() { }

        public BaseList(IEnumerable<T> items) : base(items) { }
    }
}
