using System.Collections.Generic;

namespace OblaVo.Utilities
{
    /// <summary>
    /// Splits a list into consecutive chunks of at most a given size, in order (4500 items in
    /// chunks of 2000 give 2000, 2000 and 500).
    /// </summary>
    public static class ListHelper
    {
        public static List<List<T>> SplitList<T>(IList<T> list, int size)
        {
            List<List<T>> chunks = new List<List<T>>();
            for (int i = 0; i < list.Count; i += size)
            {
                List<T> chunk = new List<T>(size);
                for (int j = i; j < i + size && j < list.Count; j++)
                    chunk.Add(list[j]);
                chunks.Add(chunk);
            }
            return chunks;
        }
    }
}
