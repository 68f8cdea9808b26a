/*
 * Holds one selection made from a timber wall type: the wall type, its overall thickness, and one
 * layer identified by index, name and thickness. The parameterless constructor leaves every
 * property at its default (null, 0), so callers must fill the values in afterwards.
 */
using Brivelin.CyAEC.Elements;
using Brivelin.CyCore;
using Brivelin.CyCore.Collections;
using Brivelin.CyCore.Sections;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo2D;
using Brivelin.CyMath.Geo3D;
using Brivelin.PlugIns.TimberConstruction.Resources;
using Brivelin.CyCore.Cursors;
using Poly2Clipper = Brivelin.CyMath.Geo2D.Poly2Clipper;
using Line3 = Brivelin.CyMath.Geo3D.Line3;
using Poly3 = Brivelin.CyMath.Geo3D.Poly3;
using Vector2 = Brivelin.CyMath.Vector2;
using Vector3 = Brivelin.CyMath.Vector3;
using Vector3List = Brivelin.CyMath.Collections.Vector3List;
using Wall = Brivelin.CyAEC.Elements.Wall;
using WallType = Brivelin.CyAEC.Elements.WallType;
using WallSide = Brivelin.CyAEC.Elements.Wall.WallSide;
using TimberFramePartType = Brivelin.CyAEC.Elements.TimberConstruction.TimberFramePartType;

namespace Brivelin.PlugIns.TimberConstruction.Tools
{
    /// <summary>Chosen wall type</summary>
    public class ChosenWallType
    {
        #region constructors

        /// <summary>C'tor</summary>
        public ChosenWallType(WallType wallType, double thickness, int layerIndex, string layerName, double layerThickness)
        {
            // Values are stored exactly as passed, with no checks. A null wall type or layer name
            // is kept as null, and the layer index is not compared against any layer list. The two
            // thickness values are not required to relate to each other.
            WallType = wallType;
            Thickness = thickness;
            LayerIndex = layerIndex;
            LayerName = layerName;
            LayerThickness = layerThickness;
        }
        /// <summary>C'tor</summary>
        public ChosenWallType()
        {
        }


        #endregion

        #region settings

        /// <summary>Wall type</summary>
        public WallType WallType { get; set; }

        /// <summary>Thickness</summary>
        public double Thickness { get; set; }

        /// <summary>Layer index</summary>
        public int LayerIndex { get; set; }

        /// <summary>Layer Name</summary>
        public string LayerName { get; set; }

        /// <summary>Layer thickness</summary>
        public double LayerThickness { get; set; }
        #endregion
    }
}
