// Stands in for the host's properties of building elements: materials and their texture transforms.
using System;
using System.Runtime.Serialization;
using Cad.CyAEC.Materials;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyMath.Collections;

namespace Cad.CyAEC.Elements
{
    [Serializable]
    public class AECProperties : BaseProperties
    {
        protected AECMaterialList materials = new AECMaterialList();

        public AECProperties(Type baseObjectType, int subType) : base(baseObjectType, subType) { }

        public AECProperties(AECProperties source) : base(source)
        {
            materials = new AECMaterialList(source.materials);
        }

        public AECProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            materials = (AECMaterialList)info.GetValue("materials", typeof(AECMaterialList));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("materials", materials);
        }

        public AECMaterialList Materials => materials;

        // The first material, the one the element is drawn with.
        public AECMaterial Material => materials.Count > 0 ? materials[0] : null;

        public virtual Transform3DList TextureTransformList => new Transform3DList();

        public virtual void CreateDefaultMaterials()
        {
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is AECProperties properties && properties != this)
                properties.materials = new AECMaterialList(materials);
        }

        public override object Clone() => new AECProperties(this);
    }
}
