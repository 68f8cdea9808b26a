using System;
using System.Linq;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CySolid;
using Cad.PlugIns.TimberConstruction.Elements;
using Xunit;

namespace Cad.PlugIns.TimberConstruction.Tests
{
    public class RoofTests
    {
        // A wall under the eaves, lower than the roof, and a gable wall that the roof cuts.
        private const string Walls = @"
wall 1 0 9 0 2.6 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025
wall 0 8 0 0 6 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025
";
        private const string Roof = "roof -0.5 -0.5 10.5 8.5 2.6 35";

        // Height of the roof surface above a point of the plan: the slopes rise from the eaves at y = -0.5 and y = 8.5 to the
        // ridge at y = 4.
        private static double RoofHeight(double y) => 2.6 + Math.Tan(35 * Math.PI / 180) * Math.Min(y + 0.5, 8.5 - y);

        private static double Top(BaseWoodenBeam stud) => stud.Transformation.Matrix.Origin.z + stud.BeamProps.Height;

        [Fact]
        public void StudsOfTheGableWallEndAtTheRoofAndThoseUnderTheEavesAtTheWallTop()
        {
            using (var window = TestHost.Open(Walls + Roof, out Document document))
            {
                AssistantTests.RunAssistant(window);
                var walls = TestHost.Walls(document);
                Assert.All(walls[0].Children.OfType<TimberStudBeam>(), s => Assert.Equal(2.54, Top(s), 3));
                var studs = walls[1].Children.OfType<TimberStudBeam>().ToList();
                // The last field's left stud is made at the frame's full height before the roof is looked for.
                Assert.Single(studs, s => Math.Abs(Top(s) - 6) < 1e-6);
                Assert.All(studs.Where(s => Math.Abs(Top(s) - 6) > 1e-6), s => Assert.Equal(RoofHeight(s.Transformation.Matrix.Origin.y), Top(s), 3));
                Assert.True(studs.Count > 10);
                // The top plates run up the slopes to the ridge.
                var plates = walls[1].Children.OfType<TimberTopBeam>().ToList();
                Assert.Equal(2, plates.Count);
                Assert.All(plates, p => Assert.Equal(RoofHeight(4), p.Solids.Cast<Solid>().Single().GetBounds().max.z, 3));
            }
        }

        [Fact]
        public void WhenARoofComesOverTheFrameItsBeamsAreCutUnderIt()
        {
            using (var window = TestHost.Open(Walls, out Document document))
            {
                AssistantTests.RunAssistant(window);
                var beams = TestHost.Walls(document)[1].Children.OfType<BaseWoodenBeam>().ToList();
                Assert.Contains(beams, b => b.Solids.Cast<Solid>().Any(s => s.GetBounds().max.z > 5.9));
                double pitch = 35 * Math.PI / 180;
                var roof = new BaseRoof(new[] { new Vector2(-0.5, -0.5), new Vector2(10.5, -0.5), new Vector2(10.5, 8.5), new Vector2(-0.5, 8.5) }, 2.6, new[] { pitch, Math.PI / 2, pitch, Math.PI / 2 });
                document.Insert(roof, null, "");
                foreach (Solid solid in beams.SelectMany(b => b.Solids.Cast<Solid>()).Where(s => !s.IsEmpty))
                {
                    var box = solid.GetBounds();
                    Assert.True(box.max.z <= RoofHeight(Math.Max(box.min.y, Math.Min(4, box.max.y))) + 1e-6);
                }
            }
        }
    }
}
