// Stands in for the host's materials: named materials with use flags, their display material and the material database.
using System;
using System.Collections.Generic;
using Cad.CyVisu.Public;

namespace Cad.CyAEC.Materials
{
    [Flags]
    public enum MaterialFlags { None = 0, Wall = 1 }

    [Serializable]
    public class AECMaterial
    {
        public AECMaterial(string name) { Name = name; }

        public string Name { get; set; }

        public MaterialFlags MaterialFlags { get; set; }

        [field: NonSerialized]
        public VisuMaterial VisuMaterial { get; private set; }

        public void LoadVisuMaterial() => VisuMaterial = VisuMaterial ?? new VisuMaterial(Name);

        public override string ToString() => Name;
    }

    [Serializable]
    public class AECMaterialList : List<AECMaterial>
    {
        public AECMaterialList() { }

        public AECMaterialList(IEnumerable<AECMaterial> items) : base(items) { }

        public void DisposeVisuMaterials()
        {
        }
    }

    public class MaterialDatabase
    {
        private readonly Dictionary<string, string> defaultNames = new Dictionary<string, string>
        {
            { "aecMatRoofRafter", "Softwood" }
        };

        public string GetDefaultMaterialName(string key) => defaultNames.TryGetValue(key, out string name) ? name : key;

        public AECMaterial CreateMaterial(string name, bool asCopy, bool loadVisuMaterial)
        {
            var material = new AECMaterial(name);
            if (loadVisuMaterial)
                material.LoadVisuMaterial();
            return material;
        }
    }
}
