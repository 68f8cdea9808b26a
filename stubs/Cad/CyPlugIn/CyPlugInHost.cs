// Stands in for the host's plug-in host: it records the tools, menu entries, ribbon groups, object types and properties a plug-in registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.PlugIn;
using Application = Cad.CyCore.Application;

namespace Cad.CyPlugIn
{
    public class CyPlugInHost : IPlugInHost
    {
        public List<CategoryToolsData> Categories { get; } = new List<CategoryToolsData>();

        public List<PlugInMenuEntry> MenuEntries { get; } = new List<PlugInMenuEntry>();

        public List<RibbonGroupData> RibbonGroups { get; } = new List<RibbonGroupData>();

        public Dictionary<RibbonGroupData, ImageList> RibbonImageLists { get; } = new Dictionary<RibbonGroupData, ImageList>();

        public Dictionary<Type, string> BaseObjectTypes { get; } = new Dictionary<Type, string>();

        public List<BaseProperties> BaseProperties { get; } = new List<BaseProperties>();

        // The category's tools go into the ribbon group of that name too, unless they say otherwise.
        public void CategoryAddTools(CategoryToolsData category, ApplicationRibbonTabs tab, string groupName)
        {
            Categories.Add(category);
            RibbonGroupData group = RibbonGroups.FirstOrDefault(g => g.GroupId == GroupId(tab.ToString(), groupName));
            if (group == null)
                return;
            RibbonImageLists[group] = category.CategoryAndToolsImageList;
            foreach (ToolsData tool in category.CategoryTools.Where(t => !t.IgnoreRibbonOnAddingTool && !group.Tools.Contains(t)))
                group.Tools.Add(tool);
        }

        public void MenuAddEntry(PlugInMenuEntry entry) => MenuEntries.Add(entry);

        public void RibbonTabAddGroup(string tabName, RibbonGroupData group, ImageList imageList)
        {
            group.GroupId = GroupId(tabName, group.Name);
            RibbonGroups.Add(group);
            RibbonImageLists[group] = imageList;
        }

        public void RibbonTabAddTool(string text, int imageIndex, ImageList imageList, ToolsData tool, ApplicationRibbonTabs tab, string groupId, bool largeImage)
        {
            RibbonGroupData group = RibbonGroups.FirstOrDefault(g => g.GroupId == groupId);
            if (group == null)
                throw new ArgumentException("No ribbon group " + groupId + " was added.", nameof(groupId));
            if (!string.IsNullOrEmpty(text))
                tool.ToolName = text;
            if (imageIndex >= 0)
                tool.ToolImageIndex = imageIndex;
            group.Tools.Add(tool);
        }

        public void RegisterBaseObjectType(BaseObjectCategory category, Type type, string name, bool visible)
        {
            category.Types[type] = name;
            BaseObjectTypes[type] = name;
        }

        // Registered properties are the defaults the host and the plug-in look up in Application.BaseProps.
        public void RegisterBasePropertiesObject(BaseProperties properties)
        {
            BaseProperties.Add(properties);
            Application.BaseProps.Add(properties);
        }

        public static ToolsData SetBasicToolsData(Guid toolGuid, string name, int imageIndex, ToolsData.TypeOfTool toolType)
        {
            return new ToolsData(toolGuid)
            {
                ToolName = name,
                ToolTipText = name,
                ToolImageIndex = imageIndex,
                ToolType = toolType,
                RibbonToolType = toolType,
                DisplayStyle = ToolsData.ToolStyle.ImageAndText
            };
        }

        private static string GroupId(string tabName, string groupName) => tabName + "/" + groupName;
    }
}
