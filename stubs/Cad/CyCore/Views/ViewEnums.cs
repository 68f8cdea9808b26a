// owner: host. Stands in for the host's view update switches.
using System;

namespace Cad.CyCore
{
    [Flags]
    public enum ViewManEnableToggleFlags { Paint = 1, Rendering = 2, Undo = 4, ViewManFilterTimber = 8, All = Paint | Rendering | Undo | ViewManFilterTimber }

    public enum ViewUpdateReason { WhenTimeAllows, HighlightChanged, ToolChange, CustomVisualizationNeedsRefresh }
}
