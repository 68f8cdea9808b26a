/*
 * Decides whether a timber-framed wall is cut by a roof and trims the wall's wooden beams to
 * match. Roof bodies come from GetRoofSolid, which can grow a roof by cladding and rafter height
 * before asking the roof for its solid. FillCollectionWithObjects marks a wall as roof-clipped
 * when subtracting a roof solid from a copy of its hull changes the volume; for foils, it checks
 * the story and top-view overlap instead. AfterWallClipped builds cutter solids from the wall side
 * face and clips the top plates with them. For dormer walls it also trims plates and studs to the
 * wall solids, and for roof-clipped walls it orders overlapping top plates and clips every beam
 * against the roofs.
 */
namespace Cad.PlugIns.TimberConstruction
{
    using Cad.CyAEC;
    using Cad.CyAEC.Elements;
    using Cad.CyAEC.Elements.Roof;
    using Cad.CyAEC.Elements.TimberConstruction;
    using Cad.CyAEC.Elements.Wall;
    using Cad.CyAEC.Model;
    using Cad.CyCore;
    using Cad.CyCore.Collections;
    using Cad.CyGUI.Base;
    using Cad.CyMath;
    using Cad.CyMath.Collections;
    using Cad.CyMath.Geo2D;
    using Cad.CyMath.Geo3D;
    using Cad.CyMath.Interface.Math.Geometry;
    using static Cad.CyMath.Util;
    using Cad.CySolid;
    using Cad.CySolid.Collections;
    using Cad.CyUtil;
    using Cad.CyVisu;
    using Cad.CyVisu.Public;
    using Cad.PlugIns.TimberConstruction.Elements;
    using ClipperLib;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    ///     Provides properties for timber construction elements.
    /// </summary>
    public partial class TimberConstructionProperties : AECProperties, ICyDialogPageProvider, IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider
    {
        /// <summary>
        /// Gathers one solid per roof found in the given scope, using the same flags as
        /// GetRoofSolid for every roof; the caller owns the returned solids and disposes them, as
        /// AfterWallClipped does with ClearAndDispose.
        /// </summary>
        private static SolidCollList GetRoofSolids(BEnvironment environment, ObjectSearchScope searchScope, eRoofSolidTyp solidType, bool clippingSolid = true, bool isInflate = true, bool isCrease = true)
        {
            SolidCollList solids = new SolidCollList();

            foreach (BaseRoof roof in environment.GetObjects(searchScope, null, typeof(BaseRoof), true))
            {
                Solid newSolid = GetRoofSolid(environment, roof, solidType, clippingSolid, isInflate, isCrease);

                // A roof whose solid is null or not computable adds nothing, so the list can come
                // back empty.
                if (newSolid != null && newSolid.IsComputable)
                {
                    solids.Add(newSolid);
                }
            }

            return solids;
        }

        /// <summary>
        ///     Creates <see cref="BaseWoodenBeamProperties" /> for a certain <see cref="TimberFramePartType" />.
        /// </summary>
        /// <param name="timberFramePart">The type of <see cref="TimberFramePartType" /> for which the properties should be created.</param>
        /// <param name="separatedTimberSize">Gibt die Holzbreite als out zurück.</param>
        /// <param name="beamHeight">Die Höhe des Balkens.</param>
        /// <returns>The created <see cref="BaseWoodenBeamProperties" />.</returns>
        /// <seealso cref="TimberFramePartType" />
        private BaseWoodenBeamProperties CreateProperties(TimberFramePartType timberFramePart, out double separatedTimberSize, double beamHeight)
        {
            // The default properties registered for this part type are cloned, and the sizes below
            // are set on the clone.
            BaseWoodenBeamProperties properties = (BaseWoodenBeamProperties)((CyDialogData)Cad.CyCore.Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)timberFramePart)).Clone();

            // The width is written to the properties and also returned through the out parameter,
            // so the caller gets the same value without a second lookup.
            separatedTimberSize = properties.Width = this.GetWoodDimension(timberFramePart, true);

            properties.Height = beamHeight;

            properties.Depth = this.GetWoodDimension(timberFramePart, false);

            return properties;
        }

        /// <summary>
        /// Builds a closed rectangle centred on the origin; width 4 and height 2 give the corners
        /// (-2,-1), (2,-1), (2,1), (-2,1) in that order.
        /// </summary>
        private Poly2 CreateRectangle(double width, double height)
        {
            return new Poly2
            {
                Points =
                {
                    new Vector2(0.0 - (width / 2.0), 0.0 - (height / 2.0)),
                    new Vector2(0.0 + (width / 2.0), 0.0 - (height / 2.0)),
                    new Vector2(0.0 + (width / 2.0), 0.0 + (height / 2.0)),
                    new Vector2(0.0 - (width / 2.0), 0.0 + (height / 2.0))
                },
                Closed = true
            };
        }

        /// <summary>
        /// Checks whether the parent wall is cut by a roof.
        /// </summary>
        /// <returns></returns>
        private bool IsClippedAgainstRoof()
        {
            // Only a wall parent can be roof-clipped; any other parent gives false.
            if(Parent is BaseWall wall)
            {
                BEnvironment env = AECManager.GetEnvironment(wall.Document);

                BaseObjectCollList roofList = env.GetObjects(ObjectSearchScope.LongDistRoom, null,
                    typeof(BaseRoof), true);

                BaseObjectCollList clippedWalls = new BaseObjectCollList();
                // Runs the same roof test that AfterWallClipped uses: every wall in the room scope
                // is checked against all roofs, and the result is true only if the parent wall
                // ends up in the list.
                FillCollectionWithObjects(env, ObjectSearchScope.RoomNotResolveObjects, null, AECManager.ClipObjectType.RoofClippedObject, roofList, clippedWalls);

                if (clippedWalls.OfType<BaseWall>().FirstOrDefault(x => x == wall) != null)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Intersects a wall contour with a roof outline in 2D using Clipper, which works on
        /// integer points, so coordinates are scaled up, intersected and scaled back.
        /// </summary>
        private static Poly2 IntersectContours(Vector2List transformedWallContour, Vector3List roofIntersectionPoints)
        {
            PolyFillType fillType = PolyFillType.pftEvenOdd;

            Clipper clipper = new Clipper();
            
            // The roof points lose their z value; only x and y take part. Scaling by 1,000,000
            // keeps about six decimal places, so 1.2345678 comes back as 1.234567.
            List<IntPoint> roofContour = roofIntersectionPoints.Cast<Vector3>().Select(p => new IntPoint(p.x * 1000000, p.y * 1000000)).ToList();
            
            List<IntPoint> wallContour = transformedWallContour.Cast<Vector2>().Select(p => new IntPoint(p.x * 1000000, p.y * 1000000)).ToList();

            // The roof is the subject and the wall the clip path; for an intersection the result
            // is the area they share, read with the even-odd fill rule.
            clipper.AddPath(roofContour, PolyType.ptSubject, true);
            clipper.AddPath(wallContour, PolyType.ptClip, true);
            
            List<List<IntPoint>> solution = new List<List<IntPoint>>();
            clipper.Execute(ClipType.ctIntersection, solution, fillType);

            Poly2 intersection = new Poly2();
            // The points of every solution path are appended in order into this one polygon.
            foreach (IntPoint point in solution.SelectMany(x => x))
            {
                intersection.Points.Add(new Vector2(Math.Round(point.X / 1000000.0000, 6), Math.Round(point.Y / 1000000.0000, 6)));
            }

            // With no overlap the polygon stays empty and is returned without being closed.
            if (intersection.Points.Count > 0)
            {
                intersection.Closed = true;
                intersection.Winding = WindingRule.NonZero;
            }

            return intersection;
        }

        /// <summary>
        /// Returns a new list with each x and y rounded to six decimals by Math.Round, which by
        /// default rounds midpoints to even; 1.23456789 becomes 1.234568, and the input list is not
        /// changed.
        /// </summary>
        public static Vector2List GetRoundedVector2List(Vector2List vectorList)
        {
            Vector2List roundedVectorList = new Vector2List();
            foreach (Vector2 vector in vectorList)
            {
                roundedVectorList.Add(new Vector2(Math.Round(vector.x, 6), Math.Round(vector.y, 6)));
            }

            return roundedVectorList;
        }

        /// <summary>
        /// Same as GetRoundedVector2List, with z rounded as well.
        /// </summary>
        public static Vector3List GetRoundedVector3List(Vector3List vectorList)
        {
            Vector3List roundedVectorList = new Vector3List();
            foreach (Vector3 vector in vectorList)
            {
                roundedVectorList.Add(new Vector3(Math.Round(vector.x, 6), Math.Round(vector.y, 6), Math.Round(vector.z, 6)));
            }

            return roundedVectorList;
        }

        /// <summary>
        /// Keeps the result lists free of duplicates, because one wall may pass the test for
        /// several roofs or foils.
        /// </summary>
        private static void AddIfNotContains(BaseObjectCollList coll, BaseObject item)
        {
            if (!coll.Contains(item))
            {
                coll.Add(item);
            }
        }

        /// <summary>
        /// Adds to clippedObjects each wall in the scope that the clipping elements cut; the
        /// elements must be BaseRoof objects for roof clipping and BaseCeiling foils for foil
        /// clipping.
        /// </summary>
        private static void FillCollectionWithObjects(BEnvironment env, ObjectSearchScope objectSearchScope, BaseObject refBaseObject, AECManager.ClipObjectType clippedObjectType, BaseObjectCollList clippingElements, BaseObjectCollList clippedObjects)
        {
            // A null element list or an empty wall list leaves clippedObjects as it was.
            if (clippingElements == null)
            {
                return;
            }

            BaseObjectCollList baseWalls = env.GetObjects(objectSearchScope, refBaseObject, typeof(BaseWall), true);

            if (baseWalls.Count == 0)
            {
                return;
            }

            switch (clippedObjectType)
            {
                case AECManager.ClipObjectType.RoofClippedObject:
                    // Walls with no hull solid, or an empty one, are never added in roof mode.
                    foreach (BaseWall wall in baseWalls.Cast<BaseWall>())
                    {
                        if(wall != null && wall.HullSolid != null && !wall.HullSolid.IsEmpty)
                        {
                            try
                            {
                                foreach (BaseRoof roof in clippingElements.Cast<BaseRoof>())
                                {
                                    // A roof is tested only when the wall's upper level reaches
                                    // its lowest point, the roof level plus the roof's minimum z;
                                    // a wall topping out at 2.5 under a roof whose lowest point is
                                    // at 2.8 is skipped.
                                    bool isSufficientHightPosition = wall.UpperLevel >= roof.GetLevelZ() + roof.Roof.Min.z;

                                    if (isSufficientHightPosition)
                                    {
                                        // Dormer walls count as clipped as soon as one roof is
                                        // high enough, without any solid test.
                                        if (wall.IsDormerWall)
                                        {
                                            AddIfNotContains(clippedObjects, wall);
                                        }
                                        else
                                        {
                                            // The plain clipping solid of the roof, with no
                                            // cladding or rafter growth.
                                            Solid roofSolid = GetRoofSolid(env, roof, eRoofSolidTyp.Clipping, true, false, false);
                                        
                                            if (roofSolid != null)
                                            {
                                                BoundingBox wallBoundingBox = wall.HullSolid.GetBounds();
                                                BoundingBox roofSolidBoundingBox = roofSolid.GetBounds();

                                                Solid roofSolidCopy = roofSolid.Clone() as Solid;
                                                Solid wallSolidCopy = wall.HullSolid.Clone() as Solid;

                                                if (wallSolidCopy != null && roofSolidCopy != null)
                                                {
                                                    // Subtracting the roof from a copy leaves the wall's
                                                    // hull untouched; a volume that drops from 2.0 to
                                                    // 1.7 differs by 0.3 and marks the wall, while a
                                                    // change below 0.000001 counts as no cut.
                                                    double volumeOld = wallSolidCopy.Volume();

                                                    wallSolidCopy.SubtractSolid(roofSolidCopy);

                                                    if (!(Math.Abs(wallSolidCopy.Volume() - volumeOld) < 0.000001))
                                                    {
                                                        AddIfNotContains(clippedObjects, wall);
                                                    }

                                                    wallSolidCopy.Dispose();
                                                    roofSolidCopy.Dispose();
                                                }

                                                roofSolid.Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // Any failure while testing this wall's roofs marks it as clipped,
                                // and the remaining roofs are not tested for it.
                                AddIfNotContains(clippedObjects, wall);

                                continue;
                            }
                        }
                    }
                    break;
                // For foils, a wall counts as clipped when the foil belongs to the wall's own
                // story and any point of the wall's intersected top-view edges lies inside the
                // foil contour.
                case AECManager.ClipObjectType.FoilClippedObject:
                    foreach (BaseWall wall in baseWalls.Cast<BaseWall>())
                    {
                        foreach (BaseCeiling foil in clippingElements.Cast<BaseCeiling>())
                        {
                            BStory story = AECManager.GetStoryFromFoil(foil.Document, foil.Foil);

                            if (story == wall.ParentStory && foil.Contour.IsAnyPointInside(wall.TopViewEdgesIntersected))
                            {
                                AddIfNotContains(clippedObjects, wall);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Works out an extra thickness, and passes it with clippingSolid to the roof, which builds
        /// the actual solid; without isInflate, and for types other than DormerBoarding and
        /// CladdingGable, the thickness stays 0.
        /// </summary>
        private static Solid GetRoofSolid(BEnvironment env, BaseRoof baseRoof, eRoofSolidTyp solidType, bool clippingSolid, bool isInflate, bool isCrease)
        {
            double thickness = 0.0;
            if (isInflate)
            {
                if(solidType == eRoofSolidTyp.DormerBoarding)
                {
                    if (isCrease)
                    {
                        thickness += baseRoof.RoofProps.DefaultCrease.Rafter.Height;
                    }
                }
                if (solidType == eRoofSolidTyp.CladdingGable)
                {
                    BStory roofStory = baseRoof.ParentStory;
                    if (roofStory == null)
                    {
                        roofStory = AECManager.GetStoryFromFoil(env.Document, baseRoof.Foil);
                    }
                    if (roofStory != null)
                    {
                        // The story is the roof's parent story or, if that is missing, the story
                        // found from the roof's foil; with no story the cladding part stays 0.
                        thickness = roofStory.Props.CladdingThicknessPreset;
                    }

                    if (isCrease)
                    {
                        // Cladding and rafter height add up: 0.03 cladding and a 0.2 rafter give
                        // 0.23.
                        thickness += baseRoof.RoofProps.DefaultCrease.Rafter.Height;
                    }
                }                
            }

            // A roof with no sections gets its surfaces rebuilt before it is asked for a solid.
            if(baseRoof.Roof.Sections.Count < 1)
            {
                baseRoof.RebuildSurfaces();
            }

            return baseRoof.GetRoofSolid(solidType, thickness, clippingSolid);
        }

        /// <summary>
        /// Returns null in every case.
        /// </summary>
        private ISceneNode CreateSceneNode()
        {
            return null;
        }

        /// <inheritdoc />
        public void AfterWallClipped()
        {
            //if element isn't timber construction element of a wall return
            if (!this.IsTimberConstruction || !(Parent is BaseWall))
            {
                return;
            }

            // Only timber-construction properties whose parent is a wall go on from here.
            BaseWall wall = Parent as BaseWall;

            // For a dormer wall the framing is rebuilt from scratch, with an uneven top, before
            // any clipping below.
            if (wall.IsDormerWall)
            {
                this.unevenTop = true;
                this.RemoveWoodenBeams(false);

                this.BuildGrid(false);
                this.RebuildFrame();
            }

            double cornerPostWidth = this.GetWoodDimension(TimberFramePartType.CornerPost, true);

            // Three cutter solids: wallCoverNotClipped covers the side face shrunk by the corner
            // post width, and clippedPlane and clippedPlaneTri are horizontal bands beside that
            // face.
            Solid wallCoverNotClipped = new Solid();

            Solid clippedPlane = new Solid();
            Solid clippedPlaneTri = new Solid();

            // Uses the outward side: side 0 when it is the outside, else side 2.
            foreach (Poly3Ex wallSideFace in wall.GetWallSideFacePolys(wall.WallSides[0].IsOutside() ? 0 : 2, 0, false))
            {
                if (wallSideFace == null || wallSideFace.Contours.Count <= 0 || !wallSideFace.Contours[0].IsValid)
                {
                    continue;
                }

                // Moves the face into its own plane coordinates so it lies flat in XY and can be
                // handled as a 2D polygon.
                Matrix4 planeMatrix = wallSideFace[0].GetPolygonPlane().CreateInverseMatrix();

                wallSideFace.Transform(planeMatrix);

                Poly2 wallFace2d = new Poly2(wallSideFace[0], AxisType.Z);

                // A copy taken before Inflate, so it keeps the full face.
                Poly2 wallFace2dTransformed = new Poly2(wallFace2d);

                try
                {
                    // A negative inflate shrinks the face by the corner post width on all sides;
                    // if shrinking fails, this face is skipped.
                    wallFace2d.Inflate(0.0 - cornerPostWidth);
                }
                catch
                {
                    continue;
                }

                if (wallFace2d.IsValid)
                {
                    // The shrunken face is swept by Thickness + 1 in +Z and, reversed, in -Z, so
                    // the united body passes through the whole wall on either side of the face
                    // plane.
                    wallCoverNotClipped.Sweep(new Poly3(wallFace2d), new Vector3(0.0, 0.0, wall.Thickness + 1.0));

                    Solid partSolid = new Solid();

                    wallFace2d.Revert();

                    partSolid.Sweep(new Poly3(wallFace2d), new Vector3(0.0, 0.0, 0.0 - (wall.Thickness + 1.0)));

                    wallCoverNotClipped.Union(partSolid);

                    partSolid.Dispose();

                    partSolid = new Solid();

                    wallFace2dTransformed.Revert();

                    partSolid.Sweep(new Poly3(wallFace2d), new Vector3(0.0, 0.0, 0.0 - (wall.Thickness + 1.0)));

                    wallCoverNotClipped.Union(partSolid);

                    partSolid.Dispose();

                    Vector2 pMin = wallFace2d.GetPointMin(AxisType.X);

                    Vector2 pMax = wallFace2d.GetPointMax(AxisType.X);

                    double minY = wallFace2d.GetPointMin(AxisType.Y).y;
                    double maxY = wallFace2d.GetPointMax(AxisType.Y).y;

                    // drawOnTop is true when the whole shrunken face lies below y = 0 in plane
                    // coordinates.
                    bool drawOnTop = maxY < 0;

                    double sillWidth = this.GetWoodDimension(TimberFramePartType.Sill, true);

                    double boardHeight = maxY - minY;

                    Poly2 rect = new Poly2();

                    // The band is 10 tall and reaches 10 past the face on the left and right; with
                    // minY 0 and maxY 2.5 it spans y from -10 to 0, just under the face, while
                    // with drawOnTop it spans maxY to maxY + 10.
                    double baseYPoint = drawOnTop ? maxY + 10.0 : minY;

                    rect.Points.Add(new Vector2(pMin.x - 10.0, baseYPoint - 10.0));
                    rect.Points.Add(new Vector2(pMax.x + 10.0, baseYPoint - 10.0));
                    rect.Points.Add(new Vector2(pMax.x + 10.0, baseYPoint));
                    rect.Points.Add(new Vector2(pMin.x - 10.0, baseYPoint));
                    rect.Closed = true;

                    // The bands are rebuilt for each face, so after the loop only those of the
                    // last valid face remain.
                    clippedPlane.Dispose();
                    clippedPlane = new Solid();

                    clippedPlane.Sweep(new Poly3(rect), new Vector3(0.0, 0.0, wall.Thickness + 1.0));

                    partSolid = new Solid(clippedPlane);

                    // The copy moved by -(Thickness + 0.99) overlaps the original by 0.01, so the
                    // union is one body; with Thickness 0.3 the parts 0..1.3 and -1.29..0.01 join
                    // into -1.29..1.3.
                    clippedPlane.Translate(0.0, 0.0, 0.0 - (wall.Thickness + 0.99));

                    clippedPlane.Union(partSolid);

                    partSolid.Dispose();

                    clippedPlaneTri.Dispose();
                    clippedPlaneTri = new Solid(clippedPlane);

                    // Moves the band by the face height less the sill width. A band under the face
                    // at [minY-10, minY] moves to [maxY-sill, maxY-sill+10], so its lower edge
                    // sits one sill width below the top. In the drawOnTop case, its upper edge
                    // moves to one sill width above the bottom.
                    if (!drawOnTop)
                    {
                        clippedPlaneTri.Translate(0.0, 10.0 - sillWidth + boardHeight, 0.0);
                    }
                    else
                    {
                        clippedPlaneTri.Translate(0.0, -10.0 - boardHeight + sillWidth, 0.0);
                    }

                    partSolid = new Solid(clippedPlaneTri);

                    partSolid.Translate(0.0, 0.0, 0.0 - (wall.Thickness + 0.99));

                    clippedPlaneTri.Union(partSolid);

                    partSolid.Dispose();

                    // The cutters go back from plane coordinates to model coordinates.
                    wallCoverNotClipped.Transform(planeMatrix.Inverse());

                    clippedPlane.Transform(planeMatrix.Inverse());

                    // The offset vector is made from (Thickness + 1) / 2 along -Z and the
                    // normalized wall direction; for Thickness 0.3 the factor is 0.65.
                    clippedPlane.Translate(new Vector3(0.0, 0.0, 0.0 - (wall.Thickness + 1.0) / 2.0) * wall.Direction.Normalized());

                    clippedPlaneTri.Transform(planeMatrix.Inverse());

                    clippedPlaneTri.Translate(new Vector3(0.0, 0.0, 0.0 - (wall.Thickness + 1.0) / 2.0) * wall.Direction.Normalized());
                }
            }

            List<BaseWoodenBeam> topPlates = new List<BaseWoodenBeam>(wall.Children.OfType<TimberTopBeam>());

            foreach (BaseWoodenBeam topPlate in topPlates)
            {
                // Only top plates with a clip instruction are cut here; first by the shrunken face
                // body, then by the band under it.
                if (topPlate.BeamProps.TopPlateClipInstruction != null)
                {
                    SolidCollList solidCollList = new SolidCollList();
                    solidCollList.AddRange(topPlate.Solids);
                    solidCollList.Add(wallCoverNotClipped);
                    solidCollList.Add(clippedPlane);
                    solidCollList.Add(clippedPlaneTri);


                    // Each beam leaves the view before clipping and comes back after it, or in the
                    // dormer step further on.
                    topPlate.Document.ViewManRemove(topPlate);
                    // Clip the topPlates against it
                    topPlate.ClipAgainstSolids(new SolidCollList { wallCoverNotClipped });
                    topPlate.ClipAgainstSolids(new SolidCollList { clippedPlane });
                    if (!wall.IsDormerWall)
                        topPlate.Document.ViewManInsert(topPlate);
                }
            }

            // For a dormer wall each top plate, bottom plate and stud is replaced by its overlap
            // with the wall solids, so nothing sticks out of the dormer wall.
            if (wall.IsDormerWall)
            {
                SolidCollList replacementSolidList = new SolidCollList();
                foreach (BaseWoodenBeam currentTopPlate in topPlates)
                {
                    foreach (Solid solidTop in currentTopPlate.Solids)
                        foreach (Solid solidWall in wall.Solids)
                        {
                            SolidCollList operationList = new SolidCollList();
                            operationList.Add(solidWall);
                            Solid solidTopClone = new Solid(solidTop);
                            operationList.Add(solidTopClone);
                            // Each beam solid is intersected with each wall solid on its own, so
                            // one beam solid crossing two wall solids can yield two pieces.
                            Solid piece = Solid.Intersection(solidTopClone, solidWall);
                            solidTopClone.Dispose();
                            // Pieces that fail the integrity test or have a volume of 0.00001 or
                            // less are disposed, not kept.
                            if (piece.IntegrityTest && piece.Volume() > 0.00001)
                            {
                                replacementSolidList.Add(piece);
                            }
                            else piece.Dispose();
                        }
                    // The old solids are disposed, while the kept pieces move to the beam; the
                    // shared list is then only cleared, not disposed, because the beam now holds
                    // those pieces.
                    currentTopPlate.Solids.ClearAndDispose();

                    currentTopPlate.Solids.AddRange(replacementSolidList);
                    replacementSolidList.Clear();
                    currentTopPlate.Document.ViewManInsert(currentTopPlate);
                }

                // Bottom plates follow the same pattern as the top plates, with the same shared
                // list emptied after each beam.
                List<BaseWoodenBeam> bottomPlates = new List<BaseWoodenBeam>(wall.Children.OfType<TimberBottomBeam>());
                replacementSolidList = new SolidCollList();
                foreach (BaseWoodenBeam currentBottomPlate in bottomPlates)
                {
                    foreach (Solid solidBottom in currentBottomPlate.Solids)
                    {
                        foreach (Solid solidWall in wall.Solids)
                        {
                            Solid solidBottomClone = new Solid(solidBottom);
                            Solid piece = Solid.Intersection(solidBottomClone, solidWall);
                            solidBottomClone.Dispose();
                            if (piece.IntegrityTest && piece.Volume() > 0.00001)
                            {
                                replacementSolidList.Add(piece);
                            }
                            else piece.Dispose();
                        }
                    }
                    currentBottomPlate.Solids.ClearAndDispose();

                    currentBottomPlate.Solids.AddRange(replacementSolidList);
                    replacementSolidList.Clear();
                    currentBottomPlate.Document.ViewManInsert(currentBottomPlate);
                }

                // Studs are trimmed to the wall solids the same way.
                foreach (BaseWoodenBeam currentStud in new List<BaseWoodenBeam>(wall.Children.OfType<TimberStudBeam>()))
                {
                    foreach (Solid solidStud in currentStud.Solids)
                    {
                        foreach (Solid solidWall in wall.Solids)
                        {
                            Solid solidStudClone = new Solid(solidStud);
                            Solid piece = Solid.Intersection(solidStudClone, solidWall);
                            solidStudClone.Dispose();
                            if (piece.IntegrityTest && piece.Volume() > 0.00001)
                            {
                                replacementSolidList.Add(piece);
                            }
                            else piece.Dispose();
                        }
                    }
                    currentStud.Solids.ClearAndDispose();

                    currentStud.Solids.AddRange(replacementSolidList);
                    replacementSolidList.Clear();
                    currentStud.Document.ViewManInsert(currentStud);
                }
            }

            // The cutter solids are no longer needed after the top plates and dormer step.
            wallCoverNotClipped.Dispose();
            clippedPlane.Dispose();
            clippedPlaneTri.Dispose();

            List<BaseWoodenBeam> wallBeams = new List<BaseWoodenBeam>(wall.Children.OfType<BaseWoodenBeam>());

            // A wall with no wooden beams has nothing left to clip.
            if (wallBeams.Count <= 0)
            {
                return;
            }

            BEnvironment env = AECManager.GetEnvironment(wall.Document);

            BaseObjectCollList roofs = env.GetObjects(ObjectSearchScope.LongDistRoom, null, typeof(BaseRoof), true);

            BaseObjectCollList clippedWalls = new BaseObjectCollList();

            // The same roof test as IsClippedAgainstRoof; the rest runs only if this wall is cut
            // by a roof.
            FillCollectionWithObjects(env, ObjectSearchScope.RoomNotResolveObjects, null, AECManager.ClipObjectType.RoofClippedObject, roofs, clippedWalls);

            if (clippedWalls.OfType<BaseWall>().Any(x => x == wall))
            {
                List<BaseWoodenBeam> instructedBeams = new List<BaseWoodenBeam>(wallBeams.OfType<BaseWoodenBeam>().Where(x => x.BeamProps.TopPlateClipInstruction != null).ToList());

                // Instructed beams are first cut by the stored topPlateSolids, which are disposed
                // afterwards whether or not any were used.
                if (this.topPlateSolids?.Count > 0)
                {
                    foreach (BaseWoodenBeam instructedBeam in instructedBeams)
                    {
                        instructedBeam.ClipAgainstSolids(this.topPlateSolids);
                    }
                }
                this.topPlateSolids?.ClearAndDispose();

                // Sorts the instructed plates by ascending Order, so each one is compared only
                // with the next one.
                List<BaseWoodenBeam> plateListOrderedBy = new List<BaseWoodenBeam>(wallBeams.OfType<BaseWoodenBeam>().Where(x => x.BeamProps.TopPlateClipInstruction != null).OrderBy(x => x.BeamProps.TopPlateClipInstruction.Order).ToList());

                for (int i = 0; i < plateListOrderedBy.Count; i++)
                {
                    BaseWoodenBeam currentPlate = plateListOrderedBy[i];

                    bool clipUnderPerpendicularInside = currentPlate.BeamProps.TopPlateClipInstruction.VectorSide == VectorSide.Inside && !currentPlate.BeamProps.TopPlateClipInstruction.IsHigher;
                    bool clipUpperPerpendicularInside = currentPlate.BeamProps.TopPlateClipInstruction.VectorSide == VectorSide.Inside && currentPlate.BeamProps.TopPlateClipInstruction.IsHigher;
                    bool clipUnderPerpendicularOutside = currentPlate.BeamProps.TopPlateClipInstruction.VectorSide == VectorSide.Outside && !currentPlate.BeamProps.TopPlateClipInstruction.IsHigher;
                    // For Inside plates, and for Outside plates that are not higher, the next
                    // plate is cut by this one; the last plate has no successor and is skipped.
                    if (clipUnderPerpendicularInside || clipUpperPerpendicularInside || clipUnderPerpendicularOutside)
                    {
                        if (i < plateListOrderedBy.Count - 1)
                        {
                            plateListOrderedBy[i + 1].ClipAgainstSolids(currentPlate.Solids);
                        }
                    }

                    bool clipUpperPerpendicularOutside = currentPlate.BeamProps.TopPlateClipInstruction.VectorSide == VectorSide.Outside && currentPlate.BeamProps.TopPlateClipInstruction.IsHigher;
                    // An Outside plate that is higher is cut by the next plate instead. With
                    // orders 1, 2, 3 where plate 1 is Inside and plate 2 is Outside and higher,
                    // plate 2 is cut by plate 1 and then by plate 3.
                    if (clipUpperPerpendicularOutside)
                    {
                        if (i < plateListOrderedBy.Count - 1)
                        {
                            currentPlate.ClipAgainstSolids(plateListOrderedBy[i + 1].Solids);
                        }
                    }
                }

                // The other beams are clipped against clones of the instructed beams' solids;
                // afterwards the clones are disposed, while the beams keep their own solids.
                SolidCollList instructedBeamSolids = new SolidCollList();

                foreach (BaseWoodenBeam instructedBeam in instructedBeams)
                {
                    foreach (Solid collBaseWoodenBeamSolid in instructedBeam.Solids)
                    {
                        Solid cloneFromSolid = collBaseWoodenBeamSolid.Clone() as Solid;
                        instructedBeamSolids.Add(cloneFromSolid);
                    }
                }

                List<BaseWoodenBeam> otherBeams = new List<BaseWoodenBeam>(wallBeams.OfType<BaseWoodenBeam>().Where(x => x.BeamProps.TopPlateClipInstruction == null).ToList());

                foreach (BaseWoodenBeam otherBeam in otherBeams)
                {
                    otherBeam.ClipAgainstSolids(instructedBeamSolids);
                }
                instructedBeamSolids.ClearAndDispose();

                // Any stored bottom plate solids are disposed here.
                if (this.bottomPlateSolids != null && this.bottomPlateSolids.Count > 0)
                {
                    this.bottomPlateSolids.ClearAndDispose();
                }

                // The roof solids are not inflated, so beams are cut at the bare roof body; they
                // are disposed at the end of this block.
                SolidCollList roofSolids = GetRoofSolids(env, ObjectSearchScope.LongDistRoom, eRoofSolidTyp.Clipping, true, false, false);

                // Each beam is taken out of the view while it is clipped and put back afterwards.
                foreach (BaseWoodenBeam currentClippable in instructedBeams)
                {
                    currentClippable.Document.ViewManRemove(currentClippable);
                    currentClippable.ClipAgainstSolids(roofSolids);
                    currentClippable.Document.ViewManInsert(currentClippable);
                }

                for (int i = 0; i < otherBeams.Count; i++)
                {
                    SolidCollList collForRoof = new SolidCollList();

                    BaseWoodenBeam currentPlate = otherBeams[i];
                    collForRoof.AddRange(currentPlate.Solids);
                    collForRoof.AddRange(roofSolids);

                    bool hasNegativeVolume = false;

                    // A beam with any solid of negative volume is not clipped against the roofs.
                    foreach (Solid solid in currentPlate.Solids)
                    {
                        if (solid.Volume() < 0)
                        {
                            hasNegativeVolume = true;
                            break;
                        }
                    }

                    if (hasNegativeVolume == false)
                    {
                        currentPlate.Document.ViewManRemove(currentPlate);
                        currentPlate.ClipAgainstSolids(roofSolids);
                        currentPlate.Document.ViewManInsert(currentPlate);
                    }
                }

                // Releases the roof solids gathered by GetRoofSolids once every beam has been
                // clipped.
                roofSolids.ClearAndDispose();
            }
        }
    }
}
