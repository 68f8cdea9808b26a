// Stands in for the host's plug-in contract: the plug-in interface, the host interface it is given, and the wrong-host error.
using System;
using System.Windows.Forms;
using Cad.CyPlugIn;

namespace Cad.CyCore.PlugIn
{
    public interface IPlugIn : IDisposable
    {
        string Name { get; }
        string Description { get; }
        string Author { get; }
        string Version { get; }
        void Initialize(IPlugInHost plugInHost);
    }

    public interface IPlugInHost
    {
        void CategoryAddTools(CategoryToolsData category, ApplicationRibbonTabs tab, string groupName);
        void MenuAddEntry(PlugInMenuEntry entry);
        void RibbonTabAddGroup(string tabName, RibbonGroupData group, ImageList imageList);
        void RibbonTabAddTool(string text, int imageIndex, ImageList imageList, ToolsData tool, ApplicationRibbonTabs tab, string groupId, bool largeImage);
        void RegisterBaseObjectType(BaseObjectCategory category, Type type, string name, bool visible);
        void RegisterBasePropertiesObject(BaseProperties properties);
    }

    public class InvalidHostAppException : Exception
    {
        public InvalidHostAppException() : base("The plug-in cannot run in this host application.") { }
    }
}
