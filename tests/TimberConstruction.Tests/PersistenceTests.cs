/*
 * Checks what a timber frame keeps across changes. A framed wall is framed again each time it is
 * modified, until a beam is deleted by hand. A saved document reopens with its timber settings,
 * opening distances, grid fields and beams. Settings saved as defaults reach properties created
 * afterwards. Each test opens a document through TestHost and frames it with
 * AssistantTests.RunAssistant before changing anything.
 */
using System.IO;
using System.Linq;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.TimberConstruction.Elements;
using Xunit;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class PersistenceTests
    {
        /// <summary>
        /// A wall 6 m long along x and 2.6 m high; its four layers add up to the 0.3 thickness
        /// (0.015 + 0.16 + 0.1 + 0.025).
        /// </summary>
        private const string Wall = "wall 0 0 6 0 2.6 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025\n";

        /// <summary>
        /// The top plate's BeamProps.Height is its length along the wall, 8 once the centre line is
        /// stretched to 8; Single throws if the wall has no top plate or more than one.
        /// </summary>
        private static double TopPlateLength(BaseWall wall) => wall.Children.OfType<TimberTopBeam>().Single().BeamProps.Height;

        /// <summary>Inserts a horizontal additional beam into the wall's timber layer the way ToolAdditionalWood.Insert does.</summary>
        private static TimberAdditionalBeam InsertAdditionalBeam(Document document, BaseWall wall, double x1, double x2, double z)
        {
            // The beam lies at the timber layer's centre line offset y and is 0.06 high in z: for
            // z = 1.2 the rectangle spans 1.17 to 1.23, and x1 = 0.7, x2 = 1.25 give the length
            // 0.55 stored as Height.
            double y = TestHost.Timber(wall).CenterLineOffset, h = 0.06;
            var contour = new Poly3 { Closed = true };
            contour.Points.AddRange(new[] { new Vector3(x1, y, z - h / 2), new Vector3(x2, y, z - h / 2), new Vector3(x2, y, z + h / 2), new Vector3(x1, y, z + h / 2) });
            var transform = new Transform3D();
            // The transformation comes from the matrix of the plane the contour lies in, so the
            // beam's placement agrees with its contour.
            transform.Transform(contour.GetPolygonPlane().CreateInverseMatrix().Inverse());
            var beam = new TimberAdditionalBeam(document, new AddtionalWoodenBeamProperties(true) { Height = x2 - x1 }, transform, wall, contour, new Line3(new Vector3(x1, y, z), new Vector3(x2, y, z)));
            document.Insert(beam, wall.Foil, "");
            // BlockChanges is set before the beam becomes a child, as deleting a beam sets it in
            // the first test, so a later change of the wall keeps this beam rather than framing
            // the wall anew.
            TestHost.Timber(wall).BlockChanges = true;
            wall.AddChildElement(beam, false);
            return beam;
        }

        [Fact]
        public void ChangedWallIsFramedAgainUntilABeamIsDeleted()
        {
            using (var window = TestHost.Open(Wall, out Document document))
            {
                AssistantTests.RunAssistant(window);
                var wall = TestHost.Walls(document)[0];
                int studs = wall.Children.OfType<TimberStudBeam>().Count();
                // Beams made by the assistant carry Exclude; deleting one by hand later clears it.
                Assert.All(wall.Children.OfType<BaseWoodenBeam>(), b => Assert.True(b.Exclude));

                // Stretching the wall to 8 m and calling Modify frames it again: the top plate
                // follows the new length and more studs fit. Adding an opening below reframes once
                // more and yields its two replacement beams.
                wall.CenterLine = new Line3(new Vector3(0, 0, 0), new Vector3(8, 0, 0));
                document.Modify(wall);
                Assert.Equal(8, TopPlateLength(wall), 6);
                Assert.True(wall.Children.OfType<TimberStudBeam>().Count() > studs);

                var opening = new BaseOpening(2, 1.2, 0.9, 1.2, false);
                wall.AddChildElement(opening, false);
                document.Insert(opening, wall.Foil, "");
                document.Modify(wall);
                Assert.Equal(2, wall.Children.OfType<TimberReplacementBeam>().Count());

                // After one stud is deleted by hand, BlockChanges is set and Exclude is cleared on
                // the remaining beams. Shortening the wall back to 6 m then leaves the same beams
                // and an 8 m top plate.
                document.Remove(wall.Children.OfType<TimberStudBeam>().First());
                Assert.True(TestHost.Timber(wall).BlockChanges);
                Assert.All(wall.Children.OfType<BaseWoodenBeam>(), b => Assert.False(b.Exclude));
                var beams = wall.Children.OfType<BaseWoodenBeam>().ToList();
                wall.CenterLine = new Line3(new Vector3(0, 0, 0), new Vector3(6, 0, 0));
                document.Modify(wall);
                Assert.Equal(beams, wall.Children.OfType<BaseWoodenBeam>().ToList());
                Assert.Equal(8, TopPlateLength(wall), 6);
            }
        }

        [Fact]
        public void SavedDocumentOpensWithItsTimberSettingsAndBeams()
        {
            using (var window = TestHost.Open(Wall + "window 1 2 1.2 0.9 1.2\n", out Document document))
            {
                AssistantTests.RunAssistant(window);
                var wall = TestHost.Walls(document)[0];
                var added = InsertAdditionalBeam(document, wall, 0.7, 1.25, 1.2);
                // A lateral distance other than the default, so the reopened value can only match
                // if it was written and read.
                TestHost.Timber(wall).OpeningList[0].OpeningDistances.LateralDistance = 0.05;
                string path = Path.GetTempFileName();
                try
                {
                    document.Save(path);
                    var opened = TestHost.Walls(Document.Open(path))[0];
                    TimberConstructionProperties before = TestHost.Timber(wall), after = TestHost.Timber(opened);
                    // The opened wall must be timber construction and blocked, the block coming
                    // from InsertAdditionalBeam, with the same spacing, stud width and layer
                    // index.
                    Assert.Equal(new object[] { true, true, before.Spacing, before.StudDimensions.x, before.LayerIndex },
                        new object[] { after.IsTimberConstruction, after.BlockChanges, after.Spacing, after.StudDimensions.x, after.LayerIndex });
                    Assert.Equal(0.05, after.OpeningList.Single().OpeningDistances.LateralDistance);
                    Assert.Equal(before.TimberFieldGrid.Rows[0].GridFields.Count, after.TimberFieldGrid.Rows[0].GridFields.Count);
                    // The first row's grid fields record the added beam's guid, tying the beam to
                    // its field after reopening.
                    Assert.Contains(added.ObjectGuid, after.TimberFieldGrid.Rows[0].GridFields.Cast<Grid.TimberGridField>().SelectMany(f => f.AdditionalBeams));
                    // Children are compared by type name plus guid in order, so the reopened wall
                    // holds the same elements in the same sequence.
                    Assert.Equal(wall.Children.Select(c => c.GetType().Name + c.ObjectGuid), opened.Children.Select(c => c.GetType().Name + c.ObjectGuid));
                    var beam = opened.Children.OfType<TimberAdditionalBeam>().Single();
                    Assert.Same(opened, beam.Parent);
                    Assert.Equal(added.Contour.Points.Select(p => p.x + p.y + p.z), beam.Contour.Points.Select(p => p.x + p.y + p.z));
                    Assert.Equal(0.55, beam.BeamProps.Height, 6);
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void SettingsSavedAsDefaultAreReadIntoNewProperties()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // The finally block passes each registered timber properties object through
                // ReadDefaults and WriteDefaults, even when an assertion fails.
                try
                {
                    AssistantTests.RunAssistant(window, type => type.Contains("Exterior"));
                    var walls = TestHost.Walls(document);
                    // The dialog saves a spacing of 0.5 as default and is then cancelled, so wall
                    // 1 keeps the 0.625 it was framed with.
                    TestHost.WithDialog(dialog =>
                    {
                        var container = (CyDialogPageContainer)dialog;
                        var page = container.Pages.OfType<TimberConstructionPropertiesPage>().Single();
                        ((NumericEditor)page.Controls.Find("numSpacing", true).Single()).Value = 0.5;
                        container.SaveAsDefaults();
                        container.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }, () => PropertiesDialog.Show(walls[0]));
                    Assert.Equal(0.625, TestHost.Timber(walls[0]).Spacing);

                    // Framing the interior wall afterwards creates its properties, which take the
                    // saved default of 0.5.
                    AssistantTests.RunAssistant(window, type => type.Contains("Interior"));
                    Assert.Equal(0.5, TestHost.Timber(walls[4]).Spacing);
                    // The interior wall runs along y, so its studs are sorted by their y origin
                    // and the gap between the second and third is checked.
                    var y = walls[4].Children.OfType<TimberStudBeam>().Select(s => s.Transformation.Matrix.Origin.y).OrderBy(v => v).ToList();
                    Assert.Equal(0.5, y[2] - y[1], 6);
                }
                finally
                {
                    foreach (var registered in Application.BaseProps.OfType<TimberConstructionProperties>())
                    {
                        registered.ReadDefaults(new CyDialogDefaultsEventArgs(registered, true));
                        registered.WriteDefaults(new CyDialogDefaultsEventArgs(registered, false));
                    }
                }
            }
        }
    }
}
