/*
 * Plain data holder for one picked wall type: its thickness, plus the index, name and thickness of
 * one chosen layer, filled by the constructor or the settable properties.
 */
using Cad.CyAEC.Elements;

namespace Cad.PlugIns.TimberConstruction.Tools
{

	public class ChosenWallType
	{

		public ChosenWallType(WallType wallType, double thickness, int layerIndex, string layerName, double layerThickness)
		{
			WallType = wallType;
			Thickness = thickness;
			LayerIndex = layerIndex;
			LayerName = layerName;
			LayerThickness = layerThickness;
		}

		public ChosenWallType()
		{
		}

		public WallType WallType { get; set; }
		public double Thickness { get; set; }
		public int LayerIndex { get; set; }
		public string LayerName { get; set; }
		public double LayerThickness { get; set; }
	}
}
