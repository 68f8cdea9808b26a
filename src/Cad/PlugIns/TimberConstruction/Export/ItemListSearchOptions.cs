namespace Cad.PlugIns.TimberConstruction.Export
{
    /// <summary>
    /// Item list search options
    /// </summary>
    public enum ItemListSearchOptions
    {
        /// <summary>
        /// This Export copy lists only the first three values of the Tools enum, with the same
        /// numbers.
        /// </summary>
        Buildings = 0,
        CurrentBuilding = 1,
        CurrentStory = 2
    }
}
