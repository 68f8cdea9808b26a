namespace Cad.PlugIns.TimberConstruction
{
    /// <summary>
    /// The timber construction method can be
    /// superior or inferior regarding intersecting beams
    /// </summary>
    public enum IntersectionType
    {
        /// <summary>
        /// Explicit values keep stored settings stable if members are reordered.
        /// </summary>
        Inferior = 0,
        Superior = 1,
        None     = 2
    }


    /// <summary>
    /// Tool type used to create additional beams
    /// </summary>
    internal enum AdditonalBeamToolType
    {
        /// <summary>
        /// Values are implicit, so reordering members changes their numbers.
        /// </summary>
        Horizontal,
        Vertical,
        Bracing
    }
}
