using System;
using System.Collections.Generic;

namespace RenraTec.GIS
{
    /// <summary>
    /// The alpha shape of a point set: an edge between two points is on the border when a circle
    /// of radius alpha through both has no other point inside it. The edges refer to the points
    /// passed in, so border edges can be chained by their shared end points.
    /// </summary>
    public class AlphaShape
    {
        public List<AlphaShapeEdge> BorderEdges { get; } = new List<AlphaShapeEdge>();

        public AlphaShape(List<AlphaShapePointF> points, float alpha)
        {
            double a = alpha;
            for (int i = 0; i < points.Count; i++)
            {
                for (int j = i + 1; j < points.Count; j++)
                {
                    AlphaShapePointF p1 = points[i], p2 = points[j];
                    double dx = p2.X - p1.X, dy = p2.Y - p1.Y;
                    double d = Math.Sqrt(dx * dx + dy * dy);
                    if (d == 0 || d > 2 * a)
                    {
                        continue;
                    }

                    // the two circle centres lie on the perpendicular bisector of p1-p2
                    double h = Math.Sqrt(a * a - d * d / 4);
                    double mx = (p1.X + p2.X) / 2, my = (p1.Y + p2.Y) / 2;
                    double ox = -dy / d * h, oy = dx / d * h;
                    if (IsEmpty(points, i, j, mx + ox, my + oy, a) || IsEmpty(points, i, j, mx - ox, my - oy, a))
                    {
                        BorderEdges.Add(new AlphaShapeEdge { A = p1, B = p2 });
                    }
                }
            }
        }

        private static bool IsEmpty(List<AlphaShapePointF> points, int i, int j, double cx, double cy, double radius)
        {
            for (int k = 0; k < points.Count; k++)
            {
                if (k == i || k == j)
                {
                    continue;
                }
                double dx = points[k].X - cx, dy = points[k].Y - cy;
                if (dx * dx + dy * dy < radius * radius)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
