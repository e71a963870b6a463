/*
 * Byte and string helpers for DNA bases: counting bytes other than 'N', turning bytes into an
 * upper-case string, and building reverse complements. Together they let reads from files and keys
 * typed into the form compare as the same upper-case letters.
 */
using System;

namespace WGSReadFilter
{
    public static class MyUtil
    {
        /// <summary>
        /// Counts every byte except upper-case 'N', so 'n' and any non-base byte are counted as
        /// bases.
        /// </summary>
        public static int CountBases(byte[] buff)
        {
            int nBases = 0;
            for (int i = 0; i < buff.Length; i++)
            {
                if (buff[i] != 'N')
                {
                    nBases++;
                }
            }
            return nBases;
        }

        /// <summary>
        /// Returns a new array of the same length, filled by the two-array overload, so lower case
        /// stays lower case.
        /// </summary>
        public static byte[] ReverseComplement(byte[] buff)
        {
            byte[] rc = new byte[buff.Length];
            ReverseComplement(buff, rc);
            return rc;
        }

        /// <summary>
        /// Maps A, C, G, T and N of either case to upper case; any other byte leaves '\0' at that
        /// position, so the length always equals the input's.
        /// </summary>
        public static String BinaryToString(byte[] buff)
        {
            char[] cseq = new char[buff.Length];
            for (int i = 0; i < buff.Length; i++)
            {
                switch (buff[i])
                {
                    case (byte)'C':
                    case (byte)'c': cseq[i] = 'C'; break;
                    case (byte)'G':
                    case (byte)'g': cseq[i] = 'G'; break;
                    case (byte)'T':
                    case (byte)'t': cseq[i] = 'T'; break;
                    case (byte)'A':
                    case (byte)'a': cseq[i] = 'A'; break;
                    case (byte)'N':
                    case (byte)'n': cseq[i] = 'N'; break;
                }
            }
            return new String(cseq);
        }

        public static String ReverseComplement(String seq)
        {
            char[] rce = new char[seq.Length];
            // Reads forwards while writing from the end backwards: "ACGTN" becomes "NACGT". Only
            // upper-case A, C, G, T and N are complemented; other characters become '\0'.
            for (int i = 0, j= seq.Length-1; i < seq.Length; i++, j--)
            {
                switch (seq[i])
                {
                    case 'C': rce[j] = 'G'; break;
                    case 'G': rce[j] = 'C'; break;
                    case 'T': rce[j] = 'A'; break;
                    case 'A': rce[j] = 'T'; break;
                    case 'N': rce[j] = 'N'; break;
                }
            }
            return new String(rce);
        }

        /// <summary>
        /// rc must be at least as long as buff. Case is kept, and for any other byte rc at the
        /// mirrored position is left unchanged.
        /// </summary>
        public static void ReverseComplement(byte[] buff, byte[] rc)
        {
            for (int i = 0, j = buff.Length - 1; i < buff.Length; i++, j--)
            {
                switch (buff[i])
                {
                    case (byte)'C': rc[j] = (byte)'G'; break;
                    case (byte)'c': rc[j] = (byte)'g'; break;
                    case (byte)'G': rc[j] = (byte)'C'; break;
                    case (byte)'g': rc[j] = (byte)'c'; break;
                    case (byte)'T': rc[j] = (byte)'A'; break;
                    case (byte)'t': rc[j] = (byte)'a'; break;
                    case (byte)'A': rc[j] = (byte)'T'; break;
                    case (byte)'a': rc[j] = (byte)'t'; break;
                    case (byte)'N': rc[j] = (byte)'N'; break;
                    case (byte)'n': rc[j] = (byte)'n'; break;
                }
            }
        }
    }
}
