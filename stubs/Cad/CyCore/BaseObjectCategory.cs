// Stands in for the host's object categories, under which the object types of the host and of plug-ins are registered.
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyCore.Collections;

namespace Cad.CyCore
{
    public class BaseObjectCategory
    {
        public BaseObjectCategory(BaseObjectCategory parent, string name, bool visible, bool selectable, bool expanded)
        {
            Parent = parent;
            Name = name;
            Visible = visible;
            Selectable = selectable;
            Expanded = expanded;
            parent?.Children.Add(this);
        }

        public BaseObjectCategory Parent { get; }
        public string Name { get; }
        public bool Visible { get; }
        public bool Selectable { get; }
        public bool Expanded { get; }
        public List<BaseObjectCategory> Children { get; } = new List<BaseObjectCategory>();
        public Dictionary<Type, string> Types { get; } = new Dictionary<Type, string>();

        public IEnumerable<Type> AllTypes() => Types.Keys.Concat(Children.SelectMany(c => c.AllTypes()));
    }

    public class BaseObjectCategoryList : List<BaseObjectCategory>
    {
        public void AddCategory(BaseObjectCategory category)
        {
            if (!Contains(category))
                Add(category);
        }

        public TypeList CreateTypeList()
        {
            TypeList types = new TypeList();
            foreach (Type type in this.SelectMany(c => c.AllTypes()).Distinct())
                types.Add(type);
            return types;
        }
    }
}
