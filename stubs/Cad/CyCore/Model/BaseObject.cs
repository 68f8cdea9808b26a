// Stands in for the host's base of all document objects: identity, properties, parent and children, solids, notifications.
using System;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyAEC.Model;
using Cad.CyCore.Collections;
using Cad.CyMath.Collections;
using Cad.CySolid;
using Cad.CySolid.Collections;

namespace Cad.CyCore
{
    public interface IBaseObject
    {
    }

    [Serializable]
    public abstract class CyObject
    {
    }

    public enum TypeNameCase { Singular, Plural, Genitive }

    public enum Modifications { NormalEdit }

    public enum BaseObjectEventDescription { ObjectInserted, ObjectModified, PropertiesEdited, Removing, ObjectDeleted, ChildAdded }

    public class BaseObjectEventArgs : EventArgs
    {
        public BaseObjectEventArgs(BaseObject sender, BaseObjectEventDescription description)
        {
            Sender = sender;
            Description = description;
        }

        public BaseObject Sender { get; }

        public BaseObjectEventDescription Description { get; }
    }

    [Serializable]
    public abstract class BaseObject : CyObject, IBaseObject, ICloneable, ISerializable, IDeserializationCallback
    {
        protected Guid objectGuid = Guid.NewGuid();
        protected bool updatingObject;
        protected SolidCollList solids = new SolidCollList();
        protected Line3List measureIntersectionLines = new Line3List();
        protected Vector3List anchorPoints = new Vector3List();
        private readonly BasePropertiesCollList properties;
        private BaseObjectCollList children = new BaseObjectCollList();
        private BaseObject parent;
        private BaseProperties[] storedProperties;

        protected BaseObject(Document document)
        {
            properties = new BasePropertiesCollList(this);
            Document = document;
        }

        // Copy for undo and clones: same guid and foil, copied properties and solids, no parent or children.
        protected BaseObject(BaseObject source)
        {
            properties = new BasePropertiesCollList(this);
            objectGuid = source.objectGuid;
            Document = source.Document;
            Foil = source.Foil;
            foreach (BaseProperties p in source.properties)
                properties.Add((BaseProperties)p.Clone());
            foreach (Solid s in source.solids)
                solids.Add(new Solid(s));
        }

        protected BaseObject(SerializationInfo info, StreamingContext context)
        {
            properties = new BasePropertiesCollList(this);
            objectGuid = (Guid)info.GetValue("objectGuid", typeof(Guid));
            Foil = (BFoil)info.GetValue("foil", typeof(BFoil));
            parent = (BaseObject)info.GetValue("parent", typeof(BaseObject));
            children = (BaseObjectCollList)info.GetValue("children", typeof(BaseObjectCollList));
            storedProperties = (BaseProperties[])info.GetValue("properties", typeof(BaseProperties[]));
            solids = (SolidCollList)info.GetValue("solids", typeof(SolidCollList));
        }

        // The stored properties join the object once the whole stream is read.
        public virtual void OnDeserialization(object sender)
        {
            if (storedProperties == null)
                return;
            foreach (BaseProperties p in storedProperties)
                properties.Add(p);
            storedProperties = null;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("objectGuid", objectGuid);
            info.AddValue("foil", Foil);
            info.AddValue("parent", parent);
            info.AddValue("children", children);
            info.AddValue("properties", properties.ToArray());
            info.AddValue("solids", solids);
        }

        public Guid ObjectGuid => objectGuid;

        public Guid Guid => objectGuid;

        public Document Document { get; internal set; }

        public BFoil Foil { get; set; }

        // The story whose foil holds the object (for children, the story of the parent).
        public BStory ParentStory => Foil?.Story ?? parent?.ParentStory;

        public BasePropertiesCollList Properties => properties;

        public BaseObject Parent => parent;

        public BaseObjectCollList Children => children;

        public SolidCollList Solids => solids;

        public Vector3List AnchorPoints => anchorPoints;

        public virtual bool Exclude => false;

        // The object the views draw for this object; the stand-in draws the object itself.
        public object GetVisualizationObject() => this;

        public virtual string GetTypeName(TypeNameCase nameCase) => GetType().Name;

        public virtual bool IsMutableBy(Modifications modification) => true;

        public abstract object Clone();

        public virtual object CloneUndo() => Clone();

        public void AddChildElement(BaseObject child, bool notify)
        {
            if (child.parent != null && child.parent != this)
                child.parent.children.Remove(child);
            child.parent = this;
            if (!children.Contains(child))
                children.Add(child);
            if (notify)
                SendNotification(new BaseObjectEventArgs(child, BaseObjectEventDescription.ChildAdded));
        }

        public void RemoveChildElement(BaseObject child)
        {
            if (children.Remove(child))
                child.parent = null;
        }

        public void ClearSolidGeometry() => solids.ClearAndDispose();

        // Rebuilds the solids from the object's own data; each object type builds its shape in BuildSolid.
        public virtual void OnReconstructSolidGeometry()
        {
            Solid solid = BuildSolid(false);
            if (solid == null)
                return;
            ClearSolidGeometry();
            solids.Add(solid);
        }

        protected virtual Solid BuildSolid(bool hull) => null;

        // Cuts every solid of the object by the given solids.
        public void ClipAgainstSolids(SolidCollList cutters)
        {
            if (cutters == null)
                return;
            foreach (Solid solid in solids)
                foreach (Solid cutter in cutters.ToList())
                    if (!ReferenceEquals(solid, cutter))
                        solid.SubtractSolid(cutter);
        }

        // Tells the parent and the children about a change of this object.
        internal void SendNotification(BaseObjectEventArgs eventArgs)
        {
            parent?.OnBaseObjectNotification(eventArgs);
            foreach (BaseObject child in children.ToList())
                child.OnBaseObjectNotification(eventArgs);
        }

        internal void DocumentBaseObjectModified(Document sender, BaseObjectEventArgs eventArgs) => OnDocumentBaseObjectModified(sender, eventArgs);

        protected virtual void OnBaseObjectNotification(BaseObjectEventArgs eventArgs)
        {
        }

        protected virtual void OnDocumentBaseObjectModified(Document sender, BaseObjectEventArgs eventArgs)
        {
        }
    }
}
