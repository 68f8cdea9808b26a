using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Cad.CyMath;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyPlugIn;
using Cad.PlugIns.TimberConstruction;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cad.PlugIns.TimberConstruction.Tests
{
    /// <summary>
    /// The host's part for the tests: the plug-in loaded once, as the example host loads it, and documents opened in a main window.
    /// </summary>
    internal static class TestHost
    {
        public static readonly TimberConstruction PlugIn = new TimberConstruction();
        public static readonly CyPlugInHost Host = new CyPlugInHost();

        public const string House = @"
wall 0 0 10 0 2.6 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025
wall 10 0 10 8 2.6 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025
wall 10 8 0 8 2.6 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025
wall 0 8 0 0 2.6 0.3 Exterior Plaster:0.015,Timber:0.16,Insulation:0.1,Render:0.025
wall 5 0.15 5 7.85 2.6 0.125 Interior Board:0.0125,Timber:0.1,Board:0.0125
";

        static TestHost()
        {
            PlugIn.Initialize(Host);
        }

        /// <summary>Opens the document in a new main window; the caller disposes the window.</summary>
        public static MainWindow Open(string text, out Document document)
        {
            document = Host_DocumentFile(text);
            var window = new MainWindow(Host, document);
            window.CreateControl();
            return window;
        }

        private static Document Host_DocumentFile(string text) => global::Host.DocumentFile.Load(new StringReader(text));

        /// <summary>The category tool whose click runs the plug-in's handler of that name.</summary>
        public static ToolsData Tool(string handler) =>
            Host.Categories.SelectMany(c => c.CategoryTools).First(t => t.ToolClickHandler?.Method.Name == handler);

        /// <summary>Runs the command while <paramref name="onDialog"/> answers the dialog it shows, as a user would.</summary>
        public static void WithDialog(Action<CyDialog> onDialog, Action command)
        {
            EventHandler handler = (sender, e) => onDialog((CyDialog)sender);
            CyDialog.DialogShown += handler;
            try { command(); }
            finally { CyDialog.DialogShown -= handler; }
        }

        /// <summary>Draws the view, moves the mouse to the point, draws again and clicks there, as the view does for a user.</summary>
        public static void Click(ViewForm view, Vector3 point)
        {
            Point at = view.ViewMap.WCtoDC(point);
            Paint(view);
            view.ViewMap.OnMouseMove(view, new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
            Paint(view);
            view.ViewMap.OnMouseDown(view, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
        }

        private static void Paint(ViewForm view)
        {
            using (var bitmap = new Bitmap(Math.Max(view.Width, 1), Math.Max(view.Height, 1)))
            using (var graphics = Graphics.FromImage(bitmap))
                view.ViewMap.Paint(graphics);
        }

        /// <summary>Raises a control's event through its protected On... method, as the control does for user input.</summary>
        public static void Raise<T>(T control, string method, EventArgs e) where T : Control =>
            typeof(T).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { e });

        public static BaseWall[] Walls(Document document) => document.FindBaseObjectsByType<BaseWall>(false, null).ToArray();

        public static TimberConstructionProperties Timber(BaseWall wall) => wall.Properties.OfType<TimberConstructionProperties>().Single();
    }
}
