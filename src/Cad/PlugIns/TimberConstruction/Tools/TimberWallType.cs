/*
 * Describes one wall type offered for timber construction: its type, total thickness, matching
 * lists of layer names and layer thicknesses, a preview image, and an Activated flag that starts
 * false.
 */
using Cad.CyAEC.Elements;
using System.Collections.Generic;
using System.Drawing;

namespace Cad.PlugIns.TimberConstruction.Tools
{
	public class TimberWallType
	{
		private bool _activated;
		private WallType _wallType;
		private double _thickness;
		private List<string> _layerNameList;
		private List<double> _layerThicknessList;
		private Image _layerImage;

		/// <summary>
		/// Only the two lists are checked for null; they are stored by reference, so later changes
		/// to the caller's lists show up here.
		/// </summary>
		public TimberWallType(WallType wallType, double thickness, List<string> layerNameList,
			List<double> layerThicknessList, Image layerImage)
		{
			if (layerNameList == null)
			{
				throw new System.ArgumentNullException(nameof(layerNameList));
			}

			if (layerThicknessList == null)
			{
				throw new System.ArgumentNullException(nameof(layerThicknessList));
			}

			_activated = false;
			_wallType = wallType;
			_thickness = thickness;
			_layerNameList = layerNameList;
			_layerThicknessList = layerThicknessList;
			_layerImage = layerImage;
		}

		public bool Activated
		{
			get => _activated;
			set => _activated = value;
		}

		public WallType WallType
		{
			get => _wallType;
			set => _wallType = value;
		}

		public double Thickness
		{
			get => _thickness;
			set => _thickness = value;
		}

		public List<string> LayerNameList
		{
			get => _layerNameList;
			set => _layerNameList = value;
		}

		public List<double> LayerThicknessList
		{
			get => _layerThicknessList;
			set => _layerThicknessList = value;
		}

		public Image LayerImage
		{
			get => _layerImage;
			set => _layerImage = value;
		}
	}
}
