/*
 * Compares base strings position by position for read matching and correction. Methods ending in
 * Right align the two strings at index 0 and walk forward. Methods ending in Left align them at
 * their last characters and walk backward, so one rule covers either end of a read. Results are a
 * pass or fail, a mismatch count, a weighted mismatch share, the length or text of a shared
 * stretch, or a string rebuilt across a small insertion or deletion. 'B' in a pattern acts as a
 * wildcard where it has a case, and several methods skip 'N' in the child. Signals are strings
 * whose runs were collapsed by StringToSignal, and the Signal, Trim and Indel methods work on runs
 * rather than single positions. No state is shared.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GardaNix.GSLib
{
    public static class Matching
    {
        /// <summary>
        /// (2s - 1) &gt;&gt; 1 equals s - 1 for a shorter length s of at least 1, so the result is
        /// (s - 1) / errorTol, truncated. Example: lengths 21 and 30 with errorTol 4 give 20 / 4 =
        /// 5. An errorTol of 0 throws DivideByZeroException.
        /// </summary>
        public static int ToleranceErrors(int nLen1, int nLen2, int errorTol)
        {
            int shorterLen = nLen1 < nLen2 ? nLen1 : nLen2;
            return ((shorterLen - 1 + shorterLen) >> 1) / errorTol;
        }
        
        /// <summary>
        /// Compares only over the shorter length, so a prefix of the other string passes, and empty
        /// strings pass. Only A, C, G and T in str1 are checked; any other character there matches
        /// anything. Example: "ANG" against "ATGC" returns true.
        /// </summary>
        public static bool MatchRight(string str1, string str2)
        {
            int i = 0;
            int j = 0;

            while (i < str1.Length && j < str2.Length)
            {
                switch (str1[i])
                {
                    case 'A':
                        if (str2[j] != 'A') return false;
                        break;
                    case 'C':
                        if (str2[j] != 'C') return false;
                        break;
                    case 'G':
                        if (str2[j] != 'G') return false;
                        break;
                    case 'T':
                        if (str2[j] != 'T') return false;
                        break;
                }
                i++;
                j++;
            }
           return true;
        }

        /// <summary>
        /// Uses the same test with the strings aligned at their last characters, so a suffix of the
        /// other string passes.
        /// </summary>
        public static bool MatchLeft(string str1, string str2)
        {
            int i = str1.Length - 1;
            int j = str2.Length - 1;

            while (i >= 0 && j >= 0)
            {
                switch (str1[i])
                {
                    case 'A':
                        if (str2[j] != 'A') return false;
                        break;
                    case 'C':
                        if (str2[j] != 'C') return false;
                        break;
                    case 'G':
                        if (str2[j] != 'G') return false;
                        break;
                    case 'T':
                        if (str2[j] != 'T') return false;
                        break;
                }
                i--;
                j--;
            }
            return true;
        }

        /// <summary>
        /// Position i of childpattern weighs childLen - i, and the weights total L(L+1)/2. The
        /// result is the share of that total that fell on compared positions that did not match.
        /// Example: "AGGT" against child "ACGT" matches weights 4 + 2 + 1 = 7 of 10, giving 0.3.
        /// </summary>
        public static double MatchChildRightWeighted(string matchpattern, string childpattern)
        {
            int nWeight = childpattern.Length;
            int nTotalWeight = nWeight * (nWeight + 1) / 2;
            int nMatchWeight = 0;

            int i = 0;

            while (i < matchpattern.Length && i < childpattern.Length)
            {
                bool bMatch = true;
                // 'B' always matches. A pattern 'N' matches any child letter except 'N'.
                // Characters without a case leave bMatch true.
                switch (matchpattern[i])
                {
                    case 'A':
                        if (childpattern[i] != 'A') bMatch = false;
                        break;

                    case 'B':
                        break;

                    case 'C':
                        if (childpattern[i] != 'C') bMatch = false;
                        break;

                    case 'G':
                        if (childpattern[i] != 'G') bMatch = false;
                        break;

                    case 'N':
                        if (childpattern[i] == 'N') bMatch = false;
                        break;

                    case 'T':
                        if (childpattern[i] != 'T') bMatch = false;
                        break;
                }

                if (bMatch) nMatchWeight += nWeight;
                i++;
                nWeight--;
            }

            // Leftover weight belongs to child positions the pattern never reached, and
            // subtracting it keeps them out of the mismatch share. Example: a two-letter pattern
            // against a four-letter child removes 2 + 1 = 3. An empty child gives 0 / 0, which is
            // NaN.
            int nSubtract = nWeight * (nWeight + 1) / 2;
            return (double)(nTotalWeight - nMatchWeight - nSubtract) / nTotalWeight;
        }

        /// <summary>
        /// Mirrors MatchChildRightWeighted from the end: the child's last character weighs
        /// childLen, and the weights fall toward its start.
        /// </summary>
        public static double MatchChildLeftWeighted(string matchpattern, string childpattern)
        {
            int nWeight = childpattern.Length;
            int nTotalWeight = nWeight * (nWeight + 1) / 2;
            int nMatchWeight = 0;

            int i = matchpattern.Length - 1;
            int j = childpattern.Length - 1;
            
            while (i >= 0 && j >= 0)
            {
                bool bMatch = true;
                switch (matchpattern[i])
                {
                    case 'A':
                        if (childpattern[j] != 'A') bMatch = false;
                        break;

                    case 'B':
                        break;

                    case 'C':
                        if (childpattern[j] != 'C') bMatch = false;
                        break;

                    case 'G':
                        if (childpattern[j] != 'G') bMatch = false;
                        break;

                    case 'N':
                        if (childpattern[j] == 'N') bMatch = false;
                        break;

                    case 'T':
                        if (childpattern[j] != 'T') bMatch = false;
                        break;
                }

                if (bMatch) nMatchWeight += nWeight;
                i--;
                j--;
                nWeight--;
            }

            int nSubtract = nWeight * (nWeight + 1) / 2;
            return (double)(nTotalWeight - nMatchWeight - nSubtract) / nTotalWeight;
        }

        /// <summary>
        /// Indexes childpattern at every matchpattern position, so a shorter child throws
        /// IndexOutOfRangeException. Returns false once the count passes threshold. A threshold of
        /// 0 needs exact A, C, G and T agreement and no child 'N' under a pattern 'N'.
        /// </summary>
        public static bool MatchRead(string matchpattern, string childpattern, int threshold)
        {
            int nDifference = 0;

            for(int i = 0; i < matchpattern.Length; i++)
            {
                switch (matchpattern[i])
                {
                    case 'A':
                        if (childpattern[i] != 'A') nDifference++;
                        break;

                    case 'B':
                        break;

                    case 'C':
                        if (childpattern[i] != 'C') nDifference++;
                        break;

                    case 'G':
                        if (childpattern[i] != 'G') nDifference++;
                        break;

                    case 'N':
                        if (childpattern[i] == 'N') nDifference++;
                        break;

                    case 'T':
                        if (childpattern[i] != 'T') nDifference++;
                        break;
                }

                if (nDifference > threshold) return false;
            }

            return true;
        }

        /// <summary>
        /// Counts mismatches over the shorter length. Positions where the child has 'N' are
        /// skipped, and pattern letters other than A, C, G and T never count. Example: pattern
        /// "ACGT" against child "ANGA" gives 1, from the final T against A.
        /// </summary>
        public static int MatchChildRight(string matchpattern, string childpattern)
        {
            int nDifference = 0;

            int i = 0;

            while (i < matchpattern.Length && i < childpattern.Length)
            {
                if(childpattern[i] != 'N')
                    switch (matchpattern[i])
                    {
                        case 'A':
                            if (childpattern[i] != 'A') nDifference++;
                            break;

                        case 'B':
                            break;

                        case 'C':
                            if (childpattern[i] != 'C') nDifference++;
                            break;

                        case 'G':
                            if (childpattern[i] != 'G') nDifference++;
                            break;

                        case 'T':
                            if (childpattern[i] != 'T') nDifference++;
                            break;
                    }
                
                i++;
            }

            return nDifference;
        }

        /// <summary>
        /// Mirrors MatchChildRight, aligned at the last characters.
        /// </summary>
        public static int MatchChildLeft(string matchpattern, string childpattern)
        {
            int nDifference = 0;

            int i = matchpattern.Length - 1;
            int j = childpattern.Length - 1;

            while (i >= 0 && j >= 0)
            {
                if (childpattern[j] != 'N')
                    switch (matchpattern[i])
                    {
                        case 'A':
                            if (childpattern[j] != 'A') nDifference++;
                            break;

                        case 'B':
                            break;

                        case 'C':
                            if (childpattern[j] != 'C') nDifference++;
                            break;

                        case 'G':
                            if (childpattern[j] != 'G') nDifference++;
                            break;

                        case 'T':
                            if (childpattern[j] != 'T') nDifference++;
                            break;
                    }

                i--;
                j--;
            }

            return nDifference;
        }

        /// <summary>
        /// Counts leading positions where the child is 'N' or equals the pattern letter, and stops
        /// at the first other one. Pattern 'B' gets no wildcard treatment here. Example: "ACGT"
        /// against "ANGA" gives 3.
        /// </summary>
        public static int CommonChildRight(string matchpattern, string childpattern)
        {
            int nCommon = 0;

            int i = 0;

            while (i < matchpattern.Length && i < childpattern.Length)
            {
                if (childpattern[i] != 'N' && matchpattern[i] != childpattern[i])
                    break;

                i++;
                nCommon++;
            }

            return nCommon;
        }

        /// <summary>
        /// Example: "ACGT" against "AGT" matches T and G from the end, then stops at C against A,
        /// giving 2.
        /// </summary>
        public static int CommonChildLeft(string matchpattern, string childpattern)
        {
            int nCommon = 0;

            int i = matchpattern.Length - 1;
            int j = childpattern.Length - 1;

            while (i >= 0 && j >= 0)
            {
                if (childpattern[j] != 'N' && matchpattern[i] != childpattern[j])
                    break;

                i--;
                j--;
                nCommon++;
            }

            return nCommon;
        }

        /// <summary>
        /// Indexes common by pattern positions, so common must be at least as long as pattern.
        /// Letters in common other than A, C, G and T, 'B' included, accept any pattern letter.
        /// </summary>
        public static bool MatchCommonRight(string common, string pattern)
        {
            int i = 0;
            for (int j = 0; j < pattern.Length; j++)
            {
                switch (common[i])
                {
                    case 'A':
                        if (pattern[j] != 'A') return false;
                        break;

                    case 'B':
                        break;

                    case 'C':
                        if (pattern[j] != 'C') return false;
                        break;

                    case 'G':
                        if (pattern[j] != 'G') return false;
                        break;

                    case 'T':
                        if (pattern[j] != 'T') return false;
                        break;
                }

                i++;
            }

            return true;
        }

        /// <summary>
        /// Mirrors MatchCommonRight, aligned at the last characters; common must again be at least
        /// as long as pattern.
        /// </summary>
        public static bool MatchCommonLeft(string common, string pattern)
        {
            int i = common.Length - 1;
            for (int j = pattern.Length - 1; j >= 0; j--)
            {
                switch (common[i])
                {
                    case 'A':
                        if (pattern[j] != 'A') return false;
                        break;

                    case 'B':
                        break;

                    case 'C':
                        if (pattern[j] != 'C') return false;
                        break;

                    case 'G':
                        if (pattern[j] != 'G') return false;
                        break;

                    case 'T':
                        if (pattern[j] != 'T') return false;
                        break;
                }

                i--;
            }

            return true;
        }

        /// <summary>
        /// Skips the first shift characters of read and aligns the rest with child's start.
        /// Example: shift 2, read "ACGTA" and child "GTAC" compare G, T and A, returning true. A
        /// shift at or past read's length compares nothing and returns true; a negative shift
        /// throws unless child is empty.
        /// </summary>
        public static bool MatchCorrectedRight(int shift, string read, string child)
        {
            int i = shift;
            int j = 0;
            while (i < read.Length && j < child.Length)
            {
                switch (read[i])
                {
                    case 'A':
                        if (child[j] != 'A') return false;
                        break;
                    case 'C':
                        if (child[j] != 'C') return false;
                        break;
                    case 'G':
                        if (child[j] != 'G') return false;
                        break;
                    case 'T':
                        if (child[j] != 'T') return false;
                        break;
                }
                i++;
                j++;
            }
            return true;
        }

        /// <summary>
        /// Drops the last shift characters of read and aligns what remains with child's end.
        /// </summary>
        public static bool MatchCorrectedLeft(int shift, string read, string child)
        {
            int i = read.Length - 1 - shift;
            int j = child.Length - 1;
            while (i >= 0 && j >= 0)
            {
                switch (read[i])
                {
                    case 'A':
                        if (child[j] != 'A') return false;
                        break;
                    case 'C':
                        if (child[j] != 'C') return false;
                        break;
                    case 'G':
                        if (child[j] != 'G') return false;
                        break;
                    case 'T':
                        if (child[j] != 'T') return false;
                        break;
                }
                i--;
                j--;
            }
            return true;
        }

        /// <summary>
        /// Returns strA's part of the longest common prefix; "ACGA" and "ACTA" give "AC".
        /// </summary>
        public static string StringCommonRight(string strA, string strB)
        {
            int i = 0;

            for (; i < strA.Length && i < strB.Length; i++)
            {
                if (strA[i] != strB[i]) break;
            }

            return strA.Substring(0, i);
        }

        /// <summary>
        /// i stops at the last mismatch or at -1, so Substring(i + 1) is the shared suffix.
        /// Example: "GATTACA" and "TACA" stop at i = 2 and return "TACA". Strings with no shared
        /// suffix give "".
        /// </summary>
        public static string StringCommonLeft(string strA, string strB)
        {
            int i = strA.Length - 1;

            for (int j = strB.Length - 1; i >= 0 && j >= 0; i--, j--)
            {
                if (strA[i] != strB[j]) break;
            }

            return strA.Substring(i + 1);
        }

        /// <summary>
        /// Returns the first index where the strings differ, or -1 when they are equal or the
        /// shorter is a prefix of the longer.
        /// </summary>
        public static int StringDifferentRight(string strA, string strB)
        {
            int k = -1;
            for (int i = 0; i < strA.Length && i < strB.Length; i++)
            {
                if (strA[i] != strB[i])
                {
                    k = i;
                    break;
                }
            }
            return k;
        }

        /// <summary>
        /// Consumes the runs named by commonSig, except its last letter, from both strings in step.
        /// Returns null if any run pair differs by more than one or the total offset exceeds two.
        /// Otherwise it keeps matchStr up to its consumed point, then childStr from its own
        /// consumed point. Example: commonSig "ACG", matchStr "AACCGT" and childStr "ACCCGA" pair
        /// runs 2 with 1 and 2 with 3, reach i = j = 4, and return "AACCGA".
        /// </summary>
        public static string IndelExpandRight(string commonSig, string matchStr, string childStr)
        {
            // An empty signal leaves nothing to align, so the child comes back unchanged.
            if (commonSig.Length == 0) return childStr;

            int i = 0;
            int j = 0;
            StringBuilder sb = new StringBuilder();

            for (int k = 0; k < commonSig.Length - 1; k++)
            {

                int nCountI = 0;
                int nCountJ = 0;

                // A run can be zero long in either string when the current letter is absent there;
                // the difference test still applies.
                while (i <= matchStr.Length - 1 && matchStr[i] == commonSig[k]) { i++; nCountI++; }
                while (j <= childStr.Length - 1 && childStr[j] == commonSig[k]) { j++; nCountJ++; }

                int nDiff = nCountI - nCountJ;

                if (nDiff > 1 || nDiff < -1) return null;
            }

            int nIndelLen = i - j;
            if (nIndelLen > 2 || nIndelLen < -2) return null;

            sb.Append(matchStr.Substring(0, i));
            if (j < childStr.Length - 1) sb.Append(childStr.Substring(j));
            while (sb.Length < childStr.Length) sb.Append('N');
            if (sb.Length > childStr.Length) sb.Remove(childStr.Length, sb.Length - childStr.Length);

            return sb.ToString();
        }

        /// <summary>
        /// Mirrors IndelExpandRight from the ends. Runs are consumed backward for each signal
        /// letter except the first, then childStr's unconsumed head goes before matchStr's consumed
        /// tail. Any 'N' padding or trimming happens at the front.
        /// </summary>
        public static string IndelExpandLeft(string commonSig, string matchStr, string childStr)
        {
            if (commonSig.Length == 0) return childStr;

            StringBuilder sb = new StringBuilder();

            int i = matchStr.Length - 1;
            int j = childStr.Length - 1;

            for (int t = commonSig.Length - 1; t > 0; t--)
            {
                int nCountI = 0;
                int nCountJ = 0;
                while (i >= 0 && matchStr[i] == commonSig[t]) { i--; nCountI++; }
                while (j >= 0 && childStr[j] == commonSig[t]) { j--; nCountJ++; }

                int nDiff = nCountI - nCountJ;
                if (nDiff > 1 || nDiff < -1) return null;
            }

            // i and j are the last unconsumed indexes, so i - j is the offset between the strings.
            // More than two positions either way returns null.
            int nIndelLen = i - j;
            if (nIndelLen > 2 || nIndelLen < -2) return null;

            if (j > 0) sb.Append(childStr.Substring(0, j + 1));
            sb.Append(matchStr.Substring(i + 1));
            while (sb.Length < childStr.Length) sb.Insert(0, 'N');
            if (sb.Length > childStr.Length) sb.Remove(0, sb.Length - childStr.Length);

            return sb.ToString();
        }

        /// <summary>
        /// Collapses each run of a repeated character to one, so "AACCCGT" becomes "ACGT". The
        /// comparison is case-sensitive, and an empty input returns "".
        /// </summary>
        public static string StringToSignal(string sequence)
        {
            if (sequence.Length == 0) return "";
            StringBuilder sb = new StringBuilder();
            sb.Append(sequence[0]);
            for (int i = 1; i < sequence.Length; i++)
            {
                if (sequence[i] == sequence[i - 1]) continue;
                sb.Append(sequence[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns how many leading positions agree ("ACGT" against "ACTT" gives 2). Characters
        /// other than A, C, G and T in refSignal neither count nor stop the scan.
        /// </summary>
        public static int SignalMatchingRight(string refSignal, string newSignal)
        {
            int matches = 0;

            int i = 0;
            int j = 0;

            while (i < refSignal.Length && j < newSignal.Length)
            {
                switch (refSignal[i])
                {
                    case 'A':
                        if (newSignal[j] != 'A') return matches;
                        matches++;
                        break;

                    case 'C':
                        if (newSignal[j] != 'C') return matches;
                        matches++;
                        break;

                    case 'G':
                        if (newSignal[j] != 'G') return matches;
                        matches++;
                        break;

                    case 'T':
                        if (newSignal[j] != 'T') return matches;
                        matches++;
                        break;
                }
                i++;
                j++;
            }
            return matches;
        }

        /// <summary>
        /// Mirrors SignalMatchingRight, aligned at the last characters; "ACGT" against "GGT" gives
        /// 2.
        /// </summary>
        public static int SignalMatchingLeft(string refSignal, string newSignal)
        {
            int matches = 0;

            int i = refSignal.Length - 1;
            int j = newSignal.Length - 1;

            while (i >= 0 && j >= 0)
            {
                switch (refSignal[i])
                {
                    case 'A':
                        if (newSignal[j] != 'A') return matches;
                        matches++;
                        break;

                    case 'C':
                        if (newSignal[j] != 'C') return matches;
                        matches++;
                        break;

                    case 'G':
                        if (newSignal[j] != 'G') return matches;
                        matches++;
                        break;

                    case 'T':
                        if (newSignal[j] != 'T') return matches;
                        matches++;
                        break;
                }
                i--;
                j--;
            }
            return matches;
        }

        /// <summary>
        /// Counts run boundaries from the front and cuts at the boundary where the count reaches
        /// trimSignals, which drops that many leading runs. Example: 2 with "AACGG" finds
        /// boundaries at indexes 2 and 3 and returns "GG". A string with trimSignals runs or fewer
        /// returns "", and a zero or negative count leaves it unchanged.
        /// </summary>
        public static string TrimSignalsHead(int trimSignals, string readStr)
        {
            if (trimSignals <= 0) return readStr;

            int k = 0;
            for (int i = 1; i < readStr.Length; i++)
            {
                if (readStr[i] == readStr[i - 1]) continue;              

                k++;
                if (k == trimSignals) return readStr.Substring(i);
            }
            return "";
        }

        /// <summary>
        /// Counts boundaries from the back and drops that many trailing runs. Example: 2 with
        /// "AACGG" skips the G pair, counts C then A, and returns "AA".
        /// </summary>
        public static string TrimSignalsTail(int trimSignals, string readStr)
        {
            if (trimSignals <= 0) return readStr;

            int k = 0;
            for (int i = readStr.Length - 2; i >= 0; i--)
            {
                if (readStr[i] == readStr[i+1]) continue;

                k++;
                if (k == trimSignals) return readStr.Substring(0, i + 1);
            }
            return "";
        }



    }


}
