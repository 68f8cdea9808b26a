/*
 * Drives the Remove construction tool and checks three things: it strips beams and the timber flag
 * from the ticked wall types, it keeps the frames of the others, and it lists only types still
 * framed. Unlike AssistantTests.RunAssistant, RunRemoval reads the listed types and ticks the rows
 * before onTypes runs, so a grid change made there acts on rows that are already ticked.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Xunit;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class RemovalTests
    {
        /// <summary>Runs "Remove construction", ticking only the listed wall types <paramref name="chosen"/> accepts; returns the listed types.</summary>
        private static string[] RunRemoval(Cad.CyPlugIn.MainWindow window, Func<string, bool> chosen, Action<DataGridView> onTypes = null)
        {
            // Filled inside the dialog handler and returned once the tool has finished.
            string[] listed = null;
            TestHost.WithDialog(dialog =>
            {
                var grid = dialog.Controls.Find("dgvWallTypes", true).OfType<System.Windows.Forms.DataGridView>().Single();
                // Column 1 holds the wall type name.
                listed = grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToArray();
                foreach (System.Windows.Forms.DataGridViewRow row in grid.Rows)
                    row.Cells[0].Value = chosen(row.Cells[1].Value.ToString());
                onTypes?.Invoke(grid);
                dialog.FinishDialog();
            }, () => window.RunTool(TestHost.Tool("CmdAssistantRemove")));
            return listed;
        }

        [Fact]
        public void RemovalTakesTheFrameOffTheTickedWallTypes()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                AssistantTests.RunAssistant(window);
                var listed = RunRemoval(window, type => true);
                // The house framed with both types has two types to list.
                Assert.Equal(2, listed.Length);
                var walls = TestHost.Walls(document);
                Assert.All(walls, w => Assert.Empty(w.Children.OfType<BaseWoodenBeam>()));
                Assert.All(walls, w => Assert.False(TestHost.Timber(w).IsTimberConstruction));
                // No wooden beam is left anywhere in the document, not only among the walls'
                // children.
                Assert.Empty(document.FindBaseObjectsByType<BaseWoodenBeam>());
            }
        }

        [Fact]
        public void RemovalKeepsTheFrameOfTypesNotTicked()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                AssistantTests.RunAssistant(window);
                var walls = TestHost.Walls(document);
                var interiorBeams = walls[4].Children.OfType<BaseWoodenBeam>().ToList();
                RunRemoval(window, type => type.Contains("Exterior"));
                Assert.All(walls.Take(4), w => Assert.Empty(w.Children.OfType<BaseWoodenBeam>()));
                Assert.NotEmpty(interiorBeams);
                Assert.Equal(interiorBeams, walls[4].Children.OfType<BaseWoodenBeam>());
                Assert.True(TestHost.Timber(walls[4]).IsTimberConstruction);
                // A second run lists only the type still framed.
                var listed = RunRemoval(window, type => false);
                Assert.Single(listed);
                Assert.Contains("Interior", listed[0]);
            }
        }

        [Fact]
        public void ALayerPickedInOneRowLeavesTheOtherRowsLayerAndATypeMatchingNoWallLeavesTheOthersRemoved()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                AssistantTests.RunAssistant(window);
                // Picking a layer in the first row and leaving the second row's layer cell keeps
                // both rows matching their walls, so every beam is removed.
                RunRemoval(window, type => true, AssistantTests.PickLayerThenLeaveTheNextRow);
                Assert.Empty(document.FindBaseObjectsByType<BaseWoodenBeam>());
            }
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                AssistantTests.RunAssistant(window);
                // A layer thickness typed in that no layer has: the exterior type matches no wall.
                RunRemoval(window, type => true, grid => grid[4, 0].Value = "0.5");
                var walls = TestHost.Walls(document);
                Assert.All(walls.Take(4), w => Assert.NotEmpty(w.Children.OfType<BaseWoodenBeam>()));
                Assert.Empty(walls[4].Children.OfType<BaseWoodenBeam>());
            }
        }
    }
}
