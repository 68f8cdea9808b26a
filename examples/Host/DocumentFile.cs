/*
 * Builds a Document from a line-based text description and writes a text report of its walls and
 * the beams under them. Load reads to the end of the reader, skips blank lines and lines starting
 * with '#', and acts on the first token of each line. Walls are inserted and also kept in read
 * order, so later window and door lines can name their host by a 1-based number. Print lists each
 * wall in the document with its BaseWoodenBeam children, so a wall without such children prints as
 * a single line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Layer;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyMath.Geo3D;

namespace Host
{
    /// <summary>
    /// Reads a document from the plain text format of the README and prints its walls and their beams.
    /// </summary>
    public static class DocumentFile
    {
        public static Document Load(TextReader reader)
        {
            var document = new Document();
            var walls = new List<BaseWall>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Splitting on spaces and tabs with RemoveEmptyEntries makes runs of whitespace
                // one separator, so fields are counted by position; a line with too few fields
                // throws IndexOutOfRangeException.
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0 || f[0].StartsWith("#"))
                    continue;
                switch (f[0])
                {
                    case "wall":
                        // Wall fields: f[1] to f[4] are the centre line's x1 y1 x2 y2 at z 0, then
                        // height, thickness, a WallType name and the layer list; the name is
                        // 1-based from the walls read so far, so the third wall line gives "Wall
                        // 3".
                        var props = new BaseWallProperties
                        {
                            Height = D(f[5]),
                            Thickness = D(f[6]),
                            WallType = (WallType)Enum.Parse(typeof(WallType), f[7]),
                            ObjectName = "Wall " + (walls.Count + 1)
                        };
                        var layout = new BaseLayoutProperties();
                        // Layers are comma-separated name:width pairs added in the listed order,
                        // none load-bearing; "stud:0.12,board:0.02" gives two layers, and a pair
                        // without a colon throws.
                        foreach (string layer in f[8].Split(','))
                        {
                            string[] nameWidth = layer.Split(':');
                            layout.Layers.Add(new BaseLayer(nameWidth[0], D(nameWidth[1]), false));
                        }
                        var wall = new BaseWall(new Line3(new Vector3(D(f[1]), D(f[2]), 0), new Vector3(D(f[3]), D(f[4]), 0)), props, layout);
                        document.Insert(wall, null, "");
                        walls.Add(wall);
                        break;
                    case "window":
                    case "door":
                        // The number is 1-based over the walls read so far, so an opening must
                        // come after its wall; 0 or a number past the last wall throws
                        // ArgumentOutOfRangeException.
                        BaseWall host = walls[int.Parse(f[1]) - 1];
                        // Fields after the wall number are offset, width, sill height and height;
                        // the keyword alone decides whether it is a door.
                        var opening = new BaseOpening(D(f[2]), D(f[3]), D(f[4]), D(f[5]), f[0] == "door");
                        host.AddChildElement(opening, false);
                        document.Insert(opening, host.Foil, "");
                        break;
                    case "roof":
                        // Roof fields are two opposite corners, the eave height and one pitch in
                        // degrees, turned into radians: 45 gives about 0.785.
                        double x1 = D(f[1]), y1 = D(f[2]), x2 = D(f[3]), y2 = D(f[4]), pitch = D(f[6]) * Math.PI / 180;
                        // Corners run (x1,y1), (x2,y1), (x2,y2), (x1,y2), which is
                        // counter-clockwise only when x1 < x2 and y1 < y2.
                        var corners = new[] { new Vector2(x1, y1), new Vector2(x2, y1), new Vector2(x2, y2), new Vector2(x1, y2) };
                        // The two edges along x take the pitch and the two along y get a right
                        // angle, so the gable ends lie at x1 and x2.
                        document.Insert(new BaseRoof(corners, D(f[5]), new[] { pitch, Math.PI / 2, pitch, Math.PI / 2 }), null, "");
                        break;
                    default:
                        // An unknown keyword stops the whole load; nothing read before it is
                        // returned.
                        throw new FormatException("Unknown line: " + line);
                }
            }
            return document;
        }

        public static void Print(Document document, TextWriter writer)
        {
            foreach (BaseWall wall in document.FindBaseObjectsByType<BaseWall>(false, null))
            {
                Line3 c = wall.CenterLine;
                writer.WriteLine("{0} {1} ({2}) -> ({3})", wall.Props.ObjectName, wall.Props.WallType, P(c.p1), P(c.p2));
                foreach (BaseWoodenBeam beam in wall.Children.OfType<BaseWoodenBeam>())
                {
                    var p = beam.BeamProps;
                    // The position is the origin of the beam's transformation, and the printed
                    // length is the beam's Height.
                    writer.WriteLine("  {0} at ({1}) length {2} width {3} depth {4}", beam.GetType().Name,
                        P(beam.Transformation.Matrix.Origin), N(p.Height), N(p.Width), N(p.Depth));
                }
            }
            writer.Flush();
        }

        /// <summary>
        /// The invariant culture makes "2.5" parse the same under any locale; text that is not a
        /// number throws FormatException.
        /// </summary>
        private static double D(string s) => double.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>
        /// At most three decimals with trailing zeros dropped: 2.5 gives "2.5", 1.23456 gives
        /// "1.235" and 3.0 gives "3".
        /// </summary>
        private static string N(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

        private static string P(Vector3 v) => N(v.x) + ", " + N(v.y) + ", " + N(v.z);
    }
}
