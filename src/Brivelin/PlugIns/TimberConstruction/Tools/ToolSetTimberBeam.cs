/*
 * When a wall is picked, this tool creates a straight section along the wall centre line in a top
 * view. It then constrains input to the active view's plane and hides every category type outside
 * the timber plug-in namespace in the active view manager. The tool then finishes at once.
 * Removing the created section when the tool is deactivated is handled separately in OnDeactivate.
 */
using Brivelin.CyAEC.Elements;
using Brivelin.CyCore;
using Brivelin.CyCore.Collections;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo2D;
using System;
using Brivelin.CyCore.Sections;
using Line2 = Brivelin.CyMath.Geo2D.Line2;
using SectionProperties = Brivelin.CyCore.Sections.SectionProperties;

namespace Brivelin.PlugIns.TimberConstruction.Tools
{
    /// <summary> A supporting tool for inserting Additional Beams. </summary>
    public class ToolSetTimberBeam : ToolTwoPoints
    {
        /// <summary>
        /// Stored by the constructor but not read by any shown method.
        /// </summary>
        private BeamType beamType;
        private BaseWall wall;
        /// <summary>
        /// The section created from the picked wall. It is kept so OnDeactivate can remove it
        /// again.
        /// </summary>
        private BSection wallCenter;

        // ReSharper disable once UnusedMember.Global
        public ToolSetTimberBeam(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode, BeamType beamType)
            : base(doc, foil, undoText, cursor, exclusiveMode)
        {
            this.beamType = beamType;
        }

        /// <summary>
        /// Process the event handler TransferPoint
        /// </summary>
        /// <param name="point">3d point where is the cursor in world coordinates</param>
        protected override Result TransferPoint(Vector3 point)
        {
            //  Call the base implementation of TransferPoint.
            return base.TransferPoint(point);
        }

        /// <summary>
        /// OnDataReceived event handler.
        /// </summary>
        public override void OnDataReceived(Result result)
        {

            // Only a picked wall does anything. Any other result goes straight to Finish.
            if (this.resultingObject is BaseWall)
            {
                // Prefers the active view manager if it is a top view, otherwise the first top
                // view in the active document. When none exists, the method returns without
                // calling Finish.
                ViewManTopView topView = Application.ActiveViewMan as ViewManTopView;
                if (topView == null)
                {
                    foreach (ViewMan vm in Application.ActiveDocument.ViewManContainer)
                    {
                        if (vm is ViewManTopView)
                        {
                            topView = vm as ViewManTopView;
                            break;
                        }
                    }
                    if (topView == null)
                    {
                        return;
                    }

                }
                // The section is defined by three points: the centre line's two ends plus a point
                // on one wall side.
                Vector3List pointList = new Vector3List(3);
                wall = (BaseWall)resultingObject;
                Line2 startingEdge = null;
                foreach (var wallSide in wall.WallSides)
                {
                    // Chooses the wall side whose direction matches the centre line direction. If
                    // no side matches, the method returns without a section and without calling
                    // Finish.
                    if (wallSide.Direction == new Vector2(wall.CenterLine.GetDirection(true)))
                    {
                        startingEdge = wallSide.FirstSegment;
                        break;
                    }
                }
                if (startingEdge == null)
                {
                    return;
                }

                pointList.Add(new Vector3(wall.CenterLine.p1));
                pointList.Add(new Vector3(wall.CenterLine.p2));
                // The third point lies at parameter 0.5 along that side's first segment.
                pointList.Add(new Vector3(startingEdge.CreateCollinearPointEx((0.5))));

                // The section goes into the first view of the chosen top view manager.
                wallCenter = ToolStraightSection
                    .CreateAndInsertSection(topView[0].View, pointList, null, null);

                // The constraint plane comes from the active view manager cast to ViewMan2D. When
                // the top view was found by the fallback search, this is not the view that
                // received the section.
                ToolConstraint constraint = new ToolConstraintPlane(new CyMath.Plane(((ViewMan2D)Application.ActiveViewMan).ViewPlane));

                ToolConstraintStack.Push(constraint);

                TypeList types = Application.Categories.CreateTypeList();

                // Every type whose namespace is null or lacks the plug-in namespace is added once
                // to the active view's exclusions. Only timber construction objects stay visible,
                // and the views are then redrawn for the visibility change.
                if (Application.ActiveViewMan != null)
                    foreach (Type type in types)
                    {
                        if ((type.Namespace == null) || (!type.Namespace.Contains("Brivelin.PlugIns.TimberConstruction")))
                        {
                            if (!Application.ActiveViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(type))
                                Application.ActiveViewMan?.ViewVisibilities.ExcludedBaseObjectTypes.Add(type);
                        }
                    }
                Application.ActiveViewMan?.UpdateAllViews(ViewUpdateReason.VisibilityChanged, Application.ActiveViewMan.ViewMap);
            }
            // Finish is called with false and ends the tool immediately after setup.
            this.Finish(false);
        }

        /// <summary>OnDeactivate event handler.</summary>
        public override void OnDeactivate(Result result)
        {
            // The base handling runs first. The helper section is then removed with
            // UndoMode.External, and only if it was created.
            base.OnDeactivate(result);
            if (wallCenter != null)
                Document.Remove(wallCenter, Document.UndoMode.External);
        }

    }
}
