/*
 * Drives the timber plug-in's additional-beam commands end to end in a test host. Each test opens
 * the house document and calls InsertBeams, which frames the exterior walls, opens a wall's
 * section view and clicks the beam points; the test then checks the beams the wall gains. The
 * tests cover where horizontal, vertical and free beams start and end, and how each beam is cut at
 * the next stud. They also check how rebuilding the stud grid with a new spacing keeps or drops
 * beams, and how the properties page edits a beam's width and depth. NextStud supplies the stud
 * face that serves as the clipping limit, and each test disposes its window through using.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.TimberConstruction.Elements;
using Application = Cad.CyCore.Application;
using Xunit;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class AdditionalBeamTests
    {
        /// <summary>
        /// Frames the exterior walls, opens the section of the front wall, runs the insert command, picks the wall by its stud
        /// at x 1.453 and clicks the beams' points (x along the wall, z up); returns the wall, its section view and the insert tool.
        /// </summary>
        internal static (BaseWall wall, ViewForm section, ToolTwoPoints tool) InsertBeams(Cad.CyPlugIn.MainWindow window, Document document, string command, params Vector3[] points)
        {
            // The walls must exist before the section command runs, because the next click in the
            // top view has to hit a wall; the predicate picks the assistant entry whose type
            // contains "Exterior".
            AssistantTests.RunAssistant(window, type => type.Contains("Exterior"));
            window.RunTool(TestHost.Tool("CmdCreateWallSectionView"));
            // The click at x 3, y 0.05 in the top view picks the wall whose section is opened; the
            // cast on the next line relies on that section having become the active view.
            TestHost.Click(window.TopView, new Vector3(3, 0.05, 0));
            var section = (ViewForm)Application.DocManager.ActiveView;
            window.RunTool(TestHost.Tool(command));
            // This click picks the wall in the section by its stud at x 1.453, with z 1.2 as a
            // height on it; only after this pick does the two-point tool sit on top of the tool
            // stack.
            TestHost.Click(section, new Vector3(1.453, 0, 1.2));
            // The tool is read here and handed back, so callers can read its StartPoint and
            // CurrentPoint after the points below are clicked.
            var tool = (ToolTwoPoints)document.ToolStack.ActiveTool;
            // Two points make one beam, so the grid test's four points place two beams.
            foreach (Vector3 point in points)
                TestHost.Click(section, point);
            // The first wall of the document is taken as the wall the beams were placed in.
            return (TestHost.Walls(document)[0], section, tool);
        }

        /// <summary>The left face of the first stud right of x.</summary>
        private static double NextStud(BaseWall wall, double x) =>
            wall.Children.OfType<TimberStudBeam>().Select(b => b.Solids[0].GetBounds().min.x).Where(s => s > x).Min();

        [Fact]
        public void HorizontalBeamKeepsTheStartHeightAndIsClippedToItsField()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // Clicks (3.5, 1.0) and then (4.2, 1.3); with the sixth field running 3.358 ..
                // 3.923, as noted in the grid test, the beam should end near the stud face at
                // 3.923, short of 4.2.
                var (wall, _, tool) = InsertBeams(window, document, "CmdAdditionalBeamHorizontal", new Vector3(3.5, 0, 1.0), new Vector3(4.2, 0, 1.3));
                Vector3 start = tool.StartPoint;
                var timber = wall.Properties.OfType<TimberConstructionProperties>().Single();
                var beam = wall.Children.OfType<TimberAdditionalBeam>().Single();
                double depth = timber.GetWoodDimension(TimberFramePartType.Additional, true);

                // The beam must be registered in the document under its guid, not only hung under
                // the wall.
                Assert.Same(beam, document.FindBaseObjectByGuid(beam.ObjectGuid));
                Assert.True(timber.BlockChanges);
                // For the Additional part type, true gives the depth and false gives the width; a
                // horizontal beam's depth is its vertical extent, split evenly above and below the
                // start height.
                Assert.Equal(depth, beam.BeamProps.Depth);
                Assert.Equal(timber.GetWoodDimension(TimberFramePartType.Additional, false), beam.BeamProps.Width);
                // The second click is higher and beyond the next stud: the beam stays level and ends at the stud.
                Assert.Equal(start.z - depth / 2, beam.Contour.Points.Min(p => p.z), 6);
                Assert.Equal(start.z + depth / 2, beam.Contour.Points.Max(p => p.z), 6);
                Assert.Equal(start.x, beam.Contour.Points.Min(p => p.x), 6);
                Assert.Equal(NextStud(wall, start.x), beam.Contour.Points.Max(p => p.x), 5);
                // The solid is the contour swept through the timber layer.
                var box = beam.Solids[0].GetBounds();
                // The width is the beam's extent across the wall (y), centred on the start point's
                // y.
                Assert.Equal(beam.BeamProps.Width, box.max.y - box.min.y, 6);
                Assert.Equal(start.y, (box.max.y + box.min.y) / 2, 6);
            }
        }

        [Fact]
        public void VerticalBeamKeepsTheStartPosition()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // Clicks (3.6, 0.8) and then (3.7, 2.0): the checks below put the beam at start.x
                // with half the depth to each side, so the end click's x offset of 0.1 has no
                // effect.
                var (wall, _, tool) = InsertBeams(window, document, "CmdAdditionalBeamVertical", new Vector3(3.6, 0, 0.8), new Vector3(3.7, 0, 2.0));
                // CurrentPoint gives the last clicked point and serves as the beam's end.
                Vector3 start = tool.StartPoint, end = tool.CurrentPoint;
                var beam = wall.Children.OfType<TimberAdditionalBeam>().Single();

                Assert.Equal(start.x - beam.BeamProps.Depth / 2, beam.Contour.Points.Min(p => p.x), 6);
                Assert.Equal(start.x + beam.BeamProps.Depth / 2, beam.Contour.Points.Max(p => p.x), 6);
                Assert.Equal(start.z, beam.Contour.Points.Min(p => p.z), 6);
                // The beam's height comes only from the two clicks: it runs from start.z to end.z.
                Assert.Equal(end.z, beam.Contour.Points.Max(p => p.z), 6);
            }
        }

        [Fact]
        public void FreeBeamFollowsBothPointsAndIsClippedToItsField()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // The first click snaps to the lower right corner of the stud left of the field.
                var (wall, _, tool) = InsertBeams(window, document, "CmdAdditionalBeamBracing", new Vector3(3.4, 0, 0.15), new Vector3(4.2, 0, 2.0));
                Vector3 start = tool.StartPoint, end = tool.CurrentPoint;
                var beam = wall.Children.OfType<TimberAdditionalBeam>().Single();
                var axis = new Line3(start, end);

                // The stud left of the field is the only one whose box straddles x 3.3 .. 3.4; the
                // snapped start is its corner with the largest x and the smallest z.
                var stud = wall.Children.OfType<TimberStudBeam>().Select(b => b.Solids[0].GetBounds()).Single(b => b.min.x < 3.4 && b.max.x > 3.3);
                Assert.Equal(stud.max.x, start.x, 5);
                Assert.Equal(stud.min.z, start.z, 5);
                // Every contour point lies within half the depth of the start-to-end axis, with
                // 1e-6 allowed for rounding, so the beam runs along the slant between both points.
                Assert.All(beam.Contour.Points, p => Assert.InRange(axis.GetDistanceTo(p), 0, beam.BeamProps.Depth / 2 + 1e-6));
                // Like the horizontal beam, the slanted one is cut from the start x to the left
                // face of the next stud.
                Assert.Equal(start.x, beam.Contour.Points.Min(p => p.x), 5);
                Assert.Equal(NextStud(wall, start.x), beam.Contour.Points.Max(p => p.x), 5);
            }
        }

        [Fact]
        public void RebuiltGridKeepsABeamThatStillFitsItsFieldAndDropsTheOther()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // One beam in the first field, one in the sixth (3.358 .. 3.923).
                var (wall, _, _) = InsertBeams(window, document, "CmdAdditionalBeamHorizontal",
                    new Vector3(0.3, 0, 1.0), new Vector3(0.5, 0, 1.0), new Vector3(3.4, 0, 1.0), new Vector3(3.7, 0, 1.0));
                // Ordering by the x of the first contour point puts the first-field beam at index
                // 0.
                var beams = wall.Children.OfType<TimberAdditionalBeam>().OrderBy(b => b.Contour.Points[0].x).ToArray();
                Assert.Equal(2, beams.Length);
                var timber = wall.Properties.OfType<TimberConstructionProperties>().Single();
                // The first beam's left and right ends are saved so they can be compared after the
                // rebuild.
                double left = beams[0].Contour.Points.Min(p => p.x), right = beams[0].Contour.Points.Max(p => p.x);

                // The new spacing takes effect through BuildGrid, which must also refit or remove
                // the additional beams, as the checks below require.
                timber.Spacing = 0.9;
                timber.BuildGrid();

                // The second beam's middle now lies in the fourth field.
                Assert.Equal(new[] { beams[0] }, wall.Children.OfType<TimberAdditionalBeam>());
                // The first field grew by 0.275 to the right: the kept beam keeps its distances to both field edges.
                Assert.Equal(left, beams[0].Contour.Points.Min(p => p.x), 6);
                Assert.Equal(right + 0.275, beams[0].Contour.Points.Max(p => p.x), 6);
                // The dropped beam must also be gone from the document, not only from the wall's
                // children.
                Assert.Equal(new[] { beams[0] }, document.FindBaseObjectsByType<TimberAdditionalBeam>());
            }
        }

        [Fact]
        public void PageShowsTheBeamsSizesAndAChangedWidthAndDepthChangeTheBeam()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                var (wall, section, tool) = InsertBeams(window, document, "CmdAdditionalBeamHorizontal", new Vector3(3.5, 0, 1.0), new Vector3(3.8, 0, 1.0));
                // The insert tool is finished before the menu is used; Single on the next line
                // shows this adds no beam.
                tool.Finish(true);
                var beam = wall.Children.OfType<TimberAdditionalBeam>().Single();
                // The contour points are taken into a new list before the edit so they can be
                // compared with the points afterwards.
                var contour = beam.Contour.Points.Select(p => new Vector3(p)).ToList();
                ((ToolStripMenuItem)window.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();

                // The first action fills in the dialog; the second clicks the beam at x 3.65,
                // midway between its points 3.5 and 3.8.
                TestHost.WithDialog(dialog =>
                {
                    var container = (CyDialogPageContainer)dialog;
                    var page = container.Pages.OfType<AdditionalWoodPropertiesPage>().Single();
                    // The page's data holds the beam's sizes, and both editors must show them.
                    var data = (AddtionalWoodenBeamProperties)page.Data;
                    var width = (NumericEditor)page.Controls.Find("edtWidth", true).Single();
                    var depth = (NumericEditor)page.Controls.Find("edtDepth", true).Single();
                    Assert.Equal(data.Width, width.Value);
                    Assert.Equal(data.Depth, depth.Value);
                    // Until user-defined dimensions are chosen, the width editor stays locked.
                    Assert.False(width.Enabled);
                    // "User-defined dimensions" opens the sizes for input.
                    ((CheckBox)page.Controls.Find("chkDefault", true).Single()).Checked = true;
                    Assert.True(width.Enabled);
                    width.Value = 0.2;
                    depth.Value = 0.08;
                    // FinishDialog closes the page, and the checks below expect the edited sizes
                    // to have reached the beam.
                    container.FinishDialog();
                }, () => TestHost.Click(section, new Vector3(3.65, 0, 1.0)));

                // The new sizes reach the beam, while its contour keeps its points; only the swept
                // solid changes, and its y extent becomes the new width of 0.2.
                Assert.Equal(0.2, beam.BeamProps.Width);
                Assert.Equal(0.08, beam.BeamProps.Depth);
                Assert.Equal(contour, beam.Contour.Points);
                var box = beam.Solids[0].GetBounds();
                Assert.Equal(0.2, box.max.y - box.min.y, 6);
            }
        }
    }
}
