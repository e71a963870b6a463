/*
 * Tracks serials whose read equals its own reverse complement, and converts a read ID to its
 * reverse-complement partner. A read ID is the serial times two plus a strand bit, so the partner
 * normally differs only in the low bit. A serial registered through PutSelfRC maps to itself.
 */
namespace GardaNix.GSLib
{
    using System;
    using System.Collections.Generic;

    public class ReadRCManage
    {
        private HashSet<int> setSelfRC = new HashSet<int>();

        public bool IsSelfRCSerial(int Serial)
        {
            if (setSelfRC.Contains(Serial))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否是自身反向互补配对
        /// </summary>
        /// <param name="readID"></param>
        /// <returns></returns>
        public bool IsSelfRCID(int readID)
        {
            int Serial = readID >> 1;
            if (setSelfRC.Contains(Serial))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 反向互补的序列的ID, Index=SerialNo*2;
        /// </summary>
        /// <param name="readID">ID=SerialNo*2 + 0 or 1</param>
        /// <returns></returns>
        public int GetRevCompID(int readID)
        {
            // Example: ID 10 gives 11, and 11 gives 10. If serial 5 was registered as self-RC,
            // both 10 and 11 are returned unchanged.
            int Serial = readID >> 1;
            if (setSelfRC.Contains(Serial))
            {
                return readID;
            }
            if ((readID & 1) == 0)
            {
                return readID + 1;
            }
            return readID - 1;
        }

        public void PutSelfRC(int SerialNo)
        {
            if (!setSelfRC.Contains(SerialNo))
            {
                setSelfRC.Add(SerialNo);
            }
        }

    }
}
