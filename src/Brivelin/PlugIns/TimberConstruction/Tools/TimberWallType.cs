using System;
using System.Collections.Generic;
using Brivelin.CyAEC.Elements;

namespace Brivelin.PlugIns.TimberConstruction.Tools
{
    /// <summary> Timber wall type </summary>
    public class TimberWallType
    {
        #region constructors

        /// <summary>c'tor. </summary>
        public TimberWallType(WallType wallType, double thickness, List<string> layerNameList, List<double> layerThicknessList, System.Drawing.Image layerImage)
        {
            // Both lists are required; the image may be null.
            if (layerNameList == null)
                throw new ArgumentNullException("layerNameList");
            if (layerThicknessList == null)
                throw new ArgumentNullException("layerThicknessList");

            // A new type starts inactive until the user picks it.
            Activated = false;

            WallType = wallType;
            Thickness = thickness;
            // The lists are stored by reference, so later changes by the caller show here.
            LayerNameList = layerNameList;
            LayerThicknessList = layerThicknessList;
            LayerImage = layerImage;
        }

        #endregion

        #region settings

        /// <summary> Active </summary>
        public bool Activated { get; set; }

        /// <summary> Wall Type </summary>
        public WallType WallType { get; set; }

        /// <summary> Thickness </summary>
        public double Thickness { get; set; }

        /// <summary> Layer names </summary>
        public List<string> LayerNameList { get; set; }

        /// <summary> Layer thickness </summary>
        public List<double> LayerThicknessList { get; set; }

        /// <summary> Layer image </summary>
        public System.Drawing.Image LayerImage { get; set; }

        #endregion
    }
}
