namespace ClipperLib
{
    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
    public enum PolyType { ptSubject, ptClip };
    //By far the most widely used winding rules for polygon filling are
    //EvenOdd & NonZero (GDI, GDI+, XLib, OpenGL, Cairo, AGG, Quartz, SVG, Gr32)
    //Others rules include Positive, Negative and ABS_GTR_EQ_TWO (only in OpenGL)
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };

    /// <summary>
    /// The numeric values 0 and 1 are fixed so a direction can be used directly as an integer.
    /// </summary>
    enum Direction
    {
        dRightToLeft = 0,
        dLeftToRight = 1
    };

    enum EdgeSide { esLeft = 0, esRight = 1 };

    /// <summary>
    /// The closed types treat the path as a loop; the open types differ only in how the two ends
    /// are capped.
    /// </summary>
    public enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound
    };

    public enum JoinType
    {
        /// <summary>
        /// Explicit values keep stored join types stable if members are reordered.
        /// </summary>
        jtSquare = 0,
        jtRound = 1,
        jtMiter = 2
    };
}
