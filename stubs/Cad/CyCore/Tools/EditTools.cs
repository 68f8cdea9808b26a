// Stands in for the host's editing of walls and deleting of objects: the picked wall's length and openings as lines of text, applied as the host applies an edit.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo3D;

namespace Cad.CyCore.Tools
{
    // Picks an object and removes it from the document.
    public class DeleteTool : ToolChooseObject
    {
        public DeleteTool(Document doc, BFoil foil, string undoText) : base(doc, foil, undoText) { }

        protected override Result TransferPoint(Vector3 point)
        {
            Result result = base.TransferPoint(point);
            if (result == Result.SUCCESS)
                document.Remove(resultingObject);
            return result;
        }
    }

    // Picks a wall (or an opening or beam in it) and edits it in the wall dialog.
    public class ChangeWallTool : ToolChooseObject
    {
        public ChangeWallTool(Document doc, BFoil foil, string undoText) : base(doc, foil, undoText) { }

        protected override Result TransferPoint(Vector3 point)
        {
            Result result = base.TransferPoint(point);
            BaseWall wall = resultingObject as BaseWall ?? resultingObject?.Parent as BaseWall;
            if (result == Result.SUCCESS && wall != null)
                using (var dialog = new WallDialog(wall))
                    dialog.ShowDialog(Application.MDIWindow);
            return result;
        }
    }

    // One line "length L", then one line per opening "window|door offset width sill height"; on OK the wall keeps its start
    // and direction, openings are changed, added or removed to match the lines, and the document is told the wall changed.
    public class WallDialog : CyDialog
    {
        private readonly BaseWall wall;

        public WallDialog(BaseWall wall)
        {
            this.wall = wall;
            Text = "Wall";
            ClientSize = new Size(360, 220);
            var lines = new List<string> { "length " + N(wall.CenterLine.Length) };
            foreach (BaseOpening o in wall.Children.OfType<BaseOpening>())
                lines.Add(string.Join(" ", o.IsDoor ? "door" : "window", N(o.Offset), N(o.Width), N(o.SillHeight), N(o.Height)));
            TextBox = new TextBox { Name = "wallText", Multiline = true, AcceptsReturn = true, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10), Text = string.Join(Environment.NewLine, lines) };
            Controls.Add(TextBox);
            TextBox.BringToFront();
        }

        public TextBox TextBox { get; }

        protected override void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
        {
            try
            {
                Apply();
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException)
            {
                MessageBox.Show(this, "Lines: length L / window|door offset width sill height", Text);
                e.Cancel = true;
            }
        }

        private void Apply()
        {
            double length = wall.CenterLine.Length;
            var openings = new List<double[]>();
            foreach (string line in TextBox.Lines)
            {
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0)
                    continue;
                if (f[0] == "length")
                    length = D(f[1]);
                else if (f[0] == "window" || f[0] == "door")
                    openings.Add(new[] { f[0] == "door" ? 1 : 0, D(f[1]), D(f[2]), D(f[3]), D(f[4]) });
                else
                    throw new FormatException(line);
            }
            Document document = wall.Document;
            Line3 c = wall.CenterLine;
            wall.CenterLine = new Line3(c.p1, c.GetDirection(true), length);
            List<BaseOpening> existing = wall.Children.OfType<BaseOpening>().ToList();
            for (int i = 0; i < openings.Count; i++)
            {
                BaseOpening opening = i < existing.Count ? existing[i] : new BaseOpening(0, 0, 0, 0, false);
                opening.IsDoor = openings[i][0] == 1;
                opening.Offset = openings[i][1];
                opening.Width = openings[i][2];
                opening.SillHeight = openings[i][3];
                opening.Height = openings[i][4];
                if (i >= existing.Count)
                {
                    wall.AddChildElement(opening, false);
                    document.Insert(opening, wall.Foil, "");
                }
            }
            foreach (BaseOpening removed in existing.Skip(openings.Count))
                document.Remove(removed);
            document.Modify(wall);
        }

        private static double D(string s) => double.Parse(s, CultureInfo.InvariantCulture);

        private static string N(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
