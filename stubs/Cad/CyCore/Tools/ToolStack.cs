// Stands in for the host's stack of the active tools of a document; the view hands mouse input to the tool on top.
using System;
using System.Collections.Generic;

namespace Cad.CyCore.Tools
{
    public class ToolStack
    {
        private readonly List<Tool> tools = new List<Tool>();

        public Tool ActiveTool => tools.Count == 0 ? null : tools[tools.Count - 1];

        public int Count => tools.Count;

        public event EventHandler Changed;

        public bool Contains(Tool tool) => tools.Contains(tool);

        // An exclusive tool first cancels the tools already running.
        public void Push(Tool tool, bool activate)
        {
            if (tool.ExclusiveMode == ExclusiveMode.Exclusive)
                while (ActiveTool != null)
                    Pop(ActiveTool, Tool.Result.CANCEL);
            tools.Add(tool);
            if (activate)
                tool.OnActivate();
            tool.UpdateAllViews(ViewUpdateReason.ToolChange);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        // Ends the tool and those above it; when it succeeded, the tool below receives its result.
        public void Pop(Tool tool, Tool.Result result)
        {
            int index = tools.IndexOf(tool);
            if (index < 0)
                return;
            while (tools.Count > index + 1)
                Pop(ActiveTool, Tool.Result.CANCEL);
            tools.RemoveAt(index);
            tool.OnDeactivate(result);
            if (result == Tool.Result.SUCCESS)
                ActiveTool?.ReceiveData(tool, result);
            tool.UpdateAllViews(ViewUpdateReason.ToolChange);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
