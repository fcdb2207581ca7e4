// Stand-in for the maker's shared library BaseLib: program versions and their order.
using System;
using System.Collections.Generic;

namespace BaseLib
{
    /// <summary>
    /// Version of a program, e.g. { 1, 0, 2 } for 1.0.2
    /// </summary>
    public class ProgramVersion
    {
        public ProgramVersion(int[] parts)
        {
            Parts = parts;
        }

        public int[] Parts { get; private set; }
    }

    /// <summary>
    /// Compares versions part by part; a missing part counts as 0
    /// </summary>
    public class ProgramVersionComparer : IComparer<ProgramVersion>
    {
        public int Compare(ProgramVersion x, ProgramVersion y)
        {
            for (int i = 0; i < Math.Max(x.Parts.Length, y.Parts.Length); i++)
            {
                int result = PartAt(x, i).CompareTo(PartAt(y, i));
                if (result != 0)
                    return result;
            }
            return 0;
        }

        private static int PartAt(ProgramVersion version, int index)
        {
            return index < version.Parts.Length ? version.Parts[index] : 0;
        }
    }
}
