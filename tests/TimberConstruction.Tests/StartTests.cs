/*
 * Checks what the plug-in registers with the shared host, whose static constructor has already run
 * Initialize: tools in one category in a fixed order, one menu entry, seven base object types and
 * their property objects. It then opens the house and checks that a new top view hides seven
 * object types while a front view hides none.
 */
using System.Linq;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyPlugIn;
using Cad.PlugIns.TimberConstruction.Elements;
using Xunit;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class StartTests
    {
        [Fact]
        public void InitializeRegistersToolsMenuBeamTypesAndProperties()
        {
            // Tools are compared as an ordered array, so the order of registration matters.
            var tools = TestHost.Host.Categories.Single().CategoryTools.Select(t => t.ToolClickHandler.Method.Name).ToArray();
            Assert.Equal(new[] { "CmdAssistant", "CmdAssistantRemove", "CmdCreateWallSectionView", "CmdAdditionalBeamHorizontal",
                "CmdAdditionalBeamVertical", "CmdAdditionalBeamBracing" }, tools);
            Assert.Equal("CmdTimberConstructionPreview", TestHost.Host.MenuEntries.Single().Handler.Method.Name);
            Assert.Equal(7, TestHost.Host.BaseObjectTypes.Count);
            Assert.Contains(typeof(TimberAdditionalBeam), TestHost.Host.BaseObjectTypes.Keys);
            Assert.Equal(5, TestHost.Host.BaseProperties.OfType<TimberConstructionProperties>().Count());
            Assert.Single(TestHost.Host.BaseProperties.OfType<AddtionalWoodenBeamProperties>());

            using (TestHost.Open(TestHost.House, out Document document))
            {
                var top = new ViewManTopView(document);
                ViewForm.Create(document, null, top);
                // The top view excludes as many types as were registered, so the framing beams
                // stay hidden in plan.
                Assert.Equal(7, top.ViewVisibilities.ExcludedBaseObjectTypes.Count);
                var front = new ViewManFrontView(document, new Matrix4());
                ViewForm.Create(document, null, front);
                // The front view has no exclusions, so the framing shows in elevation.
                Assert.Empty(front.ViewVisibilities.ExcludedBaseObjectTypes);
            }
        }
    }
}
