using System;
using System.Collections.Generic;

namespace GardaNix.CSLib
{
    /// <summary>
    /// Packs bases six to a char in base 5: A=0, C=1, G=2, T=3, N=4. The first base is the highest
    /// digit (weight 3125), and 31 is added to every char. "CGT" packs to 31 + 1*3125 + 2*625 +
    /// 3*125 = 4781. Unused digits of the last char are 0, and RawLength tells how many bases are
    /// real. The largest char value is 31 + 15624 = 15655.
    /// </summary>
    public class CompactString
    {
        /// <summary>
        /// The compacted sequence where every character encodes six bases in base 5
        /// </summary>
        public char[] Chars;


        /// <summary>
        /// The number of bases
        /// </summary>
        public int RawLength;


        /// <summary>
        /// The number of N included in the compacted sequence
        /// </summary>
        public int NCount;


        public CompactString(char[] arr)
        {
            // Reverse of CodedChars: the last two chars hold RawLength and NCount, and the rest
            // are the packed chars.
            Chars = new char[arr.Length - 2];
            Array.Copy(arr, Chars, Chars.Length);
            RawLength = Convert.ToInt32(arr[Chars.Length]);
            NCount = Convert.ToInt32(arr[Chars.Length + 1]);
        }

        public CompactString(char[] arr, int len)
        {
            RawLength = len;
            // The array is stored, not copied, so later changes to it show in this instance.
            Chars = arr;
            ComputeNCount();
        }

        public CompactString(string sequence)
        {
            RawLength = sequence.Length;
            // Six bases per char, rounded up: 13 bases need 3 chars.
            int charLength = (RawLength + 5) / 6;
            Chars = new char[charLength];
            NCount = 0;

            int a = 0;
            for (int i = 0; i < charLength; i++)
            {
                int code = 31;
                // Digit weights run 3125, 625, 125, 25, 5, 1. The loop stops at RawLength, so the
                // rest of the last char's digits stay 0.
                for (int j = 3125; j >= 1 && a < RawLength; j /= 5, a++)
                {
                    // Upper and lower case pack alike. Any character not listed, 'A' included,
                    // adds nothing and so reads back as A.
                    switch (sequence[a])
                    {
                        case 'C':
                            code += j;
                            break;
                        case 'G':
                            code += 2 * j;
                            break;
                        case 'T':
                            code += 3 * j;
                            break;
                        case 'N':
                            code += 4 * j;
                            NCount++;
                            break;
                        case 'c':
                            code += j;
                            break;
                        case 'g':
                            code += 2 * j;
                            break;
                        case 't':
                            code += 3 * j;
                            break;
                        case 'n':
                            code += 4 * j;
                            NCount++;
                            break;
                    }
                }
                Chars[i] = (char)code;
            }
        }

        public CompactString(byte[] buff)
        {
            // Same packing as the string constructor, one byte per base.
            RawLength = buff.Length;
            int charLength = (RawLength + 5) / 6;
            Chars = new char[charLength];
            NCount = 0;

            int a = 0;
            for (int i = 0; i < charLength; i++)
            {
                int code = 31;
                for (int j = 3125; j >= 1 && a < RawLength; j /= 5, a++)
                {
                    switch (buff[a])
                    {
                        case (byte)'C':
                            code += j;
                            break;
                        case (byte)'G':
                            code += 2 * j;
                            break;
                        case (byte)'T':
                            code += 3 * j;
                            break;
                        case (byte)'N':
                            code += 4 * j;
                            NCount++;
                            break;
                        case (byte)'c':
                            code += j;
                            break;
                        case (byte)'g':
                            code += 2 * j;
                            break;
                        case (byte)'t':
                            code += 3 * j;
                            break;
                        case (byte)'n':
                            code += 4 * j;
                            NCount++;
                            break;
                    }
                }
                Chars[i] = (char)code;
            }
        }

        /// <summary>
        /// Compute a HashCode for this compacted sequence
        /// </summary>
        /// <returns>Hash Code</returns>
        public override int GetHashCode()
        {
            // Only the last one or two chars enter the hash, so sequences sharing them collide and
            // are told apart by the equality comparison.
            if (Chars.Length < 2)
                return 12223 * Chars[0];

            return 11139 * Chars[Chars.Length - 1] + Chars[Chars.Length - 2] - 31;
        }


        /// <summary>
        /// Look up the mer-th Basecode (a number between 0 to 4 but 0 to 3 in bioinformation except N)
        /// in this compacted sequence
        /// </summary>
        /// <param name="mer">The zero-based base position</param>
        /// <returns>the mer-th Basecode of the compacted sequence</returns>
        public int GetBasecode(int mer)
        {
            // mer / 6 picks the char and the remainder picks the digit: position 8 is digit 2 of
            // char 1, that is (c % 625) / 125.
            int res = mer / 6;
            int rem = mer - res * 6;
            int c = Chars[res] - 31;
            switch (rem)
            {
                case 0:
                    return c / 3125;
                case 1:
                    c = c % 3125;
                    return c / 625;
                case 2:
                    c = c % 625;
                    return c / 125;
                case 3:
                    c = c % 125;
                    return c / 25;
                case 4:
                    c = c % 25;
                    return c / 5;
            }
            // Remainder 5 is the lowest digit.
            c = c % 5;
            return c;
        }


        /// <summary>
        /// Transform this compacted sequence into a byte array
        /// </summary>
        /// <returns>a byte array of this compacted sequence</returns>
        public byte[] ToByteArray()
        {
            byte[] res = new byte[RawLength];
            int a = 0;
            for (int i = 0; i < Chars.Length; i++)
            {
                int code = Chars[i] - 31;
                // Stopping at RawLength skips the padding digits of the last char.
                for (int j = 3125; j >= 1 && a < RawLength; j /= 5, a++)
                {
                    // c is the current top digit; subtracting c * j leaves the lower digits for
                    // the next weight.
                    int c = code / j;
                    switch (c)
                    {
                        case 0:
                            res[a] = (byte)'A';
                            break;
                        case 1:
                            res[a] = (byte)'C';
                            break;
                        case 2:
                            res[a] = (byte)'G';
                            break;
                        case 3:
                            res[a] = (byte)'T';
                            break;
                        case 4:
                            res[a] = (byte)'N';
                            break;
                    }
                    code -= c * j;
                }
            }
            return res;
        }


        /// <summary>
        /// Transform this compacted sequence into an array of base character
        /// </summary>
        /// <returns>a character array of a base sequence of this compacted sequence</returns>
        public char[] ToCharArray()
        {
            char[] cs = new char[RawLength];
            int a = 0;

            for (int i = 0; i < Chars.Length; i++)
            {
                int code = Chars[i] - 31;

                for (int j = 3125; j >= 1 && a < RawLength; j /= 5, a++)
                {
                    int c = code / j;
                    switch (c)
                    {
                        case 0:
                            cs[a] = 'A';
                            break;
                        case 1:
                            cs[a] = 'C';
                            break;
                        case 2:
                            cs[a] = 'G';
                            break;
                        case 3:
                            cs[a] = 'T';
                            break;
                        case 4:
                            cs[a] = 'N';
                            break;
                    }
                    code -= c * j;
                }
            }
            return cs;
        }


        /// <summary>
        /// Transform this compacted sequence into the reverse complement of its base sequence
        /// </summary>
        /// <returns>a character array of the reverse complement sequence</returns>
        public char[] ToCharArrayR()
        {
            char[] cs = new char[RawLength];
            // Bases are written from the end backwards, and each code turns into 3 - code (A and T
            // swap, C and G swap) with N kept, giving the reverse complement.
            int a = RawLength - 1;

            for (int i = 0; i < Chars.Length; i++)
            {
                int code = Chars[i] - 31;

                for (int j = 3125; j >= 1 && a >= 0; j /= 5, a--)
                {
                    int c = (code / j);
                    switch (c)
                    {
                        case 0:
                            cs[a] = 'T';
                            break;
                        case 1:
                            cs[a] = 'G';
                            break;
                        case 2:
                            cs[a] = 'C';
                            break;
                        case 3:
                            cs[a] = 'A';
                            break;
                        case 4:
                            cs[a] = 'N';
                            break;
                    }
                    code -= c * j;
                }
            }
            return cs;
        }


        /// <summary>
        /// Get a string of the packed characters followed by the length and the N count
        /// </summary>
        /// <returns>the coded string representation of this compacted sequence</returns>
        public string CodedString()
        {
            return new string(CodedChars());
        }


        /// <summary>
        /// Get a character array of the packed characters followed by the length and the N count
        /// </summary>
        /// <returns>the coded character array representation of this compacted sequence</returns>
        public char[] CodedChars()
        {
            // Length and N count follow the packed chars as two extra chars. Convert.ToChar throws
            // OverflowException above 65535, so longer sequences cannot be coded this way.
            char[] charArray = new char[Chars.Length + 2];
            Array.Copy(Chars, charArray, Chars.Length);
            charArray[Chars.Length] = Convert.ToChar(RawLength);
            charArray[Chars.Length + 1] = Convert.ToChar(NCount);
            return charArray;
        }

        /// <summary>
        /// Transform this compacted sequence into a base sequence string
        /// </summary>
        /// <returns>a string representation of the base sequence of this compacted sequence</returns>
        public override string ToString()
        {
            return new string(ToCharArray());
        }


        /// <summary>
        /// Transform this compacted sequence into the reverse complement of its base sequence
        /// </summary>
        /// <returns>a string representation of the reverse complement sequence of this compacted sequence</returns>
        public string ToRCString()
        {
            return new string(ToCharArrayR());
        }


        /// <summary>
        /// Get a compacted sequence of the first nLength bases.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the compacted sequence of the first nLength bases</returns>
        public CompactString CompactHead(int nLength)
        {
            // Whole chars before the last are copied. The last one is rebuilt so digits past
            // nLength are 0, matching a sequence packed directly from those bases. nLength must be
            // from 1 to RawLength.
            int charLength = (nLength + 5) / 6;
            char[] ch = new char[charLength];
            if (charLength > 1)
                for (int i = 0; i < charLength - 1; i++)
                    ch[i] = Chars[i];
            int a = (charLength - 1) * 6;
            int code = 31;
            for (int j = 3125; j >= 1 && a < nLength; j /= 5, a++)
            {
                int nCode = GetBasecode(a);
                code += nCode * j;
            }
            ch[charLength - 1] = (char)code;

            return new CompactString(ch, nLength);
        }


        /// <summary>
        /// Get a compacted sequence of the last nLength bases.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the compacted sequence of the last nLength bases</returns>
        public CompactString CompactTail(int nLength)
        {
            int charLength = (nLength + 5) / 6;
            char[] ch = new char[charLength];
            int a = 0;
            // The tail seldom starts on a char boundary, so every base is repacked from position
            // RawLength - nLength: with 10 bases and nLength 4, bases 6 to 9 fill one char.
            int b = RawLength - nLength;

            for (int i = 0; i < charLength; i++)
            {
                int code = 31;
                for (int j = 3125; j >= 1 && a < nLength; j /= 5, a++)
                {
                    int nCode = GetBasecode(b);
                    code += nCode * j;
                    b++;
                }
                ch[i] = (char)code;
            }

            return new CompactString(ch, nLength);
        }


        /// <summary>
        /// Encode the first nCodeLen bases as an integer with two bits per base.
        /// </summary>
        /// <param name="nCodeLen">the number of bases to encode</param>
        /// <returns>the integer code, or -1 if an N is included</returns>
        public long HeadCode(int nCodeLen)
        {
            // Two bits per base, first base highest: "CGT" gives binary 01 10 11 = 27. Up to 31
            // bases keep the result non-negative; a 32nd would reach the sign bit. Any N returns
            // -1.
            long res = 0;
            int a = 0;
            int end = (nCodeLen - 1) / 6;

            for (int i = 0; i <= end; i++)
            {
                int code = Chars[i] - 31;
                for (int j = 3125; j >= 1 && a < nCodeLen; j /= 5, a++)
                {
                    int c = code / j;
                    res <<= 2;
                    if (c == 4) return -1;
                    res += c;
                    code -= c * j;
                }
            }
            return res;
        }

        /// <summary>
        /// Encode the reverse complement of the last nCodeLen bases as an integer with two bits per base.
        /// </summary>
        /// <param name="nCodeLen">the number of bases to encode</param>
        /// <returns>the integer code, or -1 if an N is included</returns>
        public long HeadCodeR(int nCodeLen)
        {
            long res = 0;
            long pow = 1;
            // Decoding starts at the char holding position a and skips the digits before a.
            int a = RawLength - nCodeLen;
            int b = a / 6;
            int c = b * 6;
            int end = Chars.Length;

            for (int i = b; i < end; i++)
            {
                int code = Chars[i] - 31;
                for (int j = 3125; j >= 1 && c < RawLength; j /= 5, c++)
                {
                    int d = code / j;
                    code -= d * j;
                    if (c >= a)
                    {
                        if (d == 4) return -1;
                        // Each base is complemented (3 - d) and placed at a rising power of 4, so
                        // the last base lands highest. The result equals HeadCode of the reverse
                        // complement: tail "CGT" gives 2 + 1*4 + 0*16 = 6, the code of "ACG".
                        res += (3 - d) * pow;
                        pow <<= 2;
                    }
                }
            }
            return res;
        }


        /// <summary>
        /// Encode the reverse complement of the last nCodeLen bases as an integer with two bits per base.
        /// </summary>
        /// <param name="nCodeLen">the number of bases to encode</param>
        /// <returns>the integer code, or -1 if an N is included</returns>
        public long TailCode(int nCodeLen)
        {
            long res = 0;
            long pow = 1;
            int a = RawLength - nCodeLen;
            int b = a / 6;
            int c = b * 6;
            int end = Chars.Length;


            for (int i = b; i < end; i++)
            {
                int code = Chars[i] - 31;
                for (int j = 3125; j >= 1 && c < RawLength; j /= 5, c++)
                {
                    int d = code / j;
                    code -= d * j;
                    if (c >= a)
                    {
                        if (d == 4) return -1;
                        // Same computation as HeadCodeR.
                        res += (3 - d) * pow;
                        pow <<= 2;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Encode the first nCodeLen bases as an integer with two bits per base.
        /// </summary>
        /// <param name="nCodeLen">the number of bases to encode</param>
        /// <returns>the integer code, or -1 if an N is included</returns>
        public long TailCodeR(int nCodeLen)
        {
            long res = 0;
            int a = 0;
            int end = (nCodeLen - 1) / 6;

            for (int i = 0; i <= end; i++)
            {
                int code = Chars[i] - 31;
                for (int j = 3125; j >= 1 && a < nCodeLen; j /= 5, a++)
                {
                    int c = code / j;
                    // Same computation as HeadCode.
                    res <<= 2;
                    if (c == 4) return -1;
                    res += c;
                    code -= c * j;
                }
            }
            return res;
        }

        /// <summary>
        /// Get the first nLength bases as a character array.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the first nLength bases</returns>
        public char[] HeadArray(int nLength)
        {
            char[] cs = new char[nLength];
            int a = 0;
            // Index of the last char holding part of the first nLength bases.
            int end = (nLength - 1) / 6;

            for (int i = 0; i <= end; i++)
            {
                int code = Chars[i] - 31;
                for (int j = 3125; j >= 1 && a < nLength; j /= 5, a++)
                {
                    int c = code / j;
                    switch (c)
                    {
                        case 0:
                            cs[a] = 'A';
                            break;
                        case 1:
                            cs[a] = 'C';
                            break;
                        case 2:
                            cs[a] = 'G';
                            break;
                        case 3:
                            cs[a] = 'T';
                            break;
                        case 4:
                            cs[a] = 'N';
                            break;
                    }
                    code -= c * j;
                }
            }
            return cs;
        }


        /// <summary>
        /// Get the reverse complement of the first nLength bases as a character array.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the reverse complement of the first nLength bases</returns>
        public char[] TailArrayR(int nLength)
        {
            char[] cs = new char[nLength];
            int a = 0;
            int end = (nLength - 1) / 6;
            // Base a goes to position nLength - 1 - a, complemented, giving the reverse complement
            // of the first nLength bases.
            int k = nLength - 1;

            for (int i = 0; i <= end; i++)
            {
                int code = Chars[i] - 31;
                for (int j = 3125; j >= 1 && a < nLength; j /= 5, a++)
                {
                    int c = code / j;

                    switch (c)
                    {
                        case 0:
                            cs[k - a] = 'T';
                            break;
                        case 1:
                            cs[k - a] = 'G';
                            break;
                        case 2:
                            cs[k - a] = 'C';
                            break;
                        case 3:
                            cs[k - a] = 'A';
                            break;
                        case 4:
                            cs[k - a] = 'N';
                            break;
                    }
                    code -= c * j;
                }
            }
            return cs;
        }

        /// <summary>
        /// Get the first nLength bases as a string.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the first nLength bases</returns>
        public string Head(int nLength)
        {
            return new string(HeadArray(nLength));
        }


        /// <summary>
        /// Get the reverse complement of the last nLength bases as a string.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the reverse complement of the last nLength bases</returns>
        public string HeadR(int nLength)
        {
            return new string(HeadArrayR(nLength));
        }


        /// <summary>
        /// Get the last nLength bases as a character array.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the last nLength bases</returns>
        public char[] TailArray(int nLength)
        {
            char[] cs = new char[nLength];
            // Decoding starts at the char holding position begin; digits before begin are decoded
            // but not written.
            int begin = RawLength - nLength;
            int div = begin / 6;
            int header = div * 6;
            int count = 0;
            for (int i = div; i < Chars.Length; i++)
            {
                int code = Chars[i] - 31;
                for (int j = 3125; j >= 1 && header < RawLength; j /= 5, header++)
                {
                    int c = code / j;
                    code -= c * j;
                    if (header >= begin)
                        switch (c)
                        {
                            case 0:
                                cs[count++] = 'A';
                                break;
                            case 1:
                                cs[count++] = 'C';
                                break;
                            case 2:
                                cs[count++] = 'G';
                                break;
                            case 3:
                                cs[count++] = 'T';
                                break;
                            case 4:
                                cs[count++] = 'N';
                                break;
                        }
                }
            }
            return cs;
        }

        /// <summary>
        /// Get the reverse complement of the last nLength bases as a character array.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the reverse complement of the last nLength bases</returns>
        public char[] HeadArrayR(int nLength)
        {
            char[] cs = new char[nLength];
            int begin = RawLength - nLength;
            int div = begin / 6;
            int header = div * 6;
            // Filled from the end backwards with complements, so cs is the reverse complement of
            // the last nLength bases.
            int count = nLength - 1;
            int length = Chars.Length;
            for (int i = div; i < length; i++)
            {
                int code = Chars[i] - 31;
                for (int j = 3125; j >= 1 && header < RawLength; j /= 5, header++)
                {
                    int c = code / j;
                    code -= c * j;
                    if (header >= begin)
                        switch (c)
                        {
                            case 0:
                                cs[count--] = 'T';
                                break;
                            case 1:
                                cs[count--] = 'G';
                                break;
                            case 2:
                                cs[count--] = 'C';
                                break;
                            case 3:
                                cs[count--] = 'A';
                                break;
                            case 4:
                                cs[count--] = 'N';
                                break;
                        }
                }
            }
            return cs;
        }

        /// <summary>
        /// Get the last nLength bases as a string.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the last nLength bases</returns>
        public string Tail(int nLength)
        {
            return new string(TailArray(nLength));
        }


        /// <summary>
        /// Get the reverse complement of the first nLength bases as a string.
        /// </summary>
        /// <param name="nLength">the number of bases which will be transformed</param>
        /// <returns>the reverse complement of the first nLength bases</returns>
        public string TailR(int nLength)
        {
            return new string(TailArrayR(nLength));
        }

        /// <summary>
        /// Get the bases from nStart to the end; a negative nStart drops that many bases from the end.
        /// </summary>
        /// <param name="nStart">the zero-based start position</param>
        /// <returns>the selected bases</returns>
        public string Substring(int nStart)
        {
            // A negative nStart keeps the first RawLength + nStart bases: Substring(-2) on 10
            // bases gives bases 0 to 7.
            if (nStart >= 0)
                return Substring(nStart, RawLength - nStart);
            return Substring(0, RawLength + nStart);
        }


        /// <summary>
        /// Get the bases of the reverse complement from nStart to the end; a negative nStart drops that many bases from the end.
        /// </summary>
        /// <param name="nStart">the zero-based start position in the reverse complement</param>
        /// <returns>the selected bases of the reverse complement</returns>
        public string SubstringR(int nStart)
        {
            // Same rule on the reverse complement: SubstringR(-2) on 10 bases gives its first 8
            // bases.
            if (nStart >= 0)
                return SubstringR(nStart, RawLength - nStart);
            return SubstringR(0, RawLength + nStart);
        }


        /// <summary>
        /// Get nLen bases beginning at nStart, cut at the end of the sequence
        /// </summary>
        /// <param name="nStart">the zero-based start position</param>
        /// <param name="nLen">the number of bases</param>
        /// <returns>the selected bases</returns>
        public string Substring(int nStart, int nLen)
        {
            // nLen is cut so the substring stops at the last base.
            if (nStart + nLen > RawLength) nLen = RawLength - nStart;
            char[] sub = new char[nLen];
            int end = nStart + nLen - 1;
            int divh = nStart / 6;
            int divt = end / 6;
            int header = divh * 6;
            int k = 0;

            for (int i = divh; i <= divt; i++)
            {
                int code = Chars[i] - 31;
                // header is the position of the current digit, starting at the first position of
                // char divh. Bases before nStart are decoded but not kept.
                for (int j = 3125; j >= 1; j /= 5, header++)
                {
                    if (header > end)
                        break;

                    int c = code / j;
                    code -= c * j;
                    if (header >= nStart)
                        switch (c)
                        {
                            case 0:
                                sub[k++] = 'A';
                                break;
                            case 1:
                                sub[k++] = 'C';
                                break;
                            case 2:
                                sub[k++] = 'G';
                                break;
                            case 3:
                                sub[k++] = 'T';
                                break;
                            case 4:
                                sub[k++] = 'N';
                                break;
                        }
                }
            }

            return new string(sub);
        }


        /// <summary>
        /// Get nLen bases of the reverse complement beginning at nStart, cut at the end of the sequence
        /// </summary>
        /// <param name="nStart">the zero-based start position in the reverse complement</param>
        /// <param name="nLen">the number of bases</param>
        /// <returns>the selected bases of the reverse complement</returns>
        public string SubstringR(int nStart, int nLen)
        {
            if (nStart + nLen > RawLength) nLen = RawLength - nStart;
            char[] sub = new char[nLen];
            // Position p of the reverse complement is forward position RawLength - 1 - p, so
            // forward positions end down to begin are read, each complemented. With 10 bases,
            // nStart 2 and nLen 3, that is forward 7, 6, 5.
            int begin = RawLength - nStart - nLen;
            int divh = begin / 6;
            int end = RawLength - nStart - 1;
            int divt = end / 6;
            // Digits are taken from the lowest (code % 5) up, so header starts at the last position
            // of char divt. Positions above end, padding included, are skipped.
            int header = divt * 6 + 5;
            int k = 0;
            int code = Chars[divt] - 31;
            int i, j, c;

            int x;
            for (i = 5; i >= 0 && header >= begin; code /= 5, i--, header--)
            {
                if (header <= end)
                {
                    j = code % 5;
                    switch (j)
                    {
                        case 0:
                            sub[k++] = 'T';
                            break;
                        case 1:
                            sub[k++] = 'G';
                            break;
                        case 2:
                            sub[k++] = 'C';
                            break;
                        case 3:
                            sub[k++] = 'A';
                            break;
                        case 4:
                            sub[k++] = 'N';
                            break;
                    }
                }
            }

            // Earlier chars are read whole from their last digit back, until header passes begin.
            for (x = divt - 1; x >= divh; x--)
            {
                code = Chars[x] - 31;
                for (i = 5; i >= 0 && header >= begin; i--, header--)
                {
                    c = code % 5;
                    switch (c)
                    {
                        case 0:
                            sub[k++] = 'T';
                            break;
                        case 1:
                            sub[k++] = 'G';
                            break;
                        case 2:
                            sub[k++] = 'C';
                            break;
                        case 3:
                            sub[k++] = 'A';
                            break;
                        case 4:
                            sub[k++] = 'N';
                            break;
                    }
                    code /= 5;
                }
            }
            return new string(sub);
        }

        /// <summary>
        /// Transform the whole character sequence of this compacted sequence into a such a compacted sequence
        /// which means a nucleotide sequence of reversing the nucleotide sequence of this compacted sequence
        /// </summary>
        /// <returns>the reversed compacted sequence of the nucleotide sequence of this compacted sequence</returns>
        public CompactString Reverse()
        {
            char[] cs = new char[Chars.Length];
            // Positions are read from the last base down, so base k of the result is base
            // RawLength - 1 - k here, with no complement.
            int header = RawLength - 1;
            int k = 0;
            for (int i = 0; i < Chars.Length; i++)
            {
                int code = 31;
                for (int j = 3125; j >= 1 && k < RawLength; header--, k++, j /= 5)
                {
                    int nCode = GetBasecode(header);
                    code += nCode * j;
                }
                cs[i] = (char)code;
            }
            return new CompactString(cs, RawLength);
        }


        /// <summary>
        /// Transform the whole character sequence of this compacted sequence into a such a compacted sequence
        /// which means a nucleotide sequence of taking reverse complement of the nucleotide sequence of this compacted sequence
        /// </summary>
        /// <returns>the reverse complemented compacted sequence of this compacted sequence</returns>
        public CompactString ReverseComplement()
        {
            char[] cs = new char[Chars.Length];
            int header = RawLength - 1;
            int k = 0;

            for (int i = 0; i < Chars.Length; i++)
            {
                int code = 31;
                for (int j = 3125; j >= 1 && k < RawLength; header--, k++, j /= 5)
                {
                    int nCode = GetBasecode(header);
                    // T (3) becomes A, which is digit 0, so it needs no case.
                    switch (nCode)
                    {
                        case 0:
                            code += 3 * j;
                            break;
                        case 1:
                            code += 2 * j;
                            break;
                        case 2:
                            code += j;
                            break;
                        case 4:
                            code += 4 * j;
                            break;
                    }
                }
                cs[i] = (char)code;
            }
            return new CompactString(cs, RawLength);
        }

        /// <summary>
        /// Get the number of raw length of this compacted sequence
        /// </summary>
        public int Length
        {
            get { return RawLength; }
        }


        /// <summary>
        /// Compute the number of Ns in the compacted sequence and set a number NCount of this
        /// compacted sequence
        /// </summary>
        private void ComputeNCount()
        {
            NCount = 0;
            int count = 0;
            int charLength = Chars.Length;
            for (int i = 0; i < charLength; i++)
            {
                int code = Chars[i] - 31;
                // Only digits below RawLength are counted, so padding never counts as a base.
                for (int j = 3125; j >= 1 && count < RawLength; j /= 5, count++)
                {
                    int c = code / j;
                    if (c == 4)
                        NCount++;
                    code -= c * j;
                }
            }
        }


        /// <summary>
        /// Compare to the 'y' CompactString sequence in this compacted sequence
        /// </summary>
        /// <param name="y">the compacted sequence compared to this compacted sequence</param>
        /// <returns>The value is '0' if this compacted sequence equals to y. 
        /// If this instance is less than the y parameter, the return value is negative.
        /// If this instance is greater than the y parameter, the return value is positive</returns>
        public int CompareTo(CompactString y)
        {
            // The first base is the highest digit, so comparing packed chars in order sorts by
            // bases, A < C < G < T < N. Only this instance's chars are walked, so y must have at
            // least as many, and RawLength is not compared.
            for (int i = 0; i < Chars.Length; i++)
            {
                if (Chars[i] > y.Chars[i]) return 1;
                if (Chars[i] < y.Chars[i]) return -1;
            }
            return 0;
        }
    }


    public class CompactEqualityComparer : IEqualityComparer<CompactString>
    {
        public bool Equals(CompactString x, CompactString y)
        {
            // Equality rests on the packed chars alone, walked over x's length; y must have at
            // least as many.
            for (int i = 0; i < x.Chars.Length; i++)
                if (x.Chars[i] != y.Chars[i]) return false;
            return true;
        }

        public int GetHashCode(CompactString x)
        {
            return x.GetHashCode();
        }
    }

    public class CompactComparer : IComparer<CompactString>
    {
        public int Compare(CompactString x, CompactString y)
        {
            // Same order as CompactString.CompareTo.
            for (int i = 0; i < x.Chars.Length; i++)
            {
                if (x.Chars[i] < y.Chars[i])
                    return -1;
                if (x.Chars[i] > y.Chars[i])
                    return 1;
            }
            return 0;
        }
    }
}
