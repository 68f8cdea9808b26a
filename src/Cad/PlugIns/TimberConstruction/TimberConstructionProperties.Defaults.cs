/*
 * Removes the parent wall's wooden beam children and saves or loads the properties dialog's
 * defaults in a configuration category. ReadDefaults fills opening distances, stud spacing, plate,
 * nogging and stud cross-sections and the sill-plate flag, using a built-in default for each
 * missing key. WriteDefaults stores the same keys, so a key name or array order changed in one
 * method must also change in the other.
 */
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyPlugIn;
using Cad.CyUtil;
using Cad.CyUtil.Configuration;
using Cad.PlugIns.TimberConstruction.Grid;
using Cad.PlugIns.TimberConstruction.Resources;
using ClipperLib;

using FenviVan.BatiAEC;
using FenviVan.BatiAEC.Elements;
using FenviVan.BatiAEC.Elements.Beams;

using Cad.CyGUI;

namespace Cad.PlugIns.TimberConstruction
{
    public partial class TimberConstructionProperties : AECProperties, ICyDialogPageProvider, IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider
    {
        /// <summary>
        /// Does nothing unless Parent is a BaseWall; when includeHorizontalBracing is false, beams
        /// whose part type is HorizontalBracingPrefab stay on the wall.
        /// </summary>
        private void RemoveWoodenBeams(bool includeHorizontalBracing)
        {
            var baseWall = this.Parent as BaseWall;
            if (baseWall != null)
            {
                // Uses the active document when the wall has no document of its own.
                var doc = baseWall.Document ?? Application.ActiveDocument;
                // Keeps whether this call turned the view managers off, so that only then are they
                // turned back on after the batch removal.
                bool viewMansDisabled = doc.DisableAllViewMans();
                var objectCollection = new BaseObjectCollList();
                // ToList takes a snapshot of the beams, so the loops below do not enumerate
                // Children while beams are being removed from it.
                var beams = includeHorizontalBracing ? baseWall.Children.OfType<BaseWoodenBeam>().ToList() : baseWall.Children.OfType<BaseWoodenBeam>().Where(r => !(r.BeamProps.TimberFramePartType == TimberFramePartType.HorizontalBracingPrefab)).ToList();
                foreach (var baseWoodenBeam in beams)
                {
                    objectCollection.Add(baseWoodenBeam);
                }
                // Each beam is detached from the wall first; then all of them leave the document
                // in one Remove call with the collection built above.
                foreach (var baseWoodenBeam in beams)
                {
                    baseWall.RemoveChildElement(baseWoodenBeam);
                }
                doc.Remove(objectCollection);
                if (viewMansDisabled)
                {
                    doc.EnableAllViewMans();
                }
            }
        }
        /// <summary>
        /// Returns false and changes nothing when no configuration category is supplied; otherwise
        /// returns true after reading every key.
        /// </summary>
        public bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory configCategory = eventArgs.ConfigCategory;
            if (configCategory == null)
            {
                return false;
            }
            double[] openingDistances;
            // A stored array must hold at least three values, since indices 0 to 2 are read as x,
            // y and z.
            openingDistances = configCategory.GetValue<double[]>("defaultOpeningDistances", new[]
            {
                0.015,
                0.015,
                0.015
            });
            this.defaultOpeningDistances.x = openingDistances[0];
            this.defaultOpeningDistances.y = openingDistances[1];
            this.defaultOpeningDistances.z = openingDistances[2];
            // Stud spacing defaults to 0.625 when the key is absent.
            Spacing = configCategory.GetValue<double>("Spacing", 0.625);
            // Each cross-section is stored as a two-value array read as x then y, with a default
            // of 0.06 by 0.16; a stored array needs at least two entries.
            double[] sillPlateSize = configCategory.GetValue<double[]>("sillPlateDimensions", new[]
            {
                0.06,
                0.16
            });
            SillPlateDimensions.x = sillPlateSize[0];
            SillPlateDimensions.y = sillPlateSize[1];
            double[] bottomPlateSize = configCategory.GetValue<double[]>("bottomPlateDimensions", new[]
            {
                0.06,
                0.16
            });
            BottomPlateDimensions.x = bottomPlateSize[0];
            BottomPlateDimensions.y = bottomPlateSize[1];
            double[] topPlateSize = configCategory.GetValue<double[]>("topPlateDimensions", new[]
            {
                0.06,
                0.16
            });
            TopPlateDimensions.x = topPlateSize[0];
            TopPlateDimensions.y = topPlateSize[1];
            double[] noggingSize = configCategory.GetValue<double[]>("noggingDimensions", new[]
            {
                0.06,
                0.16
            });
            NoggingDimensions.x = noggingSize[0];
            NoggingDimensions.y = noggingSize[1];
            double[] studSize = configCategory.GetValue<double[]>("studDimensions", new[]
            {
                0.06,
                0.16
            });
            StudDimensions.x = studSize[0];
            StudDimensions.y = studSize[1];
            // The sill plate is off by default.
            UseSillPlate = configCategory.GetValue<bool>("UseSillPlate", false);
            return true;
        }

        /// <summary>
        /// Returns false without writing when there is no configuration category; the keys written
        /// here must match the names ReadDefaults uses, including case, for example "Spacing" and
        /// "sillPlateDimensions".
        /// </summary>
        public bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            var configCategory = eventArgs.ConfigCategory;
            if (configCategory == null)
            {
                return false;
            }
            // Stored in x, y, z order to match how ReadDefaults reads indices 0, 1 and 2.
            configCategory.SetValue("defaultOpeningDistances", new[]
            {
                defaultOpeningDistances.x,
                defaultOpeningDistances.y,
                defaultOpeningDistances.z
            });
            configCategory.SetValue("Spacing", Spacing);
            configCategory.SetValue("sillPlateDimensions", new[]
            {
                SillPlateDimensions.x,
                SillPlateDimensions.y
            });
            configCategory.SetValue("bottomPlateDimensions", new[]
            {
                BottomPlateDimensions.x,
                BottomPlateDimensions.y
            });
            configCategory.SetValue("noggingDimensions", new[]
            {
                NoggingDimensions.x,
                NoggingDimensions.y
            });
            configCategory.SetValue("studDimensions", new[]
            {
                StudDimensions.x,
                StudDimensions.y
            });
            configCategory.SetValue("topPlateDimensions", new[]
            {
                TopPlateDimensions.x,
                TopPlateDimensions.y
            });
            configCategory.SetValue("UseSillPlate", UseSillPlate);
            return true;
        }
    }
}
