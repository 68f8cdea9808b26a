// Stands in for the host's math library: common helpers and enums.
using System;

namespace Cad.CyMath
{
    public static class Util
    {
        public const double Epsilon = 1e-6;

        public enum AxisType { X, Y, Z }

        // Setting Clockwise or Exterior (counter-clockwise, the orientation of an outer contour) turns the points;
        // the fill rules only tag the polygon.
        public enum WindingRule { NonZero, NegativeNonZero, Clockwise, Exterior }

        // Inside and Outside are the sides a following edge turns to: left and right of the edge.
        public enum VectorSide { Undefined, LeftHandSide, RightHandSide, OnLine, Inside = LeftHandSide, Outside = RightHandSide }

        public static double Abs(double value) => Math.Abs(value);

        public static double Round(double value, int digits) => Math.Round(value, digits);

        public static double DegreesToRadians(double degrees) => degrees * Math.PI / 180.0;

        public static bool NearEqual(this double a, double b, double tolerance = Epsilon) => Math.Abs(a - b) <= tolerance;

        // Brings an angle into [0, 2π).
        public static double NormalizeAngle(double angle)
        {
            angle %= 2 * Math.PI;
            if (angle < 0) angle += 2 * Math.PI;
            return angle >= 2 * Math.PI - 1e-12 ? 0 : angle;
        }
    }

    public enum PlaneType { plXY, plXZ }
}
