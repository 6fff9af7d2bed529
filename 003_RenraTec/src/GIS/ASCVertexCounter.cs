/*
 * Counts how many times each integer index is reported, then returns the indices whose tally
 * equals an exact count.
 */
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.GIS
{
    internal class ASCVertexCounter
    {
        public void IncreaseForIndex(int index)
        {
            if (!vertexCounts.ContainsKey(index)) vertexCounts.Add(index, 0);
            vertexCounts[index]++;
        }

        public int[] GetIndicesByCount(int count)
        {
            // The count must match exactly. An index that was never increased is absent, so asking
            // for 0 returns an empty array.
            return vertexCounts.Where(kvp => kvp.Value == count).Select(kvp => kvp.Key).ToArray();
        }

        private Dictionary<int, int> vertexCounts = new Dictionary<int, int>();
    }
}
