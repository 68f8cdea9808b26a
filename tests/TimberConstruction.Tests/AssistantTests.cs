using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.PlugIns.TimberConstruction.Elements;
using Xunit;
using Xunit.Abstractions;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class AssistantTests
    {
        private readonly ITestOutputHelper output;

        public AssistantTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>
        /// Runs the assistant with its pages as they open, ticking only the wall types <paramref name="chosen"/> accepts;
        /// <paramref name="onTypes"/> works the wall type grid first.
        /// </summary>
        internal static void RunAssistant(Cad.CyPlugIn.MainWindow window, Func<string, bool> chosen = null, Action<CyWizardPage> onWoodPage = null, Action<DataGridView> onTypes = null)
        {
            TestHost.WithDialog(dialog =>
            {
                var wizard = (CyWizard)dialog;
                var grid = wizard.CurrentPage.Controls.Find("dgvWallTypes", true).OfType<System.Windows.Forms.DataGridView>().Single();
                onTypes?.Invoke(grid);
                foreach (System.Windows.Forms.DataGridViewRow row in grid.Rows)
                    row.Cells[0].Value = chosen == null || chosen(row.Cells[1].Value.ToString());
                wizard.Next();
                onWoodPage?.Invoke(wizard.CurrentPage);
                wizard.FinishDialog();
            }, () => window.RunTool(TestHost.Tool("CmdAssistant")));
        }

        /// <summary>Picks the second layer in the first row's layer combo, then moves the mouse out of the second row's layer cell.</summary>
        internal static void PickLayerThenLeaveTheNextRow(DataGridView grid)
        {
            grid.CurrentCell = grid[3, 0];
            grid.BeginEdit(true);
            ((ComboBox)grid.EditingControl).SelectedIndex = 1;
            grid.EndEdit();
            TestHost.Raise(grid, "OnCellMouseLeave", new DataGridViewCellEventArgs(3, 1));
        }

        /// <summary>Sets a control of the wood page as a user does.</summary>
        internal static void Set(CyWizardPage woodPage, string control, object value)
        {
            Control found = woodPage.Controls.Find(control, true).Single();
            if (found is NumericEditor editor)
                editor.Value = (double)value;
            else
                ((CheckBox)found).Checked = (bool)value;
        }

        /// <summary>"Kind x z length" of each beam, e.g. "Stud 0.955 0.06 2.38" (x and z of its origin, in m).</summary>
        private static string[] Describe(BaseWall wall) =>
            wall.Children.OfType<BaseWoodenBeam>().Select(b => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.####} {2:0.####} {3:0.####}",
                b.GetType().Name.Replace("Timber", "").Replace("Beam", ""), b.Transformation.Matrix.Origin.x, b.Transformation.Matrix.Origin.z, b.BeamProps.Height)).ToArray();

        /// <summary>Frames every wall of the document with the wood page set by <paramref name="onWoodPage"/>; the first wall's beams.</summary>
        private static string[] FrameFirstWall(string text, Action<CyWizardPage> onWoodPage = null)
        {
            using (var window = TestHost.Open(text, out Document document))
            {
                RunAssistant(window, null, onWoodPage);
                return Describe(TestHost.Walls(document)[0]);
            }
        }

        // A lone wall 3 m long and 2.5 m high along x; its timber layer is the first one, as the wizard preselects.
        private const string Wall = "wall 0 0 3 0 2.5 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025\n";

        private static bool IsExterior(string type) => type.Contains("Exterior");

        [Fact]
        public void AssistantFramesOnlyTheChosenWallType()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                RunAssistant(window, IsExterior, page => Set(page, "numSpacing", 0.5));
                var sw = new StringWriter();
                global::Host.DocumentFile.Print(document, sw);
                output.WriteLine(sw.ToString());
                var walls = TestHost.Walls(document);
                Assert.All(walls.Take(4), w => Assert.NotEmpty(w.Children.OfType<BaseWoodenBeam>()));
                Assert.Empty(walls[4].Children.OfType<BaseWoodenBeam>());
                // Wall 1's frame runs from 0.1725 to 9.8875 (see the corner test): 18 fields of the 0.5 spacing, the 19th
                // narrowed to 0.435 so the last field keeps 0.28 for two studs and the depth of the superior end.
                var studs = walls[0].Children.OfType<TimberStudBeam>().ToList();
                var expected = Enumerable.Range(0, 19).Select(i => 0.2025 + 0.5 * i).Concat(new[] { 9.6375, 9.8575 });
                Assert.Equal(expected.Select(x => Math.Round(x, 4)), studs.Where(s => Math.Abs(s.Transformation.Matrix.Origin.y - 0.1425) < 1e-6)
                    .Select(s => Math.Round(s.Transformation.Matrix.Origin.x, 4)));
                Assert.Equal(22, studs.Count);
            }
        }

        [Fact]
        public void CornerWallsMeetOneSuperiorTheOtherInferior()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                RunAssistant(window, IsExterior);
                var walls = TestHost.Walls(document);
                var props = walls.Take(4).Select(w => w.Properties.OfType<TimberConstructionProperties>().Single()).ToList();
                // Each wall takes over the corner at its end and gives way at its start, so every corner has one of each.
                Assert.All(props, p => Assert.Equal(IntersectionType.Inferior, p.LeftIntersection));
                Assert.All(props, p => Assert.Equal(IntersectionType.Superior, p.RightIntersection));
                // Wall 1 (0,0 -> 10,0): the inferior start stops half a stud and the layer offset (0.1425) short of wall 4's
                // centre line, the superior end reaches past wall 2's by half a stud less that offset.
                Assert.Contains("Bottom 5.03 0 9.715", Describe(walls[0]));
                // Only the superior end gets a jack stud, turned across the wall beside the end stud.
                var jack = walls[0].Children.OfType<TimberStudBeam>().Single(s => Math.Abs(s.Transformation.Matrix.Origin.y - 0.1425) > 1e-6);
                Assert.Equal(9.7475, jack.Transformation.Matrix.Origin.x, 4);
                Assert.Equal(0.0925, jack.Transformation.Matrix.Origin.y, 4);
            }
        }

        [Fact]
        public void RunningAgainReplacesTheBeams()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                RunAssistant(window, IsExterior);
                var before = TestHost.Walls(document).Select(Describe).ToList();
                var oldBeams = document.FindBaseObjectsByType<BaseWoodenBeam>(false, null).ToList();
                RunAssistant(window, IsExterior);
                Assert.Equal(before, TestHost.Walls(document).Select(Describe).ToList());
                var beams = document.FindBaseObjectsByType<BaseWoodenBeam>(false, null).ToList();
                Assert.Equal(oldBeams.Count, beams.Count);
                Assert.Empty(beams.Intersect(oldBeams));
            }
        }

        [Fact]
        public void AWallMeetingInTheMiddleGetsAStudThereAndUnchosenWallsKeepTheirBeams()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                var walls = TestHost.Walls(document);
                RunAssistant(window, type => type.Contains("Interior"));
                var interiorBeams = walls[4].Children.OfType<BaseWoodenBeam>().ToList();
                Assert.NotEmpty(interiorBeams);
                RunAssistant(window, IsExterior);
                Assert.Equal(interiorBeams, walls[4].Children.OfType<BaseWoodenBeam>());
                // The framed interior wall meets walls 1 and 3 with its ends at x = 5: a full stud stands on their centre line.
                Assert.Contains("Stud 5 0.06 2.48", Describe(walls[0]));
                Assert.Contains("Stud 5 0.06 2.48", Describe(walls[2]));
                Assert.DoesNotContain("Stud 5 0.06 2.48", Describe(walls[1]));
            }
        }

        [Theory]
        [InlineData("window 1 1.0 1.0 0.9 1.2", new[] { "Bottom 1.5 0 3" }, new[] { "Replacement 1.5 0.825 1.03", "Stud 1.28 0.06 0.765", "Stud 1.905 0.06 0.765" })]
        [InlineData("door 1 1.0 1.0 0 2.1", new[] { "Bottom 0.4925 0 0.985", "Bottom 2.5075 0 0.985" }, new string[0])]
        public void AnOpeningHasStudsBesideItALintelAboveAndASillPieceUnlessItIsADoor(string opening, string[] bottomPlates, string[] below)
        {
            var beams = FrameFirstWall(Wall + opening);
            // The opening (1.0 .. 2.0, 0.015 clear on each side) lies between two full studs.
            Assert.Contains("Stud 0.955 0.06 2.38", beams);
            Assert.Contains("Stud 2.045 0.06 2.38", beams);
            Assert.Equal(bottomPlates, beams.Where(b => b.StartsWith("Bottom")));
            // Above: the lintel 0.015 over the opening top (2.1), cripples up to the top plate where the spacing falls.
            var above = new[] { "Replacement 1.5 2.115 1.03", "Stud 1.28 2.175 0.265", "Stud 1.905 2.175 0.265" };
            Assert.Equal(above.Concat(below).OrderBy(b => b), beams.Where(b => b.StartsWith("Replacement") || b.StartsWith("Stud") && !b.EndsWith(" 2.38")).OrderBy(b => b));
        }

        [Fact]
        public void StudsAboveAnOpeningAtTheWallStartStopUnderTheTopPlate()
        {
            var beams = FrameFirstWall(Wall + "window 1 0.0 0.6 0.9 1.2", page => Set(page, "numTopPlateWidth", 0.1));
            Assert.Contains("Stud 0.03 2.175 0.225", beams);
            Assert.All(beams.Where(b => b.StartsWith("Stud")), b => Assert.True(double.Parse(b.Split(' ')[2], CultureInfo.InvariantCulture) + double.Parse(b.Split(' ')[3], CultureInfo.InvariantCulture) <= 2.4 + 1e-9, b));
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void SillPlateAndNoggingFollowTheWoodPage(bool sillPlate, bool nogging)
        {
            var beams = FrameFirstWall(Wall, page =>
            {
                Set(page, "cboSillPlate", sillPlate);
                Set(page, "chkUseNogging", nogging);
            });
            double bottom = sillPlate ? 0.06 : 0;
            Assert.Equal(sillPlate ? new[] { "Sill 1.5 0 3" } : new string[0], beams.Where(b => b.StartsWith("Sill")));
            Assert.Contains(FormattableString.Invariant($"Bottom 1.5 {bottom} 3"), beams);
            // Studs at the spacing (0.625) and at the end stand on the bottom plate and reach the top plate (2.44).
            Assert.Equal(new[] { 0.03, 0.655, 1.28, 1.905, 2.53, 2.97 }.Select(x => FormattableString.Invariant($"Stud {x} {bottom + 0.06} {2.38 - bottom}")),
                beams.Where(b => b.StartsWith("Stud")));
            // One nogging per field between its studs, alternately above and below the field's middle (1.28).
            var noggings = new[] { "Nogging 0.3425 1.31 0.565", "Nogging 0.9675 1.25 0.565", "Nogging 1.5925 1.31 0.565", "Nogging 2.2175 1.25 0.565", "Nogging 2.75 1.31 0.38" };
            Assert.Equal(nogging ? noggings : new string[0], beams.Where(b => b.StartsWith("Nogging")));
        }

        [Fact]
        public void AWallShorterThanOneSpacingGetsPlatesAndItsFirstStud()
        {
            // The wall is one field wider than it is long; the code places the first field's stud only.
            var beams = FrameFirstWall("wall 0 0 0.4 0 2.5 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025");
            Assert.Equal(new[] { "Bottom 0.2 0 0.4", "Top 0.2 2.44 0.4", "Stud 0.03 0.06 2.38" }, beams);
        }

        [Fact]
        public void AnOpeningInTheLastFieldGetsItsLintelsAndTheEndStud()
        {
            // The window (2.6 .. 2.8) lies inside the last field (2.5 .. 3.0).
            var beams = FrameFirstWall(Wall + "window 1 2.6 0.2 0.9 1.2");
            Assert.Contains("Replacement 2.73 2.115 0.23", beams);
            Assert.Contains("Replacement 2.73 0.825 0.23", beams);
            Assert.Contains("Stud 2.875 0.06 2.38", beams);
            Assert.Contains("Stud 2.97 0.06 2.38", beams);
        }

        [Fact]
        public void TheWallTypeGridCannotBeSortedAwayFromItsTypes()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // Two clicks on the wall type header would sort the rows Interior, Exterior.
                RunAssistant(window, IsExterior, onTypes: grid =>
                {
                    for (int click = 0; click < 2; click++)
                        TestHost.Raise(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(1, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                });
                var walls = TestHost.Walls(document);
                Assert.All(walls.Take(4), w => Assert.NotEmpty(w.Children.OfType<BaseWoodenBeam>()));
                Assert.Empty(walls[4].Children.OfType<BaseWoodenBeam>());
            }
        }

        [Fact]
        public void ALayerPickedInOneRowLeavesTheOtherRowsLayerAndATypeMatchingNoWallLeavesTheOthersFramed()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                RunAssistant(window, onTypes: PickLayerThenLeaveTheNextRow);
                Assert.All(TestHost.Walls(document), w => Assert.NotEmpty(w.Children.OfType<BaseWoodenBeam>()));
            }
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // A layer thickness typed in that no layer has: the exterior type matches no wall.
                RunAssistant(window, onTypes: grid => grid[4, 0].Value = "0.5");
                var walls = TestHost.Walls(document);
                Assert.All(walls.Take(4), w => Assert.Empty(w.Children.OfType<BaseWoodenBeam>()));
                Assert.NotEmpty(walls[4].Children.OfType<BaseWoodenBeam>());
            }
        }
    }
}
