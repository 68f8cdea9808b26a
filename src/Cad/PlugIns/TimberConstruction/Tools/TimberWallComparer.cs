/*
 * Compares walls by shape: equal wall type, thickness within 0.00001, and the same layer count
 * with widths matching index by index within the same tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyAEC.Elements;


namespace Cad.PlugIns.TimberConstruction.Tools
{
	public class TimberWallComparer : IEqualityComparer<BaseWall>
	{

		public bool Equals(BaseWall x, BaseWall y)
		{
			// A null on either side, even both, counts as unequal.
			if (x == null || y == null)
			{
				return false;
			}

			if (x.Props.WallType != y.Props.WallType)
			{
				return false;
			}

			if (Math.Abs(x.Thickness - y.Thickness) > 0.00001)
			{
				return false;
			}

			if (x.LayoutProps.Layers.Count != y.LayoutProps.Layers.Count)
			{
				return false;
			}

			if (x.LayoutProps.Layers.Cast<BaseLayer>().Where((a, i) => Math.Abs(a.Width - y.LayoutProps.Layers[i].Width) > 0.00001).Any())
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// A constant hash puts every wall in one bucket, so hash sets and Distinct decide by
		/// Equals alone.
		/// </summary>
		public int GetHashCode(BaseWall baseWall)
		{
			return 0;
		}
	}
}
