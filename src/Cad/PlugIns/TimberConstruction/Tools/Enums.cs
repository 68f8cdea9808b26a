using System;


namespace Cad.PlugIns.TimberConstruction.Tools
{
    /// <summary>
    /// Enum used to control the item list search options
    /// </summary>
    public enum ItemListSearchOptions
    {
        /// <summary>
        /// Numbers match the Export enum for the shared members, so casts between the two hold for
        /// values up to 2.
        /// </summary>
        Buildings = 0,
        CurrentBuilding = 1,
        CurrentStory = 2,
        SelectedObjects = 3,
        Terrain = 4,
        User = 5,
        All = 6
    }


    /// <summary>
    /// Possible beam types that can be created
    /// </summary>
    public enum BeamType
    {
        /// <summary>
        /// Explicit values keep stored beam types stable if members are reordered.
        /// </summary>
        Horizontal = 0,
        Vertical = 1,
        Irregular = 2
    }
}
