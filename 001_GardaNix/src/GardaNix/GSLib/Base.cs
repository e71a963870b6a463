/*
 * Tallies how many times each of A, C, G and T was seen at one position and tracks which base
 * leads. stat holds the four counts in A, C, G, T order, total holds their sum, and select holds
 * the leading index, stored as that index minus 4 when another base ties it. AddBase and
 * SubtractBase map a character to an index and route to IncreaseBase or DecreaseBase, which keep
 * select current; DecreaseBase and Join rebuild it through NewMaxIndex. The predicates, ToChar,
 * ToString and Nucleotides read select back through the same plus-4 decoding, so they rely on it
 * being kept up to date.
 */
using System.Collections.Generic;

namespace GardaNix.GSLib
{
    public class Base
    {
        /// <summary>
        /// Sum of every count added; the char constructor sets it even for a character it does not
        /// count.
        /// </summary>
        public int total;
        /// <summary>
        /// Index 0 to 3 of the leading base, or that index minus 4 (range -4 to -1) when another
        /// base has the same count; MaxIndex decodes it back. A new Base starts at 0, meaning A.
        /// </summary>
        public int select;
        /// <summary>
        /// Counts for A, C, G and T at indexes 0 to 3.
        /// </summary>
        public int[] stat = new int[4];

        public Base () {}

        /// <summary>
        /// A character other than A, C, G or T still sets total to repetition but leaves all four
        /// counts at zero and select at 0.
        /// </summary>
        public Base (char ch, int repetition)
        {
            total = repetition;
            switch (ch) {
                case 'A':
                    stat [0] = repetition;
                    select = 0;
                    break;
                case 'C':
                    stat [1] = repetition;
                    select = 1;
                    break;
                case 'G':
                    stat [2] = repetition;
                    select = 2;
                    break;
                case 'T':
                    stat [3] = repetition;
                    select = 3;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the counts element by element into this instance's own array, so later changes to
        /// either Base leave the other alone.
        /// </summary>
        public Base (Base other)
        {
            total = other.total;
            select = other.select;
            stat [0] = other.stat [0];
            stat [1] = other.stat [1];
            stat [2] = other.stat [2];
            stat [3] = other.stat [3];
        }

        /// <summary>
        /// A zero count returns before anything changes. The leader is read after the add: if the
        /// raised base is already the leader, select becomes its plain index, clearing any tie
        /// mark; if it now exceeds the leader it takes over; if it only equals it, the old leader
        /// stays but is marked as tied. Example: A=3, C=2, select 0; adding one C gives C=3, equal
        /// to A, so select becomes 0 - 4 = -4, which still decodes to A.
        /// </summary>
        void IncreaseBase (int nIndex, int count)
        {
            if (count == 0) {
                return;
            }

            total += count;
            stat [nIndex] += count;

            int maxIndex = MaxIndex ();

            if (nIndex == maxIndex) {
                select = maxIndex;
                return;
            }//change select only when nIndex new max

            if (stat [nIndex] > stat [maxIndex]) { 
                select = nIndex;
                return;
            }//set select to new index only when value of nIndex greater than current maximum 

            if (stat [nIndex] == stat [maxIndex]) {  
                select = maxIndex - 4;
            }//set select to -4+x, x is maxIndex to be current selection
        }

        /// <summary>
        /// Any character other than uppercase A, C, G or T reads as 0.
        /// </summary>
        public int GetNuclotideCount (char N) 
        {
            switch(N) {
                case 'A':
                    return stat[0];
                case 'C':
                    return stat[1];
                case 'G':
                    return stat[2];
                case 'T':
                    return stat[3];
                default:
                    return 0;
            }     
        }

        /// <summary>
        /// Counts can fall in any pattern here, so the leader is recomputed from all four counts
        /// instead of being patched as IncreaseBase does.
        /// </summary>
        void DecreaseBase (int nIndex, int count)
        {
            total -= count;
            stat [nIndex] -= count;
            NewMaxIndex ();
        }

        /// <summary>
        /// False when the leader is tied or fewer than two observations were counted.
        /// </summary>
        public bool IsBold ()
        {
            if (select < 0) {return false;}
            if (total < 2) {return false;}

            return true;
        }

        /// <summary>
        /// True whenever the leader is not tied; how large the other counts are does not matter.
        /// </summary>
        public bool Monochroic ()
        {
            if (select < 0) {return false;}

            return true;
        }

        /// <summary>
        /// Uses the Colors threshold instead of the tie mark, so a tie between small counts still
        /// passes: A=3, C=3 gives a threshold of 5, no base above it, Colors returns 1 and this
        /// returns true while Monochroic returns false.
        /// </summary>
        public bool MonochroicComplex ()
        {
            int cNuclotides = Colors ();

            if (cNuclotides == 1) {return true;}
            else {return false;}
        }

        /// <summary>
        /// Puts the decoded leader first, then adds each other base whose count is strictly above
        /// max(total / 5, 5), in A, C, G, T order. Example: A=25, G=9, C=6 gives total 40 and
        /// threshold 8, so the result is A then G.
        /// </summary>
        public List<char> Nucleotides ()
        {
            List<char> glyphs = new List<char> ();
            int nIndex = (select >= 0) ? (select) : (4 + select);

            switch (nIndex) {
                case 0:
                    glyphs.Add ('A');
                    break;
                case 1:
                    glyphs.Add ('C');
                    break;
                case 2:
                    glyphs.Add ('G');
                    break;
                case 3:
                    glyphs.Add ('T');
                    break;
                default:
                    break;
            }

            // With the floor of 5, a second base needs at least 6 counts at any coverage; total 12
            // gives 2, raised to 5.
            int count = total / 5;
            if (count < 5) {
                count = 5;
            }

            if ((nIndex != 0) && stat [0] > count) {
                glyphs.Add ('A');
            }

            if ((nIndex != 1) && stat [1] > count) {
                glyphs.Add ('C');
            }

            if ((nIndex != 2) && stat [2] > count) {
                glyphs.Add ('G');
            }

            if ((nIndex != 3) && stat [3] > count) {
                glyphs.Add ('T');
            }

            return glyphs;
        }

        /// <summary>
        /// Counts bases strictly above the same max(total / 5, 5) threshold that Nucleotides uses,
        /// but the leader gets no exemption here. Zero qualifying bases is reported as 1, so the
        /// result is always between 1 and 4.
        /// </summary>
        public int Colors()
        {
            int nSelected = 0;

            int cMin = total / 5;
            if (cMin < 5) {
                cMin = 5;
            }

            if (stat [0] > cMin) {
                nSelected++;
            }

            if (stat [1] > cMin) {
                nSelected++;
            }

            if (stat [2] > cMin) {
                nSelected++;
            }

            if (stat [3] > cMin) {
                nSelected++;
            }

            if (nSelected == 0) {
                nSelected = 1;
            }

            return nSelected;
        }

        /// <summary>
        /// Scans A to T and keeps the first index holding the largest count; memberCount restarts
        /// at each new maximum and rises at each equal one. Because select is reset to 0 first,
        /// MaxIndex in the tie branches returns an earlier index, so a tie never moves select.
        /// Example: counts 2, 5, 5, 1 leave select at 1 with memberCount 2, giving 1 - 4 = -3.
        /// All-zero counts give -4, which decodes to A.
        /// </summary>
        public void NewMaxIndex ()
        {
            select = 0;
            int maxValue = stat [0];
            int memberCount = 1;
          
            if (stat [1] > maxValue) {
                maxValue = stat [1];
                select = 1;
                memberCount = 1;
            } else if (stat [1] == maxValue) {
                if (MaxIndex () == 1) {
                    select = 1;
                }
                memberCount++;
            } 

            if (stat [2] > maxValue) {
                maxValue = stat [2];
                select = 2;
                memberCount = 1;
            } else if (stat [2] == maxValue) {
                if (MaxIndex () == 2) {
                    select = 2;
                }
                memberCount++;
            }

            if (stat [3] > maxValue) {
                maxValue = stat [3];
                select = 3;
                memberCount = 1;
            } else if (stat [3] == maxValue) {
                if (MaxIndex () == 3) {
                    select = 3;
                }
                memberCount++;
            }

            if (memberCount > 1) {
                select -= 4;
            }
        }

        /// <summary>
        /// Undoes the tie mark: -3 gives 1 (C), while 0 to 3 pass through unchanged.
        /// </summary>
        public int MaxIndex ()
        {
            if (select < 0) { 
                return 4 + select;
            } else {
                return select;
            }
        }

        /// <summary>
        /// True when no other base's count exceeds the decoded leader's count, that is when select
        /// agrees with stat.
        /// </summary>
        private bool ValueCheck ()
        {
            int nIndex = MaxIndex ();

            if (nIndex != 0) {
                if (stat [0] > stat [nIndex]) {
                    return false;
                }
            }

            if (nIndex != 1) {
                if (stat [1] > stat [nIndex]) {return false;}
            }

            if (nIndex != 2) {
                if (stat [2] > stat [nIndex]) {return false;}
            }

            if (nIndex != 3) {
                if (stat [3] > stat [nIndex]) {return false;}
            }

            return true;
        }

        /// <summary>
        /// Characters other than uppercase A, C, G and T, including lowercase, are ignored and
        /// leave total unchanged.
        /// </summary>
        public void AddBase (char ch, int repetition)
        {
            switch (ch) {
                case 'A':
                    IncreaseBase (0, repetition);
                    break;
                case 'C':
                    IncreaseBase (1, repetition);
                    break;
                case 'G':
                    IncreaseBase (2, repetition);
                    break;
                case 'T':
                    IncreaseBase (3, repetition);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Characters outside A, C, G, T fall through the switch and change nothing.
        /// </summary>
        public void SubtractBase (char ch, int repetition)
        {
            switch (ch) {
                case 'A':
                    DecreaseBase (0, repetition);
                    break;
                case 'C':
                    DecreaseBase (1, repetition);
                    break;
                case 'G':
                    DecreaseBase (2, repetition);
                    break;
                case 'T':
                    DecreaseBase (3, repetition);
                    break;
            }
        }

        /// <summary>
        /// Count of the decoded leader, so a tied Base reports the shared top count.
        /// </summary>
        public int Count {
            get {
                return stat [MaxIndex ()];
            }
        }

        /// <summary>
        /// Requires an untied leader holding a strict majority: threshold total / 2 + 1 is 4 for
        /// total 7 and 5 for total 8. A total of 1 is rejected before the test.
        /// </summary>
        public bool IsDominant ()
        {
            if (select < 0) {
                return false;
            }

            if (total == 1) {return false;}

            int threshold = total / 2 + 1;
            if (stat [select] >= threshold) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the same test as IsBold: an untied leader over a total of at least two.
        /// </summary>
        public bool IsClean ()
        {
            if (select < 0) {
                return false;
            }

            if (total < 2) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Also false when the leader was seen exactly once; a tied leader fails first, so Count
        /// here is always the untied leader's own count.
        /// </summary>
        public bool IsDeterminant ()
        {
            if (select < 0) {
                return false;
            } 
            if (Count == 1) {return false;}

            return true;
        }

        /// <summary>
        /// Same test as IsBold and IsClean.
        /// </summary>
        public bool IsProven ()
        {
            if (select < 0) {return false;}
            if (total < 2) {return false;}

            return true;
        }

        /// <summary>
        /// Gives N when index 0 was chosen with no A counted, which is the state of a new or
        /// emptied Base; the other indexes return their base without checking its count.
        /// </summary>
        public char ToChar ()
        {
            int index = (select >= 0) ? select : (4 + select);
            switch (index) {
                case 0:
                    if (stat [0] > 0) {
                        return 'A';
                    } else {
                        return 'N';
                    }
                case 1:
                    return 'C';
                case 2:
                    return 'G';
                case 3:
                    return 'T';
                default:
                    return 'N';
            }
        }

        /// <summary>
        /// Unlike ToChar, never returns N: an empty Base reads as A.
        /// </summary>
        public char ToCharACGT ()
        {
            int index = (select >= 0) ? select : (4 + select);
            switch (index) {
                case 0:
                    return 'A'; 
                case 1:
                    return 'C';
                case 2:
                    return 'G';
                case 3:
                    return 'T';
                default:
                    return 'A';
            }
        }

        /// <summary>
        /// Same mapping as ToChar, returned as a string.
        /// </summary>
        public override string ToString ()
        {
            int index = (select >= 0) ? select : (4 + select);

            switch (index) {
                case 0:
                    if (stat [0] > 0) {
                        return "A";
                    } else {
                        return "N";
                    }
                case 1:
                    return "C";
                case 2:
                    return "G";
                case 3:
                    return "T";
                default:
                    return "N";
            }
        }

        /// <summary>
        /// Builds a fresh Base through the empty constructor, so the copy owns its own stat array.
        /// </summary>
        public Base Clone ()
        {    
            Base clone = new Base ();

            clone.select = select;
            clone.total = total;
            clone.stat [0] = stat [0];
            clone.stat [1] = stat [1];
            clone.stat [2] = stat [2];
            clone.stat [3] = stat [3];

            return clone;
        }

        /// <summary>
        /// Adds every count of augend, then recomputes the leader from the summed counts, since
        /// neither side's select holds for the sum.
        /// </summary>
        public void Join (Base augend)
        {
            total += augend.total;

            stat [0] += augend.stat [0];
            stat [1] += augend.stat [1];
            stat [2] += augend.stat [2];
            stat [3] += augend.stat [3];
            NewMaxIndex (); 

        }
    }
}
