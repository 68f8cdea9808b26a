// Stands in for the host application's global state: its GUID, documents, active view, main window, object categories, registered properties and settings.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyAEC.Elements;

namespace Cad.CyCore
{
    public static class Application
    {
        public static readonly Guid AppGuid = new Guid("{EC2BB212-3ECB-4AF3-97C3-BF1F0AFD3DC3}");

        public static DocManager DocManager { get; } = new DocManager();

        public static Document ActiveDocument => DocManager.ActiveDocument;

        public static ViewMan ActiveViewMan => DocManager.ActiveView?.ViewMap?.ViewMan;

        public static Form MDIWindow { get; set; }

        // Starts with the host's own object types; plug-ins add theirs.
        public static BaseObjectCategoryList Categories { get; } = CreateHostCategories();

        public static BasePropertiesCollList BaseProps { get; } = new BasePropertiesCollList();

        public static Settings Settings { get; } = new Settings();

        private static BaseObjectCategoryList CreateHostCategories()
        {
            BaseObjectCategory building = new BaseObjectCategory(null, "Building", true, true, true);
            building.Types[typeof(BaseWall)] = "Wall";
            building.Types[typeof(BaseOpening)] = "Opening";
            building.Types[typeof(BaseRoof)] = "Roof";
            return new BaseObjectCategoryList { building };
        }
    }

    public delegate void ViewEventHandler(ViewEventArgs e);

    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(IView view) { View = view; }

        public IView View { get; }
    }

    public class DocManager
    {
        public List<Document> Documents { get; } = new List<Document>();

        public Document ActiveDocument { get; set; }

        public IView ActiveView { get; set; }

        public event ViewEventHandler ViewCreated;

        public void AddDocument(Document document)
        {
            Documents.Add(document);
            ActiveDocument = document;
        }

        public void OnViewCreated(IView view)
        {
            ActiveView = view;
            ViewCreated?.Invoke(new ViewEventArgs(view));
        }
    }

    public class Settings
    {
        public UnitSettings Unit { get; } = new UnitSettings();
    }

    // One unit per Export.UnitType (length, area, volume); reports keep the model's metres.
    public class UnitSettings
    {
        public List<Unit> Units { get; } = new List<Unit> { new Unit("m", 1), new Unit("m²", 1), new Unit("m³", 1) };
    }
}
