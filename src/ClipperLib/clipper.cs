/*
 * Enumerations naming the boolean clipping operation, which input set a polygon belongs to, the
 * fill rule, and join and end styles.
 */
using System.Runtime.CompilerServices;

namespace ClipperLib
{
    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
    public enum PolyType { ptSubject, ptClip };
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };

    public enum JoinType { jtSquare, jtRound, jtMiter };
    public enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };

    internal enum Direction { dRightToLeft, dLeftToRight };
    internal enum EdgeSide { esLeft, esRight };
}
