using System;
using System.IO;
using System.Linq;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.PlugIns.TimberConstruction.Elements;
using Xunit;
using Xunit.Abstractions;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class AssistantTests
    {
        private readonly ITestOutputHelper output;

        public AssistantTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>Runs the assistant with its pages as they open, ticking only the wall types <paramref name="chosen"/> accepts.</summary>
        internal static void RunAssistant(Cad.CyPlugIn.MainWindow window, Func<string, bool> chosen = null, Action<CyWizardPage> onWoodPage = null)
        {
            TestHost.WithDialog(dialog =>
            {
                var wizard = (CyWizard)dialog;
                var grid = wizard.CurrentPage.Controls.Find("dgvWallTypes", true).OfType<System.Windows.Forms.DataGridView>().Single();
                foreach (System.Windows.Forms.DataGridViewRow row in grid.Rows)
                    row.Cells[0].Value = chosen == null || chosen(row.Cells[1].Value.ToString());
                wizard.Next();
                onWoodPage?.Invoke(wizard.CurrentPage);
                wizard.FinishDialog();
            }, () => window.RunTool(TestHost.Tool("CmdAssistant")));
        }

        [Fact]
        public void AssistantFramesOnlyTheChosenWallType()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                RunAssistant(window, type => type.Contains("Exterior"));
                var sw = new StringWriter();
                global::Host.DocumentFile.Print(document, sw);
                output.WriteLine(sw.ToString());
                var walls = TestHost.Walls(document);
                Assert.All(walls.Take(4), w => Assert.NotEmpty(w.Children.OfType<BaseWoodenBeam>()));
                Assert.Empty(walls[4].Children.OfType<BaseWoodenBeam>());
            }
        }
    }
}
