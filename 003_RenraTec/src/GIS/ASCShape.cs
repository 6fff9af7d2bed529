/*
 * Pairs an array of vertices with an array of edges, each edge a pair of ints. The constructor
 * stores both arrays as given, without copying them.
 */
using System;

namespace RenraTec.GIS
{
    public class ASCShape
    {
        public ASCShape(ASCPoint[] vertices, Tuple<int, int>[] edges)
        {
            Vertices = vertices;
            Edges = edges;
        }

        public ASCPoint[] Vertices { get; private set; }

        public Tuple<int,int>[] Edges { get; private set; }
    }
}
