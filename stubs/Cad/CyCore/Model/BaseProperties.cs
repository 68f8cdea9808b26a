// Stands in for the host's properties of document objects (dialog data registered per object type and subtype).
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyGUI.Base;

namespace Cad.CyCore
{
    [Serializable]
    public class BaseProperties : CyDialogData, ISerializable
    {
        public enum BaseObjectSubTypeList { Wall = 0, BasicWooden = 1 }

        // Raised when a properties dialog collects its pages; the sender is the properties object.
        public static event EventHandler<AddDialogPagesEventArgs> AddingDialogPages;

        public static event EventHandler<AddDialogPagesEventArgs> AddedDialogPages;

        [NonSerialized] private CyObject parent;

        public BaseProperties(Type baseObjectType, int subType)
        {
            BaseObjectType = baseObjectType;
            SubType = subType;
        }

        public BaseProperties(BaseProperties source) : base(source)
        {
            BaseObjectType = source.BaseObjectType;
            SubType = source.SubType;
        }

        public BaseProperties(SerializationInfo info, StreamingContext context)
        {
            BaseObjectType = Type.GetType(info.GetString("BaseObjectType"));
            SubType = info.GetInt32("SubType");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("BaseObjectType", BaseObjectType?.AssemblyQualifiedName);
            info.AddValue("SubType", SubType);
        }

        // The object type these properties belong to, and the subtype telling registered variants apart.
        public Type BaseObjectType { get; private set; }

        public int SubType { get; private set; }

        public BaseObjectSubTypeList BaseObjectSubType => (BaseObjectSubTypeList)SubType;

        // The object whose Properties hold this instance.
        public CyObject Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
        }

        public void CopyValuesFrom(CyDialogData source) => source.CopyValuesTo(this);

        public override object Clone() => MemberwiseClone();

        protected void FireAddingDialogPages(AddDialogPagesEventArgs eventArgs) => AddingDialogPages?.Invoke(this, eventArgs);

        protected void FireAddedDialogPages(AddDialogPagesEventArgs eventArgs) => AddedDialogPages?.Invoke(this, eventArgs);
    }

    public enum BasePropertiesTypeEnum { Default }

    // The properties of one object; adding sets the owner as their parent.
    [Serializable]
    public class BasePropertiesCollList : Collection<BaseProperties>
    {
        [NonSerialized] private readonly CyObject owner;

        public BasePropertiesCollList() { }

        public BasePropertiesCollList(CyObject owner) { this.owner = owner; }

        public BaseProperties GetTypedObject(Type type) => this.FirstOrDefault(type.IsInstanceOfType);

        // The registered properties of an object type and subtype; without that subtype, the first of the type.
        public BaseProperties FindBaseProperties(Type baseObjectType, int subType)
        {
            return this.FirstOrDefault(p => p.BaseObjectType == baseObjectType && p.SubType == subType)
                ?? this.FirstOrDefault(p => p.BaseObjectType == baseObjectType);
        }

        // The default properties of an object type: those of subtype 0.
        public BaseProperties FindBaseProperties(Type baseObjectType, BasePropertiesTypeEnum propertiesType) => FindBaseProperties(baseObjectType, 0);

        protected override void InsertItem(int index, BaseProperties item)
        {
            if (owner != null)
                item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, BaseProperties item)
        {
            if (owner != null)
                item.Parent = owner;
            base.SetItem(index, item);
        }
    }
}
