/*
 * Converts between nucleotide letters and Int64 codes that pack two bits per base, and provides
 * small helpers for complements. Left-style codes read bases front to back with A=0, C=1, G=2,
 * T=3. Right-style codes read back to front with A=3, C=2, G=1, T=0, so they equal the left-style
 * code of the reverse complement. CovertCodeToString decodes with the left-style table. An N in
 * the covered span makes every encoder return -1.
 */
using System;

namespace GardaNix.GSLib
{
    public static class IntCoding
    {      
        /// <summary>
        /// Compute the integer code for index value.  
        /// </summary>
        public static Int64 GetRightIndexCode(byte[] rawRead, int nLen)
        {
            Int64 nCode = 0;
            // Walks the last nLen bytes backward, and an nLen above rawRead.Length throws.
            // Example: "ACG" gives G=1, then 1*4+2=6, then 6*4+3=27, and CovertCodeToString(27, 3)
            // prints "CGT", the reverse complement.
            for (int j = rawRead.Length - 1; j >= rawRead.Length - nLen; j--)
            {
                // The first base handled ends up in the highest bits. Up to 31 bases the code
                // stays non-negative, and beyond 32 bases the earliest ones shift out.
                nCode <<= 2;
                switch (rawRead[j])
                {
                    case (byte)'C':
                    case (byte)'c':
                        nCode += 2;
                        break;
                    case (byte)'G':
                    case (byte)'g':
                        nCode += 1;
                        break;
                    case (byte)'T':
                    case (byte)'t':
                        nCode += 0;
                        break;
                    case (byte)'A':
                    case (byte)'a':
                        nCode += 3;
                        break;
                    case (byte)'N':
                    case (byte)'n':
                        return -1;
                    // Any other byte adds nothing after the shift, so it encodes like T here and
                    // like A in the left-style method.
                    default:
                        break;
                }
            }
            return nCode;
        }

        public static Int64 GetLeftIndexCode(byte[] rawRead, int nLen)
        {
            Int64 nCode = 0;
            // Example: "ACG" gives 0, then 1, then 1*4+2=6, and CovertCodeToString(6, 3) returns
            // "ACG".
            for (int j = 0; j < nLen; j++)
            {
                nCode <<= 2;
                switch (rawRead[j])
                {
                    case (byte)'C':
                    case (byte)'c':
                        nCode += 1;
                        break;
                    case (byte)'G':
                    case (byte)'g':
                        nCode += 2;
                        break;
                    case (byte)'T':
                    case (byte)'t':
                        nCode += 3;
                        break;
                    case (byte)'A':
                    case (byte)'a':
                        break;
                    case (byte)'N':
                    case (byte)'n':
                        return -1;
                    default:
                        break;
                }
            }
            return nCode;
        }

        public static Int64 IndexStringToCode(bool dir, string indexStr)
        {
            Int64 code = 0;

            // With dir true the result equals GetLeftIndexCode over the whole string, and with dir
            // false it equals GetRightIndexCode. Only upper-case letters are recognised here.
            if (dir)
            {
                for (int i = 0; i < indexStr.Length; i++)
                {
                    code <<= 2;
                    switch (indexStr[i])
                    {
                        // B adds 0 in both directions, so it encodes like A only when dir is true.
                        case 'A':
                        case 'B':
                            break;
                        case 'C':
                            code += 1;
                            break;
                        case 'G':
                            code += 2;
                            break;
                        case 'T':
                            code += 3;
                            break;
                        case 'N':
                            return -1;
                        default:
                            break;
                    }
                }
            }
            else
            {
                for (int i = indexStr.Length - 1; i >= 0; i--)
                {
                    code <<= 2;
                    switch (indexStr[i])
                    {
                        case 'A':
                            code += 3;
                            break;
                        case 'B':
                            break;
                        case 'C':
                            code += 2;
                            break;
                        case 'G':
                            code += 1;
                            break;
                        case 'T':
                            code += 0;
                            break;
                        case 'N':
                            return -1;
                        default:
                            break;
                    }
                }
            }

            return code;
        }

        /// <summary>
        /// Peels base-4 digits from the low end into the array from the last slot back, decoding
        /// exactly nLen bases. Any higher bits are ignored.
        /// </summary>
        public static string CovertCodeToString(Int64 code, int nLen)
        {
            char[] rawRead = new char[nLen];

            for (int i = nLen - 1; i >= 0; i--)
            {
                int k = (int)(code % 4);
                code /= 4;
                switch (k)
                {
                    case 0: rawRead[i] = 'A'; break;
                    case 1: rawRead[i] = 'C'; break;
                    case 2: rawRead[i] = 'G'; break;
                    case 3: rawRead[i] = 'T'; break;
                }
            }
            return new string(rawRead);
        }

        public static bool IsSelfReverseComplement(string readStr)
        {
            int i = 0;
            int j = readStr.Length - 1;

            // Checks ceil(n/2) pairs, so for an odd length the middle letter must equal its own
            // complement, which holds only for 'N'. Example: "ACGT" pairs A with T and C with G
            // and returns true.
            while (i < (readStr.Length + 1) / 2)
            {
                char cc = RC(readStr[i]);

                char ch = readStr[j];
                if (cc != ch) return false;

                i++;
                j--;
            }

            return true;
        }

        /// <summary>
        /// Only upper-case A, C, G and T have partners; all other characters, lower case included,
        /// become 'N'.
        /// </summary>
        public static char RC(char cur)
        {
            switch (cur)
            {
                case 'A': return 'T';
                case 'C': return 'G';
                case 'G': return 'C';
                case 'T': return 'A';
                default: return 'N';
            }
        }

        /// <summary>
        /// Follows the same 0 to 3 order as left-style codes.
        /// </summary>
        public static char Nucleotide(int nNo)
        {
            switch (nNo)
            {
                case 0: return 'A';
                case 1: return 'C';
                case 2: return 'G';
                case 3: return 'T';
                default: return 'N';
            }
        }
    }
}
