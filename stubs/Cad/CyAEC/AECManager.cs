// Stands in for the host's building-model manager: environment and story lookup, material database.
using Cad.CyAEC.Materials;
using Cad.CyAEC.Model;
using Cad.CyCore;

namespace Cad.CyAEC
{
    public static class AECManager
    {
        public enum ClipObjectType { Walls, RoofClippedObject, FoilClippedObject, UseParent }

        public static MaterialDatabase MaterialDatabase { get; } = new MaterialDatabase();

        public static BEnvironment GetEnvironment(Document document) => document?.Environment;

        public static BStory GetStoryFromFoil(Document document, BFoil foil) => foil?.Story;
    }

}
