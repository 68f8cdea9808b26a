/*
 * Runs the plug-in's timber report from its menu entry and reads the written text file back as a
 * tree of buildings, stories, walls and beam rows. RunReport swaps AECReportWriter.ShowFileDialog
 * for a stub that either picks a fresh temporary path or cancels, and restores the original in a
 * finally block. It then nests lines by their indentation into Row objects. The tests check beam
 * groups, wood volume and opening areas per wall, that cancelling either dialog writes no file,
 * and that the scope option narrows the listed buildings and stories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Model;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyGUI.Base;
using Cad.CyPlugIn;
using Infragistics.Win.UltraWinEditors;
using Xunit;
using Xunit.Abstractions;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class ReportTests
    {
        private readonly ITestOutputHelper output;

        public ReportTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>A line of the report file: its indentation level and its "Name: value" pairs.</summary>
        private class Row
        {
            /// <summary>
            /// Depth of the line, two leading spaces per level; the root uses -1.
            /// </summary>
            public int Level;
            /// <summary>
            /// Each tab-separated "Name: value" part of the line; a part without ": " maps to an
            /// empty string, and a repeated name makes ToDictionary throw.
            /// </summary>
            public Dictionary<string, string> Values;
            public List<Row> Rows = new List<Row>();
        }

        /// <summary>
        /// Runs the plug-in's report menu entry: <paramref name="onDialog"/> answers the report dialog, the file dialog is
        /// answered with a new file when <paramref name="chooseFile"/>, else cancelled. Returns the written file as a tree, or null if none was written.
        /// </summary>
        private List<Row> RunReport(MainWindow window, Action<CyDialogPageContainer> onDialog, bool chooseFile = true)
        {
            // A fresh path each run, so a file there afterwards can only come from this report.
            string path = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid() + ".txt");
            // The original hook, put back in the finally block even if the report throws.
            Func<SaveFileDialog, DialogResult> showFileDialog = AECReportWriter.ShowFileDialog;
            AECReportWriter.ShowFileDialog = dialog =>
            {
                // On cancel the stub clears the file name and returns Cancel.
                dialog.FileName = chooseFile ? path : "";
                return chooseFile ? DialogResult.OK : DialogResult.Cancel;
            };
            try
            {
                // The menu entry is found by its handler's method name.
                PlugInMenuEntry entry = TestHost.Host.MenuEntries.Single(m => m.Handler.Method.Name == "CmdTimberConstructionPreview");
                TestHost.WithDialog(dialog => onDialog((CyDialogPageContainer)dialog), () => window.RunMenuEntry(entry));
            }
            finally { AECReportWriter.ShowFileDialog = showFileDialog; }
            if (!File.Exists(path))
                return null;
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            output.WriteLine(string.Join(Environment.NewLine, lines));
            // The root at level -1 sits above every line, since line levels are 0 or more.
            var top = new Row { Level = -1 };
            var open = new Stack<Row>();
            open.Push(top);
            foreach (string line in lines)
            {
                var row = new Row
                {
                    Level = (line.Length - line.TrimStart(' ').Length) / 2,
                    Values = line.Trim().Split('\t').Select(v => v.Split(new[] { ": " }, 2, StringSplitOptions.None)).ToDictionary(v => v[0], v => v.Length > 1 ? v[1] : "")
                };
                // Rows at the new line's level or deeper are closed, leaving its parent on top:
                // for levels 0, 1, 2, 1 the fourth line pops the level 2 and level 1 rows and
                // joins the level 0 row.
                while (open.Peek().Level >= row.Level)
                    open.Pop();
                open.Peek().Rows.Add(row);
                open.Push(row);
            }
            return top.Rows;
        }

        [Fact]
        public void ReportListsEachFramedWallWithItsBeamGroups()
        {
            using (var window = TestHost.Open(TestHost.House + "window 1 1.5 1.2 0.9 1.2\n", out Document document))
            {
                AssistantTests.RunAssistant(window, type => type.Contains("Exterior"));
                List<Row> buildings = RunReport(window, dialog => dialog.FinishDialog());

                Row story = buildings.Single().Rows.Single();
                BaseWall[] walls = TestHost.Walls(document);
                Assert.Equal(walls.Take(4).Select(w => w.Props.ObjectName), story.Rows.Select(r => r.Values["Name"]));
                foreach (BaseWall wall in walls.Take(4))
                {
                    Row listed = story.Rows.Single(r => r.Values["Name"] == wall.Props.ObjectName);
                    // Beams of one size make one group (or one per type); the amounts of a size add up to its beams.
                    var expected = wall.Children.OfType<BaseWoodenBeam>()
                        .GroupBy(b => Tuple.Create(Math.Round(b.BeamProps.Height, 4), Math.Round(b.BeamProps.Width, 4), Math.Round(b.BeamProps.Depth, 4)))
                        .ToDictionary(g => g.Key, g => g.Count());
                    // Amounts are summed per size, since the expected side counts beams of a size
                    // regardless of type.
                    var actual = listed.Rows
                        .GroupBy(r => Tuple.Create(double.Parse(r.Values["Length"]), double.Parse(r.Values["Width"]), double.Parse(r.Values["Depth"])))
                        .ToDictionary(g => g.Key, g => g.Sum(r => int.Parse(r.Values["Amount"])));
                    Assert.Equal(expected.OrderBy(e => e.Key), actual.OrderBy(a => a.Key));
                    // Wood volume is width times depth times length, summed over the wall's beams.
                    double volume = wall.Children.OfType<BaseWoodenBeam>().Sum(b => b.BeamProps.Width * b.BeamProps.Depth * b.BeamProps.Height);
                    Assert.Equal(volume, double.Parse(listed.Values["WoodVolume"]), 6);
                }
                // The window of wall 1 and its chemise: the opening with the default distances of 0.015 around it.
                Row wall1 = story.Rows[0];
                Assert.Equal(1.2 * 1.2, double.Parse(wall1.Values["WindowsArea"]), 6);
                // The chemise adds 0.015 on each side: 1.2 + 2 × 0.015 = 1.23, so 1.5129 against
                // the window's 1.44.
                Assert.Equal(1.23 * 1.23, double.Parse(wall1.Values["OpeningChemise"]), 6);
            }
        }

        [Fact]
        public void CancelWritesNothing()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                AssistantTests.RunAssistant(window);
                Assert.Null(RunReport(window, dialog => dialog.DialogResult = DialogResult.Cancel));
                // Here the report dialog is finished but the file dialog is cancelled.
                Assert.Null(RunReport(window, dialog => dialog.FinishDialog(), false));
            }
        }

        [Fact]
        public void ScopeChoosesBuildingsStoriesAndWalls()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // Wall 5 goes to a second story of the current building, wall 4 to a second building.
                BaseWall[] walls = TestHost.Walls(document);
                BEnvironment environment = document.Environment;
                // The new story lies at 2.6, the second building's story at 0.
                walls[4].Foil = environment.CurrentBuilding.AddStory("2", 2.6).Foil;
                walls[3].Foil = environment.AddBuilding("B").AddStory("B1", 0).Foil;
                AssistantTests.RunAssistant(window);

                string Scope(int option)
                {
                    List<Row> buildings = RunReport(window, dialog =>
                    {
                        // Option 0 lists every building, 1 the current building only, 2 the
                        // current story only, as the expected strings below show.
                        dialog.Pages.Single().Controls.Find("optSearchOptions", true).OfType<UltraOptionSet>().Single().CheckedIndex = option;
                        dialog.FinishDialog();
                    });
                    return string.Join("; ", buildings.Select(b => b.Values["Name"] + ": " + string.Join(", ",
                        b.Rows.Select(s => s.Values["Name"] + " (" + string.Join(" ", s.Rows.Select(w => w.Values["Name"])) + ")"))));
                }

                Assert.Equal("1: 1 (Wall 1 Wall 2 Wall 3), 2 (Wall 5); B: B1 (Wall 4)", Scope(0));
                Assert.Equal("1: 1 (Wall 1 Wall 2 Wall 3), 2 (Wall 5)", Scope(1));
                Assert.Equal("1: 1 (Wall 1 Wall 2 Wall 3)", Scope(2));
            }
        }
    }
}
