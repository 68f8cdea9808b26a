/*
 * Drives the wall section tool through the top view. It frames only the exterior walls, starts the
 * tool, then feeds simulated clicks. A click on a framed wall must create one section along its
 * framing and make that section's view active, showing only timber objects and every beam of the
 * wall. A click on empty space or on an unframed wall must create nothing and leave the tool
 * waiting.
 */
using System.Linq;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyCore.Sections;
using Cad.CyMath;
using Application = Cad.CyCore.Application;
using Xunit;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class WallViewTests
    {
        /// <summary>Shows the whole top view, then clicks there as the view hands a click on.</summary>
        private static void Click(ViewForm view, Vector3 point)
        {
            // Without ShowAll the world point may fall outside the view, and the device point
            // computed from it would miss the wall.
            view.ViewMap.ShowAll();
            TestHost.Click(view, point);
        }

        [Fact]
        public void ClickOnFramedWallOpensSectionShowingOnlyItsFraming()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                // The filter frames only walls of exterior type, so the interior wall at x = 5
                // stays unframed for the second test.
                AssistantTests.RunAssistant(window, type => type.Contains("Exterior"));
                var wall = TestHost.Walls(document)[0];
                window.RunTool(TestHost.Tool("CmdCreateWallSectionView"));
                Assert.Equal("TimberConstructionTool", document.ToolStack.ActiveTool?.GetType().Name);

                // The point lies on the first wall, which runs from (0, 0) to (10, 0) and is 0.3
                // thick.
                Click(window.TopView, new Vector3(3, 0.05, 0));

                var section = document.FindBaseObjectsByType<BSection>().Single();
                // The cut runs along the wall's framing axis, lengthened by the wall thickness at both ends, and looks
                // away from the clicked side to 0.5 past the wall's centre line.
                var properties = (TimberConstructionProperties)wall.Properties.GetTypedObject(typeof(TimberConstructionProperties));
                // 10.6 is the wall length of 10 plus the 0.3 thickness added at each end.
                Assert.Equal(10.6, section.Line.Length, 6);
                Assert.Equal(properties.CenterLineOffset, section.Line.p1.y, 6);
                Assert.Equal(-1, section.Normal.y, 6);
                Assert.Equal(0.5 + properties.CenterLineOffset, section.Depth, 6);
                var viewMan = (ViewManSection)Application.ActiveViewMan;
                Assert.Same(section, viewMan.Section);
                Assert.Contains(typeof(BaseWall), viewMan.ViewVisibilities.ExcludedBaseObjectTypes);
                viewMan.Rebuild();
                var shown = viewMan.ObjectV2DDictionary.Keys.ToList();
                Assert.NotEmpty(shown);
                Assert.All(shown, o => Assert.Contains("Cad.PlugIns.TimberConstruction", o.GetType().Namespace));
                Assert.Empty(wall.Children.OfType<BaseWoodenBeam>().Except(shown));
                // After a successful section the tool leaves the stack.
                Assert.Null(document.ToolStack.ActiveTool);
            }
        }

        [Fact]
        public void ClickOnNothingOrUnframedWallMakesNoSection()
        {
            using (var window = TestHost.Open(TestHost.House, out Document document))
            {
                AssistantTests.RunAssistant(window, type => type.Contains("Exterior"));
                window.RunTool(TestHost.Tool("CmdCreateWallSectionView"));

                // (2, 4) lies inside the house on no wall, and (5, 4) lies on the unframed
                // interior wall.
                Click(window.TopView, new Vector3(2, 4, 0));
                Click(window.TopView, new Vector3(5, 4, 0));

                Assert.Empty(document.FindBaseObjectsByType<BSection>());
                // Clicks that make no section keep the tool active for another try.
                Assert.Equal("TimberConstructionTool", document.ToolStack.ActiveTool?.GetType().Name);
            }
        }
    }
}
