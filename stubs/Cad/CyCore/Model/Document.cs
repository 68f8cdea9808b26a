// Stands in for the host's document: buildings and stories, the objects on their foils, notifications, views and saving.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Model;
using Cad.CyCore.Collections;
using Cad.CyCore.Tools;

namespace Cad.CyCore
{
    public class Document
    {
        public enum UndoMode { Default, Transparent }

        private readonly BaseObjectCollList objects = new BaseObjectCollList();
        private bool viewMansEnabled = true;

        public Document() : this(false)
        {
        }

        // An empty document has no building yet; otherwise it starts with one building of one story at level 0.
        public Document(bool empty) : this(new BEnvironment())
        {
            if (!empty)
                Environment.AddBuilding("1").AddStory("1", 0.0);
        }

        private Document(BEnvironment environment)
        {
            Environment = environment;
            Environment.Document = this;
        }

        public BEnvironment Environment { get; }

        public bool IsModified { get; set; }

        public ToolStack ToolStack { get; } = new ToolStack();

        public List<IView> Views { get; } = new List<IView>();

        public List<ViewMan> ViewManContainer { get; } = new List<ViewMan>();

        // Raised whenever the views should draw the document again.
        public event EventHandler ViewsUpdateRequested;

        public IEnumerable<T> FindBaseObjectsByType<T>(bool includeChildren = true, BFoil foil = null)
        {
            IEnumerable<BaseObject> all = includeChildren ? AllObjects() : objects;
            return all.Where(o => foil == null || o.Foil == foil).OfType<T>();
        }

        public BaseObject FindBaseObjectByGuid(Guid guid) => AllObjects().FirstOrDefault(o => o.ObjectGuid == guid);

        // The document's objects together with children that were never inserted themselves.
        internal IEnumerable<BaseObject> AllObjects()
        {
            var seen = new HashSet<BaseObject>(objects);
            var stack = new Stack<BaseObject>(Enumerable.Reverse(objects));
            while (stack.Count > 0)
            {
                BaseObject o = stack.Pop();
                yield return o;
                foreach (BaseObject child in o.Children.ToList())
                    if (seen.Add(child))
                        stack.Push(child);
            }
        }

        public void Insert(BaseObject obj, BFoil foil, string undoText) => Insert(new BaseObjectCollList { obj }, foil, UndoMode.Default, true);

        public void Insert(BaseObjectCollList list, BFoil foil, UndoMode undoMode, bool notify)
        {
            var inserted = list.Where(o => o != null && !objects.Contains(o)).ToList();
            foreach (BaseObject obj in inserted)
            {
                obj.Document = this;
                obj.Foil = foil ?? obj.Foil ?? Environment.CurrentBuilding?.CurrentStory?.Foil;
                objects.Add(obj);
            }
            if (inserted.Any(AffectsWalls))
                UpdateWalls();
            if (notify)
                foreach (BaseObject obj in inserted)
                    Notify(new BaseObjectEventArgs(obj, BaseObjectEventDescription.ObjectInserted));
            Changed();
        }

        public void Remove(BaseObject obj, UndoMode undoMode = UndoMode.Default) => Remove(new BaseObjectCollList { obj });

        // Removes the objects and their children; a removed object leaves its parent.
        public void Remove(BaseObjectCollList list)
        {
            var removed = list.Where(o => o != null).ToList();
            foreach (BaseObject obj in removed)
                Notify(new BaseObjectEventArgs(obj, BaseObjectEventDescription.Removing));
            foreach (BaseObject obj in removed)
            {
                foreach (BaseObject child in obj.Children.ToList())
                    objects.Remove(child);
                objects.Remove(obj);
            }
            foreach (BaseObject obj in removed)
                Notify(new BaseObjectEventArgs(obj, BaseObjectEventDescription.ObjectDeleted));
            foreach (BaseObject obj in removed)
                obj.Parent?.RemoveChildElement(obj);
            if (removed.Any(AffectsWalls))
                UpdateWalls();
            Changed();
        }

        // Called after an object's data changed: rebuilds its shape and the walls, then tells parent, children and document.
        public void Modify(BaseObject obj, BaseObjectEventDescription description = BaseObjectEventDescription.ObjectModified)
        {
            obj.OnReconstructSolidGeometry();
            if (AffectsWalls(obj))
                UpdateWalls();
            var eventArgs = new BaseObjectEventArgs(obj, description);
            obj.SendNotification(eventArgs);
            Notify(eventArgs);
            Changed();
        }

        private static bool AffectsWalls(BaseObject obj) => obj is BaseWall || obj is BaseRoof;

        // Walls know the walls they meet, and roofs cut them.
        private void UpdateWalls()
        {
            List<BaseWall> walls = objects.OfType<BaseWall>().ToList();
            foreach (BaseWall wall in walls)
                wall.UpdateIntersections(walls);
            foreach (BaseWall wall in walls)
                wall.OnReconstructSolidGeometry();
        }

        // Every object of the document hears of the change, the sender too even when it was removed already.
        private void Notify(BaseObjectEventArgs eventArgs)
        {
            List<BaseObject> receivers = AllObjects().ToList();
            if (!receivers.Contains(eventArgs.Sender))
                receivers.Add(eventArgs.Sender);
            foreach (BaseObject o in receivers)
                o.DocumentBaseObjectModified(this, eventArgs);
        }

        private void Changed()
        {
            IsModified = true;
            if (viewMansEnabled)
                UpdateAllViews(ViewUpdateReason.WhenTimeAllows);
        }

        // The views draw the document's objects themselves: an object put back shows at the next update, one taken out
        // needs nothing.
        public void ViewManInsert(BaseObject obj)
        {
            if (viewMansEnabled)
                UpdateAllViews(ViewUpdateReason.WhenTimeAllows);
        }

        public void ViewManRemove(BaseObject obj)
        {
        }

        // Stops view updates; returns whether they were on, so the caller knows whether to switch them on again.
        public bool DisableAllViewMans(ViewManEnableToggleFlags flags = ViewManEnableToggleFlags.All)
        {
            bool wasEnabled = viewMansEnabled;
            viewMansEnabled = false;
            return wasEnabled;
        }

        public void EnableAllViewMans(bool enable = true)
        {
            viewMansEnabled = enable;
            if (enable)
                UpdateAllViews(ViewUpdateReason.WhenTimeAllows);
        }

        public void UpdateAllViews(ViewUpdateReason reason) => ViewsUpdateRequested?.Invoke(this, EventArgs.Empty);

        public void Save(string path)
        {
            using (FileStream stream = File.Create(path))
                new BinaryFormatter().Serialize(stream, new object[] { Environment, objects });
            IsModified = false;
        }

        public static Document Open(string path)
        {
            object[] data;
            using (FileStream stream = File.OpenRead(path))
                data = (object[])new BinaryFormatter().Deserialize(stream);
            var document = new Document((BEnvironment)data[0]);
            document.objects.AddRange((BaseObjectCollList)data[1]);
            foreach (BaseObject o in document.AllObjects())
                o.Document = document;
            document.UpdateWalls();
            return document;
        }
    }
}
