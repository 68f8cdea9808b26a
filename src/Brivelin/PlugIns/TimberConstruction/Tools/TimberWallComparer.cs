using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivelin.CyAEC.Elements;

namespace Brivelin.PlugIns.TimberConstruction.Tools
{
    /// <summary>
    /// Timber wall type comparer
    /// </summary>
    public class TimberWallComparer : IEqualityComparer<BaseWall>
    {
        /// <summary>Determines whether the specified objects are equal.</summary>
        /// <param name="x">The first wall to compare.</param>
        /// <param name="y">The second wall to compare.</param>
        /// <returns>true if the specified objects are equal; otherwise, false.</returns>
        public bool Equals(BaseWall x, BaseWall y)
        {
            // Null on either side counts as unequal, even when both are null.
            if (x is null || y is null)
            {
                return false;
            }

            if (x.Props.WallType != y.Props.WallType)
            {
                return false;
            }

            // Thickness and each layer width match within 1e-05.
            if (Math.Abs(x.Thickness - y.Thickness) > 1e-05)
            {
                return false;
            }

            // Counts are checked first, so the indexed lookup into y's layers stays in range.
            if (x.LayoutProps.Layers.Count != y.LayoutProps.Layers.Count)
            {
                return false;
            }

            if (
                x.LayoutProps.Layers.Cast<BaseLayer>()
                    .Where((a, i) => Math.Abs(a.Width - y.LayoutProps.Layers[i].Width) > 1e-05)
                    .Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>Returns a hash code for the specified object.</summary>
        /// <param name="baseWall">The <see cref="T:System.Object" /> that is requested a hash code.</param>
        /// <returns>A hash code for the specified object.</returns>
        public int GetHashCode(BaseWall baseWall)
        {
            // A constant hash puts all walls in one bucket, so hashing collections fall back to
            // Equals for every pair, which is slow for many walls.
            return 0;
        }
    }
}
