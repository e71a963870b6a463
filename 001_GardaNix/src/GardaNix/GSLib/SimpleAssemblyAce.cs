/*
 * Holds assembled contigs with the reads placed on them, keeping running totals of contigs and
 * reads as contigs are added.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GardaNix.GSLib
{
    public class SimpleAssemblyAce
    {
        public int readCount = 0;
        public int contigCount = 0;
        public List<SimpleContigAce> listContigAce;

        public SimpleAssemblyAce()
        {
            listContigAce = new List<SimpleContigAce>();
        }

        /// <summary>
        /// Adding through this method keeps contigCount and readCount in step with listContigAce;
        /// readCount takes totalReadCount as it stands at this call.
        /// </summary>
        public void AddContig(SimpleContigAce contigAce)
        {
            contigCount++;
            readCount += contigAce.totalReadCount;
            listContigAce.Add(contigAce);
        }

    }

    public class SimpleContigAce
    {
        public OverlapString overSeq;
        public string strSeq;
        public int totalReadCount = 0;
        /// <summary>
        /// Not initialised here, so it is null until set.
        /// </summary>
        public List<ReadLocation> listReadLocation;
    }

    public class ReadLocation
    {
        public int readID;
        public int readCount;
        public int readPos;

        public ReadLocation(int id, int count, int pos)
        {
            readID = id;
            readCount = count;
            readPos = pos;
        }
    }

    public class ReadLocationComparer : IComparer<ReadLocation>
    {
        public int Compare(ReadLocation x, ReadLocation y)
        {
            // Orders locations by readPos, smallest first.
            return x.readPos.CompareTo(y.readPos);
        }
    }
}
