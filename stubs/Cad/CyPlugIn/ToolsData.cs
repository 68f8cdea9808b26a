// Stands in for the host's descriptions of what a plug-in registers: tools, tool categories, menu entries, ribbon groups.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.PlugIn;

namespace Cad.CyPlugIn
{
    public delegate void ToolClickEventHandler(IView view, Guid toolGuid);

    public delegate void MenuEntryEventHandler(IView view, string entryText);

    public enum ApplicationRibbonTabs { AEC }

    public enum MenuCategories { AEC }

    public enum SubMenuCategories { None }

    public class ToolsData
    {
        public enum TypeOfTool { Command, SelectionList }

        public enum ToolStyle { Image, Text, ImageAndText }

        public ToolsData(Guid toolGuid) { ToolGuid = toolGuid; }

        public Guid ToolGuid { get; }
        public string ToolName { get; set; }
        public string ToolTipText { get; set; }
        public TypeOfTool ToolType { get; set; }
        public TypeOfTool RibbonToolType { get; set; }
        public int ToolImageIndex { get; set; } = -1;
        public ToolStyle DisplayStyle { get; set; }
        public ToolClickEventHandler ToolClickHandler { get; set; }
        public ToolsDataList SubOrHowTools { get; set; }
        public bool IgnoreRibbonOnAddingTool { get; set; }
        public Type AttachedBaseObjectType { get; private set; }
        public int AttachedIndex { get; private set; }

        public void AttachToBaseObjectType(Type type, int index)
        {
            AttachedBaseObjectType = type;
            AttachedIndex = index;
        }
    }

    public class ToolsDataList : List<ToolsData>
    {
        public ToolsDataList() { }
        public ToolsDataList(int capacity) : base(capacity) { }
    }

    public class CategoryToolsData
    {
        public CategoryToolsData(Guid categoryGuid) { CategoryGuid = categoryGuid; }

        public Guid CategoryGuid { get; }
        public IPlugIn CategoryPlugIn { get; set; }
        public ImageList CategoryAndToolsImageList { get; set; }
        public int CategoryImageIndex { get; set; }
        public string CategoryName { get; set; }
        public string CategoryToolTipText { get; set; }
        public bool DocumentRelated { get; set; }
        public ToolsDataList CategoryTools { get; set; }
    }

    public class PlugInMenuEntry
    {
        public PlugInMenuEntry(IPlugIn plugIn, string text, MenuCategories category, SubMenuCategories subCategory,
            MenuEntryEventHandler handler, int imageIndex, Image image)
        {
            PlugIn = plugIn;
            Text = text;
            Category = category;
            SubCategory = subCategory;
            Handler = handler;
            ImageIndex = imageIndex;
            Image = image;
        }

        public IPlugIn PlugIn { get; }
        public string Text { get; }
        public MenuCategories Category { get; }
        public SubMenuCategories SubCategory { get; }
        public MenuEntryEventHandler Handler { get; }
        public int ImageIndex { get; }
        public Image Image { get; }
    }

    public class RibbonGroupData
    {
        public RibbonGroupData(string name) { Name = name; }

        public string Name { get; }
        public string GroupText { get; set; }
        public string GroupId { get; internal set; }
        public List<ToolsData> Tools { get; } = new List<ToolsData>();
    }
}
