/*
 * Keeps a consensus sequence as a doubly linked list of Base columns and piles aligned strings
 * onto it. A string is laid from the head at a column offset or right-aligned from the tail; each
 * character is added to its column with a repetition weight, and new columns are created when the
 * string runs past an end. extendPosLeft and extendPosRight place the first and last columns in an
 * outer position frame, and InsertRead*, Extend*, Remove*, ConcatRight/ConcatLeft and the string
 * AddBasesFrom* overloads move them as columns come and go. The read side walks columns from one
 * end while a Base test holds and turns the passed columns into text with ToChar, sometimes giving
 * one string per nucleotide at an ambiguous column. Most walks dereference nodes without range
 * checks, so the offsets and lengths passed in must fit the current Length.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GardaNix.GSLib
{
    public class OverlapString
    {
        /// <summary>
        /// The columns, first to last. The field is public, so callers may read or edit it
        /// directly, and the LinkedList constructor installs a caller's list as it is.
        /// </summary>
        public LinkedList<Base> linkBase;
        
        /// <summary>
        /// Frame position of the last column, as used by InsertReadToSequenceRight. It starts at 0
        /// unless the (string, left, right) constructor or Clone sets it.
        /// </summary>
        public int extendPosRight;
        /// <summary>
        /// Frame position of the first column, as used by InsertReadToSequenceLeft. It starts at 0
        /// unless the (string, left, right) constructor or Clone sets it.
        /// </summary>
        public int extendPosLeft;
        /// <summary>
        /// Starts with one empty Base column rather than an empty list; Clone depends on replacing
        /// that list.
        /// </summary>
        public OverlapString()
        {
            linkBase = new LinkedList<Base>();
            linkBase.AddLast(new Base());
        }
        /// <summary>
        /// One column per character with weight 1; the frame positions stay 0.
        /// </summary>
        public OverlapString(string sentence)
        {
            BuildLinkedlist(sentence, 1);
        }
        /// <summary>
        /// Seeds the columns from the sentence and sets the frame positions that the Insert methods
        /// treat as the positions of the first and last column.
        /// </summary>
        public OverlapString(string sentence, int left, int right)
        {
            // Every base enters with a weight of 1000000, so single reads cannot outvote it.
            BuildLinkedlist(sentence, 1000000);
            extendPosRight = right;
            extendPosLeft = left;
        }

        /// <summary>
        /// Replaces any existing list with one fresh column per character, each seeded with the
        /// given copies.
        /// </summary>
        private void BuildLinkedlist(string sentence, int copies)
        {
            linkBase = new LinkedList<Base>();
            for (int i = 0; i < sentence.Length; i++)
            {
                linkBase.AddLast(new Base(sentence[i], copies));
            }
        }
        /// <summary>
        /// Gives the same list as BuildLinkedlist(sentence, repetition), without setting the frame
        /// positions.
        /// </summary>
        public OverlapString(string sentence, int repetition)
        {
            linkBase = new LinkedList<Base>();
            for (int i = 0; i < sentence.Length; i++)
            {
                linkBase.AddLast(new Base(sentence[i], repetition));
            }
        }
        /// <summary>
        /// nLen empty columns; zero or a negative nLen gives an empty list.
        /// </summary>
        public OverlapString(int nLen)
        {
            linkBase = new LinkedList<Base>();
            for (int i = 0; i < nLen; i++)
            {
                linkBase.AddLast(new Base());
            }
        }
        /// <summary>
        /// Wraps the given LinkedList object itself, so edits made through either reference change
        /// the same list; the frame positions start at 0.
        /// </summary>
        public OverlapString(LinkedList<Base> linkBase)
        {
            this.linkBase = linkBase;
        }
        /// <summary>
        /// Left-aligns the sentence on the first column: character i goes to column i, and columns
        /// that are missing past the tail are appended. The frame positions are not adjusted.
        /// Example: columns [A,C] and "ACGT" add A and C to the two columns, then append G and T.
        /// </summary>
        public void AddStringHead(string sentence, int repetition)
        {
            LinkedListNode<Base> node = linkBase.First;
            for (int i = 0; i < sentence.Length; i++)
            {
                if (node == null)
                {
                    // AddLast returns the new node, so the step to node.Next below gives null and
                    // every later character also appends.
                    node = linkBase.AddLast(new Base(sentence[i], repetition));
                }
                else
                {
                    node.Value.AddBase(sentence[i], repetition);
                }
                node = node.Next;
            }
        }
        /// <summary>
        /// Char-array form of AddStringHead, with the same alignment and growth.
        /// </summary>
        public void AddArrayHead(char[] arr, int repetition)
        {
            LinkedListNode<Base> node = linkBase.First;
            for (int i = 0; i < arr.Length; i++)
            {
                if (node == null)
                {
                    node = linkBase.AddLast(new Base(arr[i], repetition));
                }
                else
                {
                    node.Value.AddBase(arr[i], repetition);
                }
                node = node.Next;
            }
        }
        /// <summary>
        /// Right-aligns on the last column: the sentence's last character goes to the last column,
        /// and the walk moves backwards, prepending columns once it passes the head. The frame
        /// positions are not adjusted.
        /// </summary>
        public void AddStringTail(string sentence, int repetition)
        {
            LinkedListNode<Base> node = linkBase.Last;
            for (int i = sentence.Length - 1; i >= 0; i--)
            {
                if (node == null)
                {
                    // AddFirst returns the new head, whose Previous is null, so the characters
                    // still to come keep prepending.
                    node = linkBase.AddFirst(new Base(sentence[i], repetition));
                }
                else
                {
                    node.Value.AddBase(sentence[i], repetition);
                }
                node = node.Previous;
            }
        }
        /// <summary>
        /// Char-array form of AddStringTail.
        /// </summary>
        public void AddArrayTail(char[] arr, int repetition)
        {
            LinkedListNode<Base> node = linkBase.Last;
            for (int i = arr.Length - 1; i >= 0; i--)
            {
                if (node == null)
                {
                    node = linkBase.AddFirst(new Base(arr[i], repetition));
                }
                else
                {
                    node.Value.AddBase(arr[i], repetition);
                }
                node = node.Previous;
            }
        }
        /// <summary>
        /// Text from column nStart through the last column.
        /// </summary>
        public string Substring(int nStart)
        {
            return Substring(nStart, Length - nStart);
        }
        /// <summary>
        /// Walks nStart nodes, then reads nLength characters; nStart + nLength must not exceed
        /// Length, or a null node is dereferenced.
        /// </summary>
        public string Substring(int nStart, int nLength)
        {
            char[] arr = new char[nLength];
            LinkedListNode<Base> node = linkBase.First;
            for (int i = 0; i < nStart; i++)
            {
                node = node.Next;
            }
            for (int i = 0; i < nLength; i++)
            {
                arr[i] = node.Value.ToChar();
                node = node.Next;
            }
            return new string(arr);
        }

        /// <summary>
        /// Text of the longest run of columns from the head that pass IsProven. Example: proven,
        /// proven, unproven, proven gives two characters. An empty list, or an unproven first
        /// column, gives "".
        /// </summary>
        public string EnsuredStringRight()
        {
            int test_len = linkBase.Count;
            var node = linkBase.First;
            int i;
            // test_len keeps Count when no column fails, so a fully proven list returns its whole
            // text.
            for (i = 0; i < linkBase.Count; i++)
            {
                if (!node.Value.IsProven())
                {
                    test_len = i;
                    break;
                }
                node = node.Next;
            }
            if (test_len == 0) {
                return "";
            }
            node = linkBase.First;
            char[] al = new char[test_len];
            for (int i2 = 0; i2 < test_len; i2++)
            {
                al[i2] = node.Value.ToChar();
                node = node.Next;
            }
            return new string(al);
        }
        /// <summary>
        /// Mirror of EnsuredStringRight that reads from the tail; the array is filled back to
        /// front, so the result reads in list order.
        /// </summary>
        public string EnsuredStringLeft()
        {
            int test_len = linkBase.Count;
            var node = linkBase.Last;
            int i;
            for (i = 0; i < linkBase.Count; i++)
            {
                if (!node.Value.IsProven())
                {
                    test_len = i;
                    break;
                }
                node = node.Previous;
            }
            if (test_len == 0)
            {
                return "";
            }
            node = linkBase.Last;
            char[] al = new char[test_len];
            for (int i2 = test_len - 1; i2 >= 0; i2--)
            {
                al[i2] = node.Value.ToChar();
                node = node.Previous;
            }
            return new string(al);
        }
        /// <summary>
        /// position is where the read's last character lands. ExtendTail already raises
        /// extendPosRight by the same amount, so the assignment leaves it equal to position.
        /// Example: extendPosRight 100 and position 103 add three empty columns and give offset 0;
        /// position 95 gives offset 5, so the read ends five columns before the last.
        /// </summary>
        public void InsertReadToSequenceRight(string readStr, int position, int count)
        {
            if (position > extendPosRight)
            {
                ExtendTail(position - extendPosRight);
                extendPosRight = position;
            }
            int offset = extendPosRight - position;
            // Columns that AddBasesFromTail creates in front of the head lower extendPosLeft, so
            // the left frame position stays correct.
            AddBasesFromTail(offset, readStr, count);
        }
        /// <summary>
        /// position is where the read's first character lands. The head grows when position lies
        /// left of extendPosLeft, then the read is left-aligned offset columns after the first.
        /// Example: extendPosLeft 20 and position 18 add two columns and give offset 0; position 25
        /// gives offset 5.
        /// </summary>
        public void InsertReadToSequenceLeft(string readStr, int position, int count)
        {
            if (position < extendPosLeft)
            {
                ExtendHead(extendPosLeft - position);
                extendPosLeft = position;
            }
            int offset = position - extendPosLeft;
            AddBasesFromHead(offset, readStr, count);
        }
        /// <summary>
        /// Grows the tail so the frame reaches position without adding any characters; a position
        /// already inside changes nothing.
        /// </summary>
        public void InsertDummyToSequenceRight(int position)
        {
            if (position > extendPosRight)
            {
                ExtendTail(position - extendPosRight);
                extendPosRight = position;
            }
        }
        /// <summary>
        /// Grows the head so the frame reaches position without adding characters.
        /// </summary>
        public void InsertDummyToSequenceLeft(int position)
        {
            if (position < extendPosLeft)
            {
                ExtendHead(extendPosLeft - position);
                extendPosLeft = position;
            }
        }
        /// <summary>
        /// Collects the head run of columns that have one color, a total of at least a tenth of the
        /// first column's total, and a Count of at least total / 2 + 2. Example: a first total of
        /// 200 gives a limit of 20, and a column with total 50 passes only with a Count of 27 or
        /// more.
        /// </summary>
        public List<string> DiscriminantEndsRight()
        {
            List<string> ends = new List<string>();
            var node = linkBase.First;
            // Needs a non-empty list, since First is dereferenced here.
            int limit = node.Value.total / 10;
            int cnt_confident = 0, curr_colors = 1;
            for (; node != null; node = node.Next)
            {
                curr_colors = node.Value.Colors();
                if (curr_colors > 1 || node.Value.total < limit ||
                    node.Value.Count < node.Value.total / 2 + 2)
                {
                    break;
                }
                cnt_confident++;
            }
            char[] seq = new char[cnt_confident];
            node = linkBase.First;
            for (int i2 = 0; i2 < cnt_confident; i2++)
            {
                seq[i2] = node.Value.ToChar();
                node = node.Next;
            }
            string exp = new string(seq);
            // A non-empty run gives one string. An empty run whose first column has one color
            // gives null. Only when the first column itself has several colors does the result
            // hold one single-character string per entry of its Nucleotides(), since exp is then
            // empty and node still sits on that column.
            if (curr_colors == 1 || cnt_confident > 0)
            {
                if (cnt_confident > 0)
                {
                    ends.Add(exp);
                }
                else return null;
            }
            else
            {
                List<char> nucleotides = node.Value.Nucleotides();
                foreach (char nucleotide in nucleotides)
                {
                    ends.Add(exp + nucleotide);
                }
            }
            return ends;
        }

        /// <summary>
        /// Mirror of DiscriminantEndsRight that scans from the tail with the limit taken from the
        /// last column. The run is rebuilt in list order, and in the branching case each nucleotide
        /// is put in front.
        /// </summary>
        public List<string> DiscriminantEndsLeft()
        {
            List<string> ends = new List<string>();
            var node = linkBase.Last;
            int cnt_confident = 0, curr_colors = 1;
            int limit = node.Value.total / 10;
            for (; node != null; node = node.Previous)
            {
                curr_colors = node.Value.Colors();
                if (curr_colors > 1 || node.Value.total < limit ||
                    node.Value.Count < node.Value.total / 2 + 2)
                {
                    break;
                }
                cnt_confident++;
            }
            char[] seq = new char[cnt_confident];
            node = linkBase.Last;
            for (int i2 = cnt_confident - 1; i2 >= 0; i2--)
            {
                seq[i2] = node.Value.ToChar();
                node = node.Previous;
            }
            string exp = new string(seq);
            if (curr_colors == 1 || cnt_confident > 0)
            {
                if (cnt_confident > 0)
                {
                    ends.Add(exp);
                }
                else
                {
                    return null;
                }
            } else {

                var nucleotides = node.Value.Nucleotides();
                foreach (char nucleotide in nucleotides)
                {
                    ends.Add(nucleotide + exp);
                }
            }
            return ends;
        }
        /// <summary>
        /// Text of the head run of columns that pass IsDeterminant; gives "" when the first column
        /// fails or the list is empty.
        /// </summary>
        public string EnsuredExtRight() {

           var node = linkBase.First;
           int cnt_confident = 0;
           while (node != null) {
               if (!node.Value.IsDeterminant()) {
                   break;
               }
               node = node.Next;
               cnt_confident++;
           }
           char[] seq = new char[cnt_confident];
           node = linkBase.First;
           for (int i2 = 0; i2 < cnt_confident; i2++)
           {
               seq[i2] = node.Value.ToChar();
               node = node.Next;
           }
           return new string(seq);
        }
        /// <summary>
        /// Mirror from the tail. seq is filled back to front, so the run reads in list order.
        /// </summary>
        public string EnsuredExtLeft()
        {

            var node = linkBase.Last;
            int cnt_confident = 0;
            while (node != null)
            {
                if (!node.Value.IsDeterminant())
                {
                    break;
                }
                node = node.Previous;
                cnt_confident++;
            }
            char[] seq = new char[cnt_confident];
            node = linkBase.Last;
            for (int i2 = cnt_confident-1; i2 >= 0; i2--)
            {
                seq[i2] = node.Value.ToChar();
                node = node.Previous;
            }
            return new string(seq);
        }
        /// <summary>
        /// Starts at 1 and adds 1 for each step back from the tail where the earlier column has a
        /// higher Count than the later one, over nTestLen steps. Example: Counts read from the tail
        /// as 3, 5, 4, 7 with nTestLen 3 score at 5&gt;3 and 7&gt;4 but not at 4&gt;5, giving 3. An
        /// nTestLen greater than Length dereferences a null node.
        /// </summary>
        public int TestExpressionRight(int nTestLen)
        {
            int value = 1;
            var node = linkBase.Last;
            for (int i3 = 0; i3 < nTestLen; i3++)
            {
                var ahead = node.Previous;
                if (ahead != null && ahead.Value.Count > node.Value.Count)
                {
                    value += 1;
                }
                node = ahead;
            }
            return value;
        }
        /// <summary>
        /// Mirror of TestExpressionRight that walks from the head toward the tail.
        /// </summary>
        public int TestExpressionLeft(int nTestLen)
        {
            int value = 1;
            var node = linkBase.First;
            for (int i3 = 0; i3 < nTestLen; i3++)
            {
                var ahead = node.Next;
                if (ahead != null && ahead.Value.Count > node.Value.Count)
                {
                    value += 1;
                }
                node = ahead;
            }
            return value;
        }

        /// <summary>
        /// A column counts when its Count is at least total / 2 + 1 and the next column's Count
        /// reaches testWidth, which is Count / 50 clamped to 2..5. For example, a Count of 30 gives
        /// 2, 180 gives 3 and 400 gives 5. The last column never counts, because its missing
        /// successor ends the scan.
        /// </summary>
        public string EnsuredExtRightOld()
        {


            var node = linkBase.First;
            int cnt_confident = 0;
            int testWidth;
            while (node != null)
            {
                if (node.Value.Count < node.Value.total / 2 + 1)
                {
                    break;
                }
                testWidth = node.Value.Count / 50;
                if (testWidth > 5) testWidth = 5;
                if (testWidth < 2) testWidth = 2;
                // The step happens before the width test, so testWidth is checked against the
                // following column's Count, not this one's.
                node = node.Next;
                if (node == null || node.Value.Count < testWidth) {
                    break;
                }
                cnt_confident++;
            }
            char[] seq = new char[cnt_confident];
            node = linkBase.First;
            for (int i2 = 0; i2 < cnt_confident; i2++)
            {
                seq[i2] = node.Value.ToChar();
                node = node.Next;
            }
            return new string(seq);
        }
        /// <summary>
        /// Mirror of EnsuredExtRightOld that walks toward the head; the first column never counts,
        /// and the text is rebuilt in list order.
        /// </summary>
        public string EnsuredExtLeftOld()
        {

            var node = linkBase.Last;
            int cnt_confident = 0;
            int testWidth;
            while (node != null)
            {
                if (node.Value.Count < node.Value.total / 2 + 1)
                {
                    break;
                }
                testWidth = node.Value.Count / 50;
                if (testWidth > 5) testWidth = 5;
                if (testWidth < 2) testWidth = 2;
                node = node.Previous;
                if (node == null || node.Value.Count < testWidth)
                {
                    break;
                }
                cnt_confident++;
            }
            char[] seq = new char[cnt_confident];
            node = linkBase.Last;
            for (int i2 = cnt_confident - 1; i2 >= 0; i2--)
            {
                seq[i2] = node.Value.ToChar();
                node = node.Previous;
            }
            return new string(seq);
        }
        /// <summary>
        /// Starts len columns before the last and reads forward to the first column with more than
        /// one color. If there is none, or at least three one-color columns come before it, the run
        /// is returned as one string. Otherwise there is one string per entry of that column's
        /// Nucleotides(), each being the run plus that character. Example: len 4 and a two-color
        /// third column give cnt 2 and two strings of length 3.
        /// </summary>
        public List<string> BranchingRight(int len)
        {
            List<string> strings = new List<string>();
            List<char> nucleotides = null;
            var node = linkBase.Last;
            for (int i = 0; i < len; i++)
            {
                // len equal to Length leaves start null and yields a single empty string; a larger
                // len dereferences null.
                node = node.Previous;
            }
            var start = node;
            int cnt_confident = 0, curr_colors = 1;
            for (; node != null; node = node.Next)
            {
                curr_colors = node.Value.Colors();
                if (curr_colors > 1)
                {
                    nucleotides = node.Value.Nucleotides();
                    break;
                }
                cnt_confident++;
            }
            char[] seq = new char[cnt_confident];
            node = start;
            for (int i2 = 0; i2 < cnt_confident; i2++)
            {
                seq[i2] = node.Value.ToChar();
                node = node.Next;
            }
            string exp = new string(seq);
            // nucleotides is always set when the else branch runs, because curr_colors exceeds 1
            // only after the break that fills it.
            if (curr_colors == 1 || cnt_confident >= 3)
            {
                strings.Add(exp);
            } else {
                foreach (char nucleotide in nucleotides)
                {
                    strings.Add(exp + nucleotide);
                }
            }
            return strings;
        }

        /// <summary>
        /// Mirror of BranchingRight. It starts len columns after the first and reads toward the
        /// head, seq is filled back to front so the run reads in list order, and the branching
        /// character is put in front.
        /// </summary>
        public List<string> BranchingLeft(int len)
        {
            List<string> strings = new List<string>();
            List<char> nucleotides = null;
            var node = linkBase.First;
            for (int i = 0; i < len; i++)
            {
                node = node.Next;
            }
            var start = node;
            int cnt_confident = 0, curr_colors = 1;
            for (; node != null; node = node.Previous)
            {
                curr_colors = node.Value.Colors();
                if (curr_colors > 1)
                {
                    nucleotides = node.Value.Nucleotides();
                    break;
                }
                cnt_confident++;
            }
            char[] seq = new char[cnt_confident];
            node = start;
            for (int i2 = cnt_confident - 1; i2 >= 0; i2--)
            {
                seq[i2] = node.Value.ToChar();
                node = node.Previous;
            }
            string exp = new string(seq);
            if (curr_colors == 1 || cnt_confident >= 3)
            {
                strings.Add(exp);
            }
            else
            {
                foreach (char nucleotide in nucleotides)
                {
                    strings.Add(nucleotide + exp);
                }
            }
            return strings;
        }
        /// <summary>
        /// Sum of total over all columns; 0 for an empty list.
        /// </summary>
        public int BaseCountAll()
        {
            int sum = 0;
            for (var node = linkBase.First; node != null; node = node.Next)
            {
                sum += node.Value.total;
            }
            return sum;
        }
        /// <summary>
        /// offset counts from 1 at the tail: 1, or any value below 1, returns the last column's
        /// total, and 3 returns the third from last.
        /// </summary>
        public int BaseCountAtFromRight(int offset) {
            var node = linkBase.Last;
            for (int i = 1; i < offset; i++) {
                node = node.Previous;
            }
            return node.Value.total;
        }
        /// <summary>
        /// offset counts from 1 at the head: 1 returns the first column's total.
        /// </summary>
        public int BaseCountAtFromLeft(int offset)
        {
            var node = linkBase.First;
            for (int i = 1; i < offset; i++)
            {
                node = node.Next;
            }
            return node.Value.total;
        }

        /// <summary>
        /// True when every column is Monochroic, including for an empty list; false at the first
        /// column that is not.
        /// </summary>
        public bool VerifyMixed() {
            var node = linkBase.First;
            for (int i = 0; i < linkBase.Count; i++) {
                if (!node.Value.Monochroic())
                {
                    return false;
                }
                node = node.Next;
            }
            return true;
        }
        /// <summary>
        /// Text of every column in list order via ToChar.
        /// </summary>
        public override string ToString()
        {
            char[] _base = new char[linkBase.Count];
            var node = linkBase.First;
            for (int i = 0; i < linkBase.Count; i++)
            {
                _base[i] = node.Value.ToChar();
                node = node.Next;
            }
            return new string(_base);
        }
        /// <summary>
        /// Trims the non-bold columns at both ends. The tail scan stops at nodeHead, and does not
        /// run when an all-non-bold list leaves nodeHead null, so the array length is Count - Count
        /// - 0, which is zero.
        /// </summary>
        public string Output()
        {
            int headOffset = 0;
            int tailOffset = 0;
            var nodeHead = linkBase.First;
            var nodeTail = linkBase.Last;
            // nodeHead is left on the first bold column, which is also where copying starts.
            for (; nodeHead != null; nodeHead = nodeHead.Next)
            {
                if (nodeHead.Value.IsBold()) break;
                headOffset++;
            }
            // Example: columns n,B,n,B,n give headOffset 1 and tailOffset 1, so three characters
            // are output.
            for (; nodeHead != null && nodeTail != nodeHead; nodeTail = nodeTail.Previous)
            {
                if (nodeTail.Value.IsBold()) break;
                tailOffset++;
            }
            char[] _base = new char[linkBase.Count - headOffset - tailOffset];
            for (int i = 0; i < _base.Length; i++)
            {
                _base[i] = nodeHead.Value.ToChar();
                nodeHead = nodeHead.Next;
            }
            return new string(_base);
        }
        /// <summary>
        /// Returns the text from a start column through the last column. The start is found by
        /// stepping headOffset columns from the head, then walking back while columns have a Count
        /// above 2 and are Monochroic. It is the first column that fails, or the head if all pass.
        /// Example: headOffset 5, with columns 5, 4 and 3 passing and column 2 failing, starts at
        /// column 2.
        /// </summary>
        public string OutputPurified2(int headOffset, int tailOffset)
        {
            int startPosTail;
            int startPosHead = 0;
            int endPosTail = 0;
            startPosTail = 0;
            var nodeTail = linkBase.Last;
            while (nodeTail != null)
            {
                if (startPosTail == tailOffset) break;
                nodeTail = nodeTail.Previous;
                startPosTail++;
            }
            // Reached when the list is shorter than tailOffset; the head walk below returns "" in
            // the same way for headOffset.
            if (startPosTail < tailOffset)
            {
                return "";
            }
            for (; nodeTail != null && nodeTail.Value.Count > 2; nodeTail = nodeTail.Next)
            {
                if (!nodeTail.Value.Monochroic()) break;
                startPosTail--;
            }
            if (nodeTail == null)
            {
                startPosHead = 0;
            }
            else
            {
                startPosHead = startPosTail;
            }
            startPosTail = 0;
            var nodeHead = linkBase.First;
            while (nodeHead != null)
            {
                if (startPosTail == headOffset) break;
                nodeHead = nodeHead.Next;
                startPosTail++;
            }
            if (startPosTail < headOffset)
            {
                return "";
            }
            // When headOffset equals Length, nodeHead is already null, the loop is skipped, and
            // the whole list is returned from First.
            for (; nodeHead != null && nodeHead.Value.Count > 2; nodeHead = nodeHead.Previous)
            {
                if (!nodeHead.Value.Monochroic()) break;
                startPosTail--;
            }
            if (nodeHead == null)
            {
                startPosHead = 0;
                nodeHead = linkBase.First;
            }
            else
            {
                startPosHead = startPosTail;
            }

            // endPosTail is still 0 here, so the copy runs from startPosHead through the last
            // column.
            int newLen = linkBase.Count - startPosHead - endPosTail;
            if (newLen <= 0)
            {
                return "";
            }
            char[] baseArr = new char[newLen];
            startPosTail = 0;
            for (; startPosTail < baseArr.Length; startPosTail++)
            {
                baseArr[startPosTail] = nodeHead.Value.ToChar();
                nodeHead = nodeHead.Next;
            }
            return new string(baseArr);
        }
        /// <summary>
        /// Cuts leading and trailing columns whose Count is below 4, and widens each cut to at
        /// least headOffset or tailOffset. Example: Counts 1,2,5,6,7,3 with headOffset 1 and
        /// tailOffset 2 cut two columns at the head (2 is above 1) and two at the tail (1 is raised
        /// to 2), leaving columns 2 and 3.
        /// </summary>
        public string OutputPurified(int headOffset, int tailOffset)
        {
            int startPosTail;
            int startPosHead = 0;
            int endPosTail = 0;
            startPosTail = 0;
            var nodeTail = linkBase.Last;
            for (; nodeTail != null && nodeTail.Value.Count < 4; nodeTail = nodeTail.Previous)
            {
                startPosTail++;
                if (nodeTail.Value.Count <= 3)
                {
                    endPosTail = startPosTail;
                }
            }
            // No column reaches a Count of 4. Returning here also ensures the head walk below
            // stops on a real node instead of running off the tail.
            if (nodeTail == null)
            {
                return "";
            }
            startPosTail = 0;
            var nodeHead = linkBase.First;
            for (; nodeHead.Value.Count < 4; nodeHead = nodeHead.Next)
            {
                startPosTail++;
                if (nodeHead.Value.Count <= 3)
                {
                    startPosHead = startPosTail;
                }
            }
            while (startPosTail > startPosHead)
            {
                startPosTail--;
                nodeHead = nodeHead.Previous;
            }
            // When headOffset exceeds the low head run, nodeHead steps forward to column
            // headOffset so that it matches startPosHead.
            if (startPosHead < headOffset)
            {
                while (startPosTail < headOffset)
                {
                    startPosTail++;
                    nodeHead = nodeHead.Next;
                }
                startPosHead = headOffset;
            }
            if (endPosTail < tailOffset)
            {
                endPosTail = tailOffset;
            }
            // Count minus both cuts; cuts that meet or cross give "".
            int newLen = linkBase.Count - startPosHead - endPosTail;
            if (newLen <= 0)
            {
                return "";
            }
            char[] newBase = new char[newLen];
            startPosTail = 0;
            for (; startPosTail < newBase.Length; startPosTail++)
            {
                newBase[startPosTail] = nodeHead.Value.ToChar();
                nodeHead = nodeHead.Next;
            }
            return new string(newBase);
        }
        /// <summary>
        /// Text of len columns ending offset columns before the last, in list order. Example: ABCDE
        /// with offset 1 and len 3 gives BCD. If the head is reached first, the unfilled leading
        /// slots keep the default '\0' char.
        /// </summary>
        public string PostfixStringFromTail(int offset, int len) {
            var node = linkBase.Last;
            for (int i = 0; i < offset; i++) {
                node = node.Previous; 
            }
            char[] seq = new char[len];
            for (int i = 0, j = len - 1; i < len; i++)
            {
                seq[j] = node.Value.ToChar();
                node = node.Previous;
                if (node == null) break;
                j--;
            } 
            return new string(seq);
        }
        /// <summary>
        /// Text of len columns starting offset columns after the first. Example: ABCDE with offset
        /// 1 and len 3 gives BCD. If the tail is reached first, the unfilled trailing slots stay
        /// '\0'.
        /// </summary>
        public string PrefixStringFromHead(int offset, int len)
        {
            var node = linkBase.First;
            for (int i = 0; i < offset; i++)
            {
                node = node.Next;
            }
            char[] seq = new char[len];
            for (int i = 0; i < len; i++)
            {
                seq[i] = node.Value.ToChar();
                node = node.Next;
                if (node == null) break;
            }
            return new string(seq);
        }
        /// <summary>
        /// Adds len empty columns before the head and lowers extendPosLeft by len, so the first
        /// column's frame position stays correct.
        /// </summary>
        public void ExtendHead(int len) {
            for (int i = 0; i < len; i++) 
            {
                linkBase.AddFirst(new Base());
            }
            extendPosLeft -= len;
        }
        /// <summary>
        /// Adds len empty columns after the tail and raises extendPosRight by len.
        /// </summary>
        public void ExtendTail(int len) {
            for (int i = 0; i < len; i++)
            {
                linkBase.AddLast(new Base());
            }
            extendPosRight += len;
        }
        /// <summary>
        /// Drops len head columns and raises extendPosLeft by len. RemoveFirst on an empty
        /// LinkedList throws InvalidOperationException, so len must not exceed Length.
        /// </summary>
        public void RemoveHead(int len) {
            for (int i = 0; i < len; i++)
            {
                linkBase.RemoveFirst();
            }
            extendPosLeft += len;
        }
        /// <summary>
        /// Drops len tail columns and lowers extendPosRight; len must not exceed Length.
        /// </summary>
        public void RemoveTail(int len) {
            for (int i = 0; i < len; i++)
            {
                linkBase.RemoveLast();
            }
            extendPosRight -= len;
        }
        /// <summary>
        /// Text of the run of Monochroic columns ending at index nStart - 1, in list order, or null
        /// when that column fails. Example: nStart 5, with columns 4, 3 and 2 Monochroic and column
        /// 1 not, gives the text of columns 2 to 4.
        /// </summary>
        public string PurePrefixOld(int nStart) {
            var node = linkBase.First;
            int sum = 0;
            int cnt = 0;
            // nStart of 1 or less stays on the first column.
            for (; sum < nStart - 1; sum++) {
                node = node.Next;
            }
            for (; node != null; node = node.Previous)
            {
                if (!node.Value.Monochroic()) break;
                cnt++;
            }
            if (cnt == 0) {
                return null;
            } 
            // A null node means the run reached the head, so it starts at First; otherwise the
            // failing column sits just before the run.
            if (node == null) {
                node = linkBase.First;
            } else {
                node = node.Next;
            }
            char[] hd = new char[cnt];
            sum = 0;
            for (; sum < cnt; sum++) {
                hd[sum] = node.Value.ToChar();
                node = node.Next; 
            }
            return new string(hd);
        }
        /// <summary>
        /// Mirror of PurePrefixOld from the tail. It starts nStart - 1 columns before the last,
        /// walks toward the tail while columns are Monochroic, and returns that run in list order,
        /// or null.
        /// </summary>
        public string PurePostfixOld(int nStart)
        {
            var node = linkBase.Last;
            int sum = 0;
            int cnt = 0;
            for (; sum < nStart - 1; sum++)
            {
                node = node.Previous;
            }
            for (; node != null; node = node.Next)
            {
                if (!node.Value.Monochroic()) break;
                cnt++;
            }
            if (cnt == 0)
            {
                return null;
            }
            if (node == null)
            {
                node = linkBase.Last;
            }
            else
            {
                node = node.Previous;
            }
            char[] hd = new char[cnt];
            for (sum = cnt - 1; sum >= 0; sum--)
            {
                hd[sum] = node.Value.ToChar();
                node = node.Previous;
            }
            return new string(hd);
        }
        /// <summary>
        /// Text of the trailing run of columns that are Monochroic with a Count of at least 2, read
        /// back from the last column and returned in list order; null when the last column fails.
        /// </summary>
        public string PurePrefix()
        {
            var node = linkBase.Last;
            int sum = 0;
            int cnt = 0;
            for (; node != null; node = node.Previous)
            {
                if (!node.Value.Monochroic() || node.Value.Count<2)  break;
                cnt++;
            }
            if (cnt == 0)
            {
                return null;
            }
            node = linkBase.Last;
            char[] hd = new char[cnt];
            for (sum = cnt - 1; sum >= 0; sum--)
            {
                hd[sum] = node.Value.ToChar();
                node = node.Previous;
            }
            return new string(hd);
        }
        /// <summary>
        /// Text of the leading run of columns that are Monochroic with a Count of at least 2; null
        /// when the first column fails.
        /// </summary>
        public string PurePostfix()
        {
            var node = linkBase.First;
            int sum = 0;
            int cnt = 0;
            for (; node != null; node = node.Next)
            {
                if (!node.Value.Monochroic() || node.Value.Count < 2) break;
                cnt++;
            }
            if (cnt == 0)
            {
                return null;
            }
            node = linkBase.First;
            char[] hd = new char[cnt];
            for (sum = 0; sum < cnt; sum++)
            {
                hd[sum] = node.Value.ToChar();
                node = node.Next;
            }
            return new string(hd);
        }
        /// <summary>
        /// Joins theAugend's last readLen columns onto this list's first readLen columns
        /// (theAugend's last column onto index readLen - 1), then prepends theAugend's remaining
        /// columns. Example: this [a,b,c,d], theAugend [x,y,z,w] and readLen 2 join w into b and z
        /// into a, then give [x,y,a,b,c,d]. This list must hold at least readLen columns.
        /// </summary>
        public OverlapString ConcatHead(int readLen, OverlapString theAugend)
        {
            var node = linkBase.First;
            for (int i = 1; i < readLen; i++)
            {
                node = node.Next;
            }


            var theNode = theAugend.linkBase.Last;
            for (int i = 0; i < readLen; i++)
            {
                // A theAugend shorter than readLen stops joining early while node still steps
                // back.
                if (theNode != null) {
                    node.Value.Join(theNode.Value);
                    theNode = theNode.Previous;
                }
                node = node.Previous;
            }
            // Prepends theAugend's Base values themselves, without Clone(), and leaves the frame
            // positions unchanged.
            for (; theNode != null; theNode = theNode.Previous)
            {
                linkBase.AddFirst(theNode.Value);
            }
            return this;
        }
        /// <summary>
        /// Same as ConcatHead after dropping offsetA columns from this head and skipping
        /// theAugend's last offsetB columns. Neither step adjusts the frame positions, and offsetB
        /// must be below theAugend's Length.
        /// </summary>
        public OverlapString OverlappedConcatHead(int offsetA, int offsetB, int readLen, OverlapString theAugend)
        {
            for (int i = 0; i < offsetA; i++)
            {
                linkBase.RemoveFirst();
            }
            var node = linkBase.First;
            for (int i = 1; i < readLen; i++)
            {
                node = node.Next;
            }


            var theNode = theAugend.linkBase.Last;
            for (int i = 0; i < offsetB; i++)
            {
                theNode = theNode.Previous;
            }
            for (int i = 0; i < readLen; i++)
            {
                if (theNode != null)
                {
                    node.Value.Join(theNode.Value);
                    theNode = theNode.Previous;
                }
                node = node.Previous;
            }
            for (; theNode != null; theNode = theNode.Previous)
            {
                linkBase.AddFirst(theNode.Value);
            }
            return this;
        }
        /// <summary>
        /// Mirror of ConcatHead: theAugend's first readLen columns join this list's last readLen
        /// columns (its first onto the readLen-th from last), and the rest of theAugend is
        /// appended.
        /// </summary>
        public OverlapString ConcatTail(int readLen, OverlapString theAugend)
        {
            var node = linkBase.Last;
            for (int i = 1; i < readLen; i++)
            {
                node = node.Previous;
            }


            var theNode = theAugend.linkBase.First;
            for (int i = 0; i < readLen; i++)
            {
                if (theNode != null)
                {
                    node.Value.Join(theNode.Value);
                    theNode = theNode.Next;
                }
                node = node.Next;
            }
            for (; theNode != null; theNode = theNode.Next)
            {
                linkBase.AddLast(theNode.Value);
            }
            return this;
        }
        /// <summary>
        /// Same as ConcatTail after dropping offsetA tail columns here and skipping theAugend's
        /// first offsetB columns, without adjusting the frame positions.
        /// </summary>
        public OverlapString OverlappedConcatTail(int offsetA, int offsetB, int readLen, OverlapString theAugend)
        {
            for (int i = 0; i < offsetA; i++)
            {
                linkBase.RemoveLast();
            }
            var node = linkBase.Last;
            for (int i = 1; i < readLen; i++)
            {
                node = node.Previous;
            }


            var theNode = theAugend.linkBase.First;
            for (int i = 0; i < offsetB; i++)
            {
                theNode = theNode.Next;
            }
            for (int i = 0; i < readLen; i++)
            {
                if (theNode != null)
                {
                    node.Value.Join(theNode.Value);
                    theNode = theNode.Next;
                }
                node = node.Next;
            }
            for (; theNode != null; theNode = theNode.Next)
            {
                linkBase.AddLast(theNode.Value);
            }
            return this;
        }
        /// <summary>
        /// Copies every column through Base.Clone along with both frame positions.
        /// </summary>
        public OverlapString Clone()
        {
            OverlapString os = new OverlapString();
            // Discards the single placeholder column that the parameterless constructor adds, so
            // the copy holds exactly this list's columns.
            os.linkBase = new LinkedList<Base>();
            foreach (Base bs in linkBase)
            {
                os.linkBase.AddLast(bs.Clone());
            }
            os.extendPosRight = extendPosRight;
            os.extendPosLeft = extendPosLeft;
            return os;
        }
        /// <summary>
        /// Right-aligns on the last column with weight 1.
        /// </summary>
        public void AddBasesFromTail(char[] sentence)
        {
            AddBasesFromTail(0, sentence, 1);
        }
        public void AddBasesFromTail(int offset, char[] sentence)
        {
            AddBasesFromTail(offset, sentence, 1);
        }
        public void AddBasesFromTail(int offset, string sentence)
        {
            AddBasesFromTail(offset, sentence, 1);
        }
        /// <summary>
        /// Right-aligns the string offset columns before the last. Columns prepended past the head
        /// move extendPosLeft down by one each.
        /// </summary>
        public void AddBasesFromTail(int offset, string sentence, int repetition)
        {
            var node = linkBase.Last;
            // An offset equal to Length leaves node null, so the whole sentence becomes new
            // columns before the head; a larger offset dereferences null.
            for (int i = 0; i < offset; i++)
            {
                node = node.Previous;
            }
            for (int i = sentence.Length - 1; i >= 0; i--)
            {
                if (node == null)
                {
                    node = linkBase.AddFirst(new Base(sentence[i], repetition));
                    extendPosLeft--;
                }
                else
                {
                    
                    node.Value.AddBase(sentence[i], repetition);
                }
                node = node.Previous;
            }
            
        }
        public void AddBasesFromHead(int offset, string sentence)
        {
            AddBasesFromHead(offset, sentence, 1);
        }
        /// <summary>
        /// Left-aligns the sentence on the column offset after the first. Each column appended past
        /// the tail raises extendPosRight by one, which keeps it on the last column. Example: 5
        /// columns, offset 3 and "ACGT" add to columns 3 and 4 and append two columns, raising
        /// extendPosRight by 2.
        /// </summary>
        public void AddBasesFromHead(int offset, string sentence, int repetition)
        {
            var node = linkBase.First;
            for (int i = 0; i < offset; i++)
            {
                node = node.Next;
            }
            for (int i = 0; i < sentence.Length; i++)
            {
                if (node == null)
                {
                    node = linkBase.AddLast(new Base(sentence[i], repetition));
                    extendPosRight++;
                }
                else
                {
                        
                    node.Value.AddBase(sentence[i], repetition);
                }
                node = node.Next;
            }
            
        }
        /// <summary>
        /// Char-array form of the right-aligned add; prepended columns also lower extendPosLeft.
        /// </summary>
        public void AddBasesFromTail(int offset, char[] sentence, int repetition)
        {
            var node = linkBase.Last;
            for (int i = 0; i < offset; i++)
            {
                node = node.Previous;
            }
            for (int i = sentence.Length - 1; i >= 0; i--)
            {
                if (node == null)
                {
                    node = linkBase.AddFirst(new Base(sentence[i], repetition));
                    extendPosLeft--;
                }
                else
                {
                    node.Value.AddBase(sentence[i], repetition);
                }
                node = node.Previous;
            }
        }
        public void AddBasesFromHead(char[] sentence)
        {
            AddBasesFromHead(0, sentence, 1);
        }
        public void AddBasesFromHead(int offset, char[] sentence)
        {
            AddBasesFromHead(offset, sentence, 1);
        }
        /// <summary>
        /// Char-array form of the left-aligned add; this overload appends columns without changing
        /// extendPosRight.
        /// </summary>
        public void AddBasesFromHead(int offset, char[] sentence, int repetition)
        {
            var node = linkBase.First;
            for (int i = 0; i < offset; i++)
            {
                node = node.Next;
            }
            for (int i = 0; i < sentence.Length; i++)
            {
                if (node == null)
                {
                    node = linkBase.AddLast(new Base(sentence[i], repetition));
                }
                else
                {
                    node.Value.AddBase(sentence[i], repetition);
                }
                node = node.Next;
            }
        }
        /// <summary>
        /// Adds the characters one by one and stops at the first column whose Count is at least
        /// threshold but whose character differs; characters already added stay. Example: threshold
        /// 5, columns A (Count 8), C (Count 3), G (Count 9) and "ATT" add A and T, then stop at G.
        /// No columns are created, so the sentence must fit.
        /// </summary>
        public void ModifyBasesFromHead(int offset, string sentence, int repetition, int threshold)
        {
            var node = linkBase.First;
            for (int i = 0; i < offset; i++)
            {
                node = node.Next;
            }
            for (int i = 0; i < sentence.Length; i++)
            {
                if (node.Value.Count >= threshold && node.Value.ToChar() != sentence[i])
                {
                    return;
                }
                node.Value.AddBase(sentence[i], repetition);
                node = node.Next;
            }
        }
        /// <summary>
        /// Mirror walking back from the tail: the right end of the sentence is added first, and the
        /// first confident mismatch stops the rest.
        /// </summary>
        public void ModifyBasesFromTail(int offset, string sentence, int repetition, int threshold)
        {
            var node = linkBase.Last;
            for (int i = 0; i < offset; i++)
            {
                node = node.Previous;
            }
            for (int i = sentence.Length - 1; i >= 0; i--)
            {
                if (node.Value.Count >= threshold && node.Value.ToChar() != sentence[i])
                {
                    return;
                }
                node.Value.AddBase(sentence[i], repetition);
                node = node.Previous;
            }
        }
        /// <summary>
        /// Adds character i with weight 1 + weight * i / sentence.Length, in integer arithmetic.
        /// Example: weight 10 and 4 characters give 1, 3, 6 and 8, so the head-most column gets the
        /// least. The list must cover shift plus the sentence.
        /// </summary>
        public void WeightedBasesFromHead(int shift, int weight, char[] sentence) 
        {
            var node = linkBase.First;
            for (int i = 0; i < shift; i++)
            {
                node = node.Next;
            }
            for (int i = 0; i < sentence.Length; i++)
            {
                int weightOffset = 1 + weight * i / sentence.Length;
                node.Value.AddBase(sentence[i], weightOffset);
                node = node.Next;
            }
        }
        /// <summary>
        /// Weight 1 + weight * (Length - i - 1) / Length: the character on the tail-most column
        /// gets 1, and weights grow toward the sentence's start.
        /// </summary>
        public void WeightedBasesFromTail(int shift, int weight, char[] sentence)
        {
            var node = linkBase.Last;
            for (int i = 0; i < shift; i++)
            {
                node = node.Previous;
            }
            for (int i = sentence.Length - 1; i >= 0; i--)
            {
                int weightOffset =1 + weight * (sentence.Length - i - 1) / sentence.Length;
                node.Value.AddBase(sentence[i], weightOffset);
                node = node.Previous;
            }
        } 
        /// <summary>
        /// Char-array form of ModifyBasesFromHead, with the same stop at a confident mismatch.
        /// </summary>
        public void ModifyBasesFromHead(int offset, char[] sentence, int repetition, int threshold)
        {
            var node = linkBase.First;
            for (int i = 0; i < offset; i++)
            {
                node = node.Next;
            }
            for (int i = 0; i < sentence.Length; i++)
            {
                if (node.Value.Count >= threshold && node.Value.ToChar() != sentence[i])
                {
                    return;
                }
                node.Value.AddBase(sentence[i], repetition);
                node = node.Next;
            }
        }
        /// <summary>
        /// Char-array form of ModifyBasesFromTail.
        /// </summary>
        public void ModifyBasesFromTail(int offset, char[] sentence, int repetition, int threshold)
        {
            var node = linkBase.Last;
            for (int i = 0; i < offset; i++)
            {
                node = node.Previous;
            }
            for (int i = sentence.Length - 1; i >= 0; i--)
            {
                if (node.Value.Count >= threshold && node.Value.ToChar() != sentence[i])
                {
                    return;
                }
                node.Value.AddBase(sentence[i], repetition);
                node = node.Previous;
            }
        }
        /// <summary>
        /// Calls SubtractBase for each character on the column it right-aligns to, offset before
        /// the last. No columns are created or removed, so the sentence must fit inside the list.
        /// </summary>
        public void SubstractBasesFromTail(int offset, string sentence, int repetition)
        {
            var node = linkBase.Last;
            for (int i = 0; i < offset; i++)
            {
                node = node.Previous;
            }
            for (int i = sentence.Length - 1; i >= 0; i--)
            {
                node.Value.SubtractBase(sentence[i], repetition);
                node = node.Previous;
            }
        }
        /// <summary>
        /// Left-aligned form of the subtraction, starting offset columns after the first.
        /// </summary>
        public void SubstractBasesFromHead(int offset, string sentence, int repetition)
        {
            var node = linkBase.First;
            for (int i = 0; i < offset; i++)
            {
                node = node.Next;
            }
            for (int i = 0; i < sentence.Length; i++)
            {
                node.Value.SubtractBase(sentence[i], repetition);
                node = node.Next;
            }
        }
        /// <summary>
        /// Char-array form of the right-aligned subtraction.
        /// </summary>
        public void SubstractBasesFromTail(int offset, char[] sentence, int repetition)
        {
            var node = linkBase.Last;
            for (int i = 0; i < offset; i++)
            {
                node = node.Previous;
            }
            for (int i = sentence.Length - 1; i >= 0; i--)
            {
                node.Value.SubtractBase(sentence[i], repetition);
                node = node.Previous;
            }
        }
        /// <summary>
        /// Char-array form of the left-aligned subtraction.
        /// </summary>
        public void SubstractBasesFromHead(int offset, char[] sentence, int repetition)
        {
            var node = linkBase.First;
            for (int i = 0; i < offset; i++)
            {
                node = node.Next;
            }
            for (int i = 0; i < sentence.Length; i++)
            {
                node.Value.SubtractBase(sentence[i], repetition);
                node = node.Next;
                
            }
        }
        /// <summary>
        /// Text of the first nLen columns; nLen greater than Length dereferences null.
        /// </summary>
        public string HeadString(int nLen)
        {
            char[] seq = new char[nLen];
            var node = linkBase.First;
            for (int i = 0; i < nLen; i++)
            {
                seq[i] = node.Value.ToChar();
                node = node.Next;
            }
            return new string(seq);
        }
        /// <summary>
        /// Text of the last nLen columns in list order.
        /// </summary>
        public string TailString(int nLen)
        {
            char[] seq = new char[nLen];
            var node = linkBase.Last;
            for (int i = nLen-1; i >=0; i--)
            {
                seq[i] = node.Value.ToChar();
                node = node.Previous;
            }
            return new string(seq);
        }
        /// <summary>
        /// Number of non-bold columns before the first bold one, capped at nLen. Example: n,n,B
        /// with nLen 5 gives 2, and an all non-bold list with nLen 2 gives 2.
        /// </summary>
        public int HeadBoldOffset(int nLen)
        {
            var node = linkBase.First;
            int i = 0;
            for (; i < nLen; i++)
            {
                if (node.Value.IsBold())
                {
                    break;
                }
                node = node.Next;
            }
            return i;
        }
        /// <summary>
        /// Mirror of HeadBoldOffset counted from the tail.
        /// </summary>
        public int TailBoldOffset(int nLen)
        {
            var node = linkBase.Last;
            int i = 0;
            for (; i < nLen; i++)
            {
                if (node.Value.IsBold())
                {
                    break;
                }
                node = node.Previous;
            }
            return i;
        }
        /// <summary>
        /// New instance over the last nLen columns, each wrapped in new Base(node.Value); its frame
        /// positions start at 0.
        /// </summary>
        public OverlapString Tail(int nLen)
        {
            LinkedList<Base> returnList = new LinkedList<Base>();
            var node = linkBase.Last;
            for (int i = 0; i < nLen; i++)
            {
                returnList.AddFirst(new Base(node.Value));
                node = node.Previous;
            }
            return new OverlapString(returnList);
        }
        /// <summary>
        /// Same columns as Tail, but it puts the existing Base values into the new list without the
        /// Base(Base) constructor.
        /// </summary>
        public OverlapString TailRef(int nLen)
        {
            LinkedList<Base> returnList = new LinkedList<Base>();
            var node = linkBase.Last;
            for (int i = 0; i < nLen; i++)
            {
                returnList.AddFirst(node.Value);
                node = node.Previous;
            }
            return new OverlapString(returnList);
        }
        /// <summary>
        /// The sum of differences telescopes to total[nLen] - total[0]. A rise above nLen squared
        /// fails and one below nLen passes. Otherwise it passes when the rise is below half the
        /// next rise, (total[2*nLen] - total[nLen]) / 2. Example: nLen 4 and totals 10, 25, 60 at
        /// indexes 0, 4, 8 give 15 against 17, which passes. The list needs 2*nLen + 1 columns when
        /// the second stage runs.
        /// </summary>
        public bool HeadCoverageTest(int nLen)
        {
            int sharpAcc = 0;
            int curve = 0;
            var node = linkBase.First;
            for (int i = 0; i < nLen; i++)
            {
                var node2 = node.Next;
                sharpAcc += node2.Value.total - node.Value.total;
                node = node2;
            }
            if (sharpAcc > nLen * nLen) 
            {
                return false;
            }
            else if (sharpAcc < nLen)
            {
                return true;
            }
            for (int i = 0; i < nLen; i++)
            {
                var node2 = node.Next;
                curve += node2.Value.total - node.Value.total;
                node = node2;
            }
            curve /= 2;
            if (sharpAcc < curve)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Mirror of HeadCoverageTest stepping back from the last column.
        /// </summary>
        public bool TailCoverageTest(int nLen)
        {
            int sharpAcc = 0;
            int curve = 0;
            var node = linkBase.Last;
            for (int i = 0; i < nLen; i++)
            {
                var node2 = node.Previous;
                sharpAcc += node2.Value.total - node.Value.total;
                node = node2;
            }
            if (sharpAcc > nLen * nLen)
            {
                return false;
            }
            else if (sharpAcc < nLen)
            {
                return true;
            }
            for (int i = 0; i < nLen; i++)
            {
                var node2 = node.Previous;
                curve += node2.Value.total - node.Value.total;
                node = node2;
            }
            curve /= 2;
            if (sharpAcc < curve)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// New instance over the first nLen columns, each wrapped in new Base(node.Value).
        /// </summary>
        public OverlapString Head(int nLen)
        {
            var returnList = new LinkedList<Base>();
            var node = linkBase.First;
            for (int i = 0; i < nLen; i++)
            {
                returnList.AddLast(new Base(node.Value));
                node = node.Next;
            }
            return new OverlapString(returnList);
        }
        /// <summary>
        /// Same as Head, but it puts the existing Base values into the new list.
        /// </summary>
        public OverlapString HeadRef(int nLen)
        {
            var returnList = new LinkedList<Base>();
            var node = linkBase.First;
            for (int i = 0; i < nLen; i++)
            {
                returnList.AddLast(node.Value);
                node = node.Next;
            }
            return new OverlapString(returnList);
        }

        /// <summary>
        /// right's first column joins the offset-th column from the tail, and its later columns
        /// join forward, with those past the tail appended. Example: extendPosRight 100, right of
        /// length 6 and offset 3 join three columns, append three, and set extendPosRight to 100 -
        /// 3 + 6 = 103.
        /// </summary>
        public void ConcatRight(OverlapString right, int offset)
        {
            var thisNode = linkBase.Last;
            for (int i = 1; i < offset; i++)
            {
                thisNode = thisNode.Previous;
            }
            for (var thatNode = right.linkBase.First; thatNode != null; thatNode = thatNode.Next)
            {
                if (thisNode != null)
                {
                    thisNode.Value.Join(thatNode.Value);
                    // Once thisNode passes the tail it stays null, so every remaining column of
                    // right is appended.
                    thisNode = thisNode.Next;
                } else {
                    linkBase.AddLast(thatNode.Value);
                }
            }
            extendPosRight = extendPosRight - offset + right.Length;

        }
        /// <summary>
        /// Mirror of ConcatRight. left's last column joins the offset-th column from the head, and
        /// the overflow is prepended. Example: extendPosLeft 50, left of length 6 and offset 2 give
        /// 46.
        /// </summary>
        public void ConcatLeft(OverlapString left, int offset)
        {
            var thisNode = linkBase.First;
            for (int i = 1; i < offset; i++)
            {
                thisNode = thisNode.Next;
            }
            for (var thatNode = left.linkBase.Last; thatNode != null; thatNode = thatNode.Previous)
            {
                if (thisNode != null)
                {
                    thisNode.Value.Join(thatNode.Value);
                    thisNode = thisNode.Previous;
                }
                else
                {
                    linkBase.AddFirst(thatNode.Value);
                }
            }
            extendPosLeft = extendPosLeft - left.Length + offset;

        }
        /// <summary>
        /// Skips testLen head columns, then counts the following run of IsClean columns. A testLen
        /// equal to Length gives 0; a larger one dereferences null.
        /// </summary>
        public int CleanReferenceRight(int testLen)
        {
            var node = linkBase.First;
            for (int i = 0; i < testLen; i++)
            {
                node = node.Next;
            }
            int cnt = 0;
            for (; node != null; node = node.Next)
            {
                if (!node.Value.IsClean())
                {
                    break;
                }
                cnt++;
            }
            return cnt;
        }
        /// <summary>
        /// Mirror of CleanReferenceRight counted back from the tail.
        /// </summary>
        public int CleanReferenceLeft(int testLen)
        {
            var node = linkBase.Last;
            for (int i = 0; i < testLen; i++)
            {
                node = node.Previous;
            }
            int cnt = 0;
            for (; node != null; node = node.Previous)
            {
                if (!node.Value.IsClean())
                {
                    break;
                }
                cnt++;
            }
            return cnt;
        }
        /// <summary>
        /// Skips testLen head columns and counts the following run of IsDominant columns.
        /// </summary>
        public int MonochromaticDetectionRight(int testLen)
        {
            var node = linkBase.First;
            for (int i = 0; i < testLen; i++)
            {
                node = node.Next;
            }
            int cnt = 0;
            for (; node != null; node = node.Next)
            {
                if (!node.Value.IsDominant())
                {
                    break;
                }
                cnt++;
            }
            return cnt;
        }
        /// <summary>
        /// Mirror of MonochromaticDetectionRight counted back from the tail.
        /// </summary>
        public int MonochromaticDetectionLeft(int testLen)
        {
            var node = linkBase.Last;
            for (int i = 0; i < testLen; i++)
            {
                node = node.Previous;
            }
            int cnt = 0;
            for (; node != null; node = node.Previous)
            {
                if (!node.Value.IsDominant())
                {
                    break;
                }
                cnt++;
            }
            return cnt;
        }
        public int Length {
            get {
                return linkBase.Count;
            }
        }
        /// <summary>
        /// A new List built from the columns in list order; its own Add and Remove calls do not
        /// change linkBase.
        /// </summary>
        public List<Base> BaseList {
            get {
                return new List<Base>(linkBase);
            }
        }
        /// <summary>
        /// The first Len column values in list order.
        /// </summary>
        public List<Base> SubBaseListHead(int Len)
        {
            List<Base> toReturn = new List<Base>();
            var node = linkBase.First;
            for (int i = 0; i < Len; i++)
            {
                toReturn.Add(node.Value);
                node = node.Next;
            }
            return toReturn;
        }
        /// <summary>
        /// The last Len column values with the tail first, so index 0 is the last column, unlike
        /// BaseArrayTail.
        /// </summary>
        public List<Base> SubBaseListTail(int Len)
        {
            List<Base> toReturn = new List<Base>();
            var node = linkBase.Last;
            for (int i = 0; i < Len; i++)
            {
                toReturn.Add(node.Value);
                node = node.Previous;
            }
            return toReturn;
        }

        /// <summary>
        /// The last Len column values in list order.
        /// </summary>
        public Base[] BaseArrayTail(int Len)
        {
            Base[] toReturn = new Base[Len];
            var node = linkBase.Last;
            for (int i = Len-1; i >= 0; i--)
            {
                toReturn[i] = node.Value;
                node = node.Previous;
            }
            return toReturn;
        }

        /// <summary>
        /// The first Len column values in list order.
        /// </summary>
        public Base[] BaseArrayHead(int Len)
        {
            Base[] toReturn = new Base[Len];
            var node = linkBase.First;
            for (int i = 0; i < Len; i++)
            {
                toReturn[i] = node.Value;
                node = node.Next;
            }
            return toReturn;
        }
    }
}
