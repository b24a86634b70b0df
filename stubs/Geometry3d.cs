// Stand-in for the Tekla Structures Open API (Tekla.Structures.Geometry3d): a plain replacement
// holding only the members this project calls, so that it builds and runs without the host.
using System;

namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
        public double X;
        public double Y;
        public double Z;

        public Point(double X, double Y, double Z)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }
    }

    public static class Distance
    {
        public static double PointToPoint(Point Point1, Point Point2)
        {
            double dx = Point1.X - Point2.X, dy = Point1.Y - Point2.Y, dz = Point1.Z - Point2.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }

    public class Line
    {
        internal readonly Point Point1;
        internal readonly Point Point2;

        public Line(Point Point1, Point Point2)
        {
            this.Point1 = Point1;
            this.Point2 = Point2;
        }
    }

    public class LineSegment
    {
        public Point Point1;
        public Point Point2;

        public LineSegment(Point Point1, Point Point2)
        {
            this.Point1 = Point1;
            this.Point2 = Point2;
        }
    }

    public static class Intersection
    {
        // The shortest segment between two infinite lines, of zero length where they meet; null
        // where they are parallel.
        public static LineSegment LineToLine(Line line1, Line line2)
        {
            Point p = line1.Point1, q = line2.Point1;
            double ux = line1.Point2.X - p.X, uy = line1.Point2.Y - p.Y, uz = line1.Point2.Z - p.Z;
            double vx = line2.Point2.X - q.X, vy = line2.Point2.Y - q.Y, vz = line2.Point2.Z - q.Z;
            double wx = p.X - q.X, wy = p.Y - q.Y, wz = p.Z - q.Z;
            double a = ux * ux + uy * uy + uz * uz, b = ux * vx + uy * vy + uz * vz, c = vx * vx + vy * vy + vz * vz;
            double d = ux * wx + uy * wy + uz * wz, e = vx * wx + vy * wy + vz * wz;
            double denominator = a * c - b * b;
            if (denominator <= 1e-12 * a * c)
            {
                return null;
            }

            double s = (b * e - c * d) / denominator, t = (a * e - b * d) / denominator;
            return new LineSegment(new Point(p.X + s * ux, p.Y + s * uy, p.Z + s * uz),
                new Point(q.X + t * vx, q.Y + t * vy, q.Z + t * vz));
        }
    }
}
