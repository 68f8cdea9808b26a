// Stands in for the host's building model: the environment of a document with its buildings and their stories.
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyCore;
using Cad.CyCore.Collections;

namespace Cad.CyAEC.Model
{
    [Serializable]
    public abstract class AECModelNode
    {
        // Height of the node's floor above the ground.
        public double Level { get; set; }
    }

    [Serializable]
    public class NodeProperties
    {
        public string ObjectName { get; set; } = "";
    }

    [Serializable]
    public class BEnvironment
    {
        [NonSerialized] private Document document;

        public Document Document
        {
            get { return document; }
            internal set { document = value; }
        }

        public List<BBuilding> Buildings { get; } = new List<BBuilding>();

        public BBuilding CurrentBuilding { get; set; }

        public BBuilding AddBuilding(string name)
        {
            var building = new BBuilding(this);
            building.Props.ObjectName = name;
            Buildings.Add(building);
            CurrentBuilding = CurrentBuilding ?? building;
            return building;
        }

        // Objects of the type (or derived) in the scope: the whole document, or the current building, or the current foil.
        public BaseObjectCollList GetObjects(ObjectSearchScope scope, BaseObject referenceObject, Type type, bool includeChildren)
        {
            IEnumerable<BaseObject> objects = document.FindBaseObjectsByType<BaseObject>(includeChildren);
            BBuilding building = referenceObject?.ParentStory?.Building ?? CurrentBuilding;
            switch (scope)
            {
                case ObjectSearchScope.CurrentFoil:
                    BFoil foil = referenceObject?.Foil ?? building?.CurrentStory?.Foil;
                    objects = objects.Where(o => o.Foil == foil);
                    break;
                case ObjectSearchScope.Building:
                case ObjectSearchScope.LongDistRoom:
                case ObjectSearchScope.RoomNotResolveObjects:
                    objects = objects.Where(o => o.ParentStory?.Building == building);
                    break;
            }
            return new BaseObjectCollList(objects.Where(o => type == null || type.IsInstanceOfType(o)));
        }
    }

    [Serializable]
    public class BBuilding : AECModelNode
    {
        public BBuilding(BEnvironment environment) { Environment = environment; }

        public BEnvironment Environment { get; }

        public NodeProperties Props { get; } = new NodeProperties();

        public List<BStory> Stories { get; } = new List<BStory>();

        public BStory CurrentStory { get; set; }

        public BStory AddStory(string name, double level)
        {
            var story = new BStory(this) { Level = level };
            story.Props.ObjectName = name;
            Stories.Add(story);
            CurrentStory = CurrentStory ?? story;
            return story;
        }

        public BaseObjectCollList GetObjects(bool includeChildren = true)
        {
            return new BaseObjectCollList(Environment.Document.FindBaseObjectsByType<BaseObject>(includeChildren).Where(o => o.ParentStory?.Building == this));
        }
    }

    [Serializable]
    public class BStory : AECModelNode
    {
        public BStory(BBuilding building)
        {
            Building = building;
            Foil = new BFoil(this);
        }

        public BBuilding Building { get; }

        public BFoil Foil { get; }

        public StoryProperties Props { get; } = new StoryProperties();

        public BaseObjectCollList GetObjects(bool includeChildren = true)
        {
            return new BaseObjectCollList(Building.Environment.Document.FindBaseObjectsByType<BaseObject>(includeChildren).Where(o => o.ParentStory == this));
        }
    }

    [Serializable]
    public class StoryProperties : NodeProperties
    {
        // Thickness of the cladding on gables of this story.
        public double CladdingThicknessPreset { get; }
    }
}
