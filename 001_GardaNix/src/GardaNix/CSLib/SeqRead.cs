/*
 * Wraps a packed CompactString with an XStrand marker and presents it as a read whose orientation
 * depends on that marker. Each text or code accessor checks the strand and, for XStrand.Greater,
 * forwards to the R-suffixed CompactString method with the same arguments; otherwise it forwards
 * to the plain method. Length and NCount pass through without the strand check. One constructor
 * takes a given CompactString and strand; the other builds a CompactString from text with a
 * Neutral strand.
 */
using System;

namespace GardaNix.CSLib
{
    public class SeqRead
    {
        CompactString cs;
        /// <summary>
        /// Only XStrand.Greater changes behaviour. Any other value, Neutral included, selects the
        /// plain CompactString accessors in every method below.
        /// </summary>
        XStrand strand;
        /// <summary>
        /// Stores both arguments as given, with no check on either.
        /// </summary>
        public SeqRead(CompactString csRef, XStrand strandDir)
        {
            cs = csRef;
            strand = strandDir;
        }

        /// <summary>
        /// With the strand fixed at Neutral, a read built from text always uses the plain
        /// accessors.
        /// </summary>
        public SeqRead(string readStr)
        {
            cs = new CompactString(readStr);
            strand = XStrand.Neutral;
        }

        public override string ToString()
        {
            if (strand == XStrand.Greater)
            {
                return new string(cs.ToCharArrayR());
            }
            else
            {
                return new string(cs.ToCharArray());
            }
        }

        public Int64 HeadCode(int nCodeLen)
        {
            if (strand == XStrand.Greater)
            {
                return cs.HeadCodeR(nCodeLen);
            }
            else
            {
                return cs.HeadCode(nCodeLen);
            }
        }

        public Int64 TailCode(int nCodeLen)
        {
            if (strand == XStrand.Greater)
            {
                return cs.TailCodeR(nCodeLen);
            }
            else
            {
                return cs.TailCode(nCodeLen);
            }
        }

        public string Head(int nLength)
        {
            if (strand == XStrand.Greater)
            {
                return cs.HeadR(nLength);
            }
            else
            {
                return cs.Head(nLength);
            }
        }

        public string Tail(int nLength)
        {
            if (strand == XStrand.Greater)
            {
                return cs.TailR(nLength);
            }
            else
            {
                return cs.Tail(nLength);
            }
        }

        public char[] HeadArray(int nLength)
        {
            if (strand == XStrand.Greater)
            {
                return cs.HeadArrayR(nLength);
            }
            else
            {
                return cs.HeadArray(nLength);
            }
        }

        public char[] TailArray(int nLength)
        {
            if (strand == XStrand.Greater)
            {
                return cs.TailArrayR(nLength);
            }
            else
            {
                return cs.TailArray(nLength);
            }
        }

        public string Substring(int nStart, int nLen)
        {
            if (strand == XStrand.Greater)
            {
                return cs.SubstringR(nStart, nLen);
            }
            else
            {
                return cs.Substring(nStart, nLen);
            }
        }

        public string Substring(int nStart)
        {
            if (strand == XStrand.Greater)
            {
                return cs.SubstringR(nStart);
            }
            else
            {
                return cs.Substring(nStart);
            }
        }

        /// <summary>
        /// Length and NCount ignore the strand and report the wrapped values directly.
        /// </summary>
        public int Length
        {
            get { return cs.Length; }
        }

        public int NCount
        {
            get { return cs.NCount; }
        }

 

    }


}
