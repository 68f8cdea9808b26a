/*
 * Opens a wall's properties dialog as a user does, through the Edit menu and then a click on the
 * wall in the top view. The tests check that changing the spacing on the timber page moves the
 * studs. They also check that choosing a junction type at one end previews the opposite type on
 * the neighbouring wall, and that cancelling leaves that wall unchanged. EditProperties must click
 * the menu entry first so that the following mouse-down picks the wall and opens the dialog
 * WithDialog answers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.PlugIns.TimberConstruction.Elements;
using Xunit;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class PropertiesPageTests
    {
        /// <summary>Edit > Properties..., then a click on the wall's face in the top view; <paramref name="onPage"/> answers the wall's timber page.</summary>
        private static void EditProperties(Cad.CyPlugIn.MainWindow window, BaseWall wall, Action<CyDialogPageContainer, TimberConstructionPropertiesPage> onPage)
        {
            ((ToolStripMenuItem)window.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Properties...").PerformClick();
            // ShowAll fits the drawing into the view so the wall's point maps to a pixel inside
            // it.
            var map = window.TopView.ViewMap;
            map.ShowAll();
            Vector3 direction = (wall.CenterLine.p2 - wall.CenterLine.p1).Normalized();
            // The click point is the centre line's midpoint moved sideways, along the product of
            // the wall direction and the z axis, by half the thickness less 0.005: 0.145 for a 0.3
            // wall, just inside its face.
            System.Drawing.Point at = map.WCtoDC(wall.CenterLine.p1.MidPoint(wall.CenterLine.p2) + direction * Vector3.unitZ * (wall.Thickness / 2 - 0.005));
            TestHost.WithDialog(dialog =>
            {
                var container = (CyDialogPageContainer)dialog;
                onPage(container, container.Pages.OfType<TimberConstructionPropertiesPage>().Single());
            }, () => map.OnMouseDown(window.TopView, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0)));
        }

        /// <summary>
        /// Single throws unless exactly one control of that name exists anywhere below the page.
        /// </summary>
        private static T Find<T>(Control page, string name) where T : Control => (T)page.Controls.Find(name, true).Single();

        /// <summary>A left click on the display item of the page's front view whose tag is <paramref name="tag"/>.</summary>
        private static void ClickPreview(TimberConstructionPropertiesPage page, object tag)
        {
            var view = Find<FrontViewForm>(page, "frvFrontView");
            // The click lands at the average of the first contour's points of the display item
            // carrying the tag, converted from view to device coordinates.
            var points = view.Representables.SelectMany(r => r.DisplayList).First(i => Equals(i.Tag, tag)).Poly.Poly.Contours[0].Points;
            var at = view.ViewMap.ToDevice(new Vector2(points.Average(p => p.x), points.Average(p => p.y)));
            TestHost.Raise<Control>(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)at.X, (int)at.Y, 0));
        }

        [Fact]
        public void SpacingChangedOnThePageMovesTheStuds()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                AssistantTests.RunAssistant(window);
                var wall = TestHost.Walls(document)[0];
                EditProperties(window, wall, (dialog, page) =>
                {
                    Find<NumericEditor>(page, "numSpacing").Value = 0.5;
                    dialog.FinishDialog();
                });
                Assert.Equal(0.5, TestHost.Timber(wall).Spacing);
                double[] studs = wall.Children.OfType<TimberStudBeam>().Select(b => b.Transformation.Matrix.Origin.x).OrderBy(x => x).ToArray();
                // Studs sorted by x; the first two gaps must match the new 0.5 spacing within
                // 0.001.
                Assert.InRange(studs[1] - studs[0], 0.499, 0.501);
                Assert.InRange(studs[2] - studs[1], 0.499, 0.501);
            }
        }

        [Fact]
        public void JunctionChosenAtOneEndGivesTheNeighbourTheOppositeTypeAndCancelKeepsIt()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                AssistantTests.RunAssistant(window);
                var walls = TestHost.Walls(document);
                var neighbour = TestHost.Timber(walls[1]);
                var neighbourLeft = neighbour.LeftIntersection;
                EditProperties(window, walls[0], (dialog, page) =>
                {
                    // Wall 4 ends at wall 1's start, where wall 1 is inferior: the preview keeps wall 4 superior there.
                    Assert.Equal(IntersectionType.Superior, ((TimberConstructionProperties)page.Data).PreviewIntersections
                        .Single(p => p.WallGuid == walls[3].Guid).ConstructionProperties.RightIntersection);
                    // A click on the right end in the front view selects that junction, and index
                    // 1 of the junction combo makes it inferior.
                    ClickPreview(page, IntersectionLocation.Right);
                    Find<ImageComboBox>(page, "cbIntersection").SelectedIndex = 1;
                    var data = (TimberConstructionProperties)page.Data;
                    Assert.Equal(IntersectionType.Inferior, data.RightIntersection);
                    // Wall 2's preview is marked dirty and its left end flipped to superior,
                    // keeping one of each at the corner; no other preview may be dirty.
                    var preview = data.PreviewIntersections.Single(p => p.WallGuid == walls[1].Guid);
                    Assert.True(preview.Dirty);
                    Assert.Equal(IntersectionType.Superior, preview.ConstructionProperties.LeftIntersection);
                    Assert.DoesNotContain(data.PreviewIntersections, p => p.WallGuid != walls[1].Guid && p.Dirty);
                    dialog.DialogResult = DialogResult.Cancel;
                });
                // After cancel, wall 2 keeps the same properties object with its left junction
                // unchanged.
                Assert.Same(neighbour, TestHost.Timber(walls[1]));
                Assert.Equal(neighbourLeft, neighbour.LeftIntersection);
            }
        }
    }
}
