/*
 * Indexes read IDs by an integer code, storing each code's IDs as a chain rather than a list. The
 * code picks one of four dictionaries by its remainder mod 4, and that dictionary maps the code to
 * the most recently added ID. arrChain[id] then gives the next ID in the chain, and 0 ends it.
 * AddRead pushes an ID onto the front of a chain and GetReadList walks it. ToFile writes a text
 * format that the file constructor and FromFile read back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace GardaNix.GSLib
{
    public class CodeIntIndexMulti : IReadIndex
    {
        /// <summary>
        /// Per cluster, maps the code (cut to int) to the head ID of its chain.
        /// </summary>
        private Dictionary<int, int>[] mapCode;
        /// <summary>
        /// Per cluster cache of chain lengths, filled by GetKeyReadCount.
        /// </summary>
        private Dictionary<int, int>[] mapCount;
        private int nIDNum;
        /// <summary>
        /// Indexed by read ID, holds the next ID in the same chain. Each ID has one slot, so it can
        /// sit in only one chain, and ID 0 cannot be stored because 0 marks the end.
        /// </summary>
        private int[] arrChain;

        private void AllocateDict(int n)
        {
            Cluster = n;
            mapCode = new Dictionary<int, int>[Cluster];
            mapCount = new Dictionary<int, int>[Cluster];
            for (int i = 0; i < Cluster; i++)
            {
                mapCode[i] = new Dictionary<int, int>();
                mapCount[i] = new Dictionary<int, int>();
            }
        }

        /// <summary>
        /// Starts at 1, but every constructor calls AllocateDict(4), which runs after this
        /// initializer.
        /// </summary>
        private int Cluster = 1;
        /// <summary>
        /// Stays -1 until SetIndexLen or a file header sets it.
        /// </summary>
        private int nIndexLen = -1;

        ///<summary>
        /// nIDNum is the maximum number of sequences stored by this instance.
        ///</summary>
        public CodeIntIndexMulti(int nIDNum)
        {
            this.nIDNum = nIDNum;
            AllocateDict(4);
            // The two extra slots let IDs run from 1 to nIDNum + 1.
            arrChain = new int[nIDNum + 2];
        }


        public CodeIntIndexMulti(string filename)
        {
            StreamReader sr = new StreamReader(filename);
            string line = sr.ReadLine();
            // The header holds the length, the code count and the arrChain length. The code count
            // is only parsed, which throws on a malformed header.
            string[] s = line.Split();
            nIndexLen = int.Parse(s[0]);
            int.Parse(s[1]);
            // The file stores arrChain.Length, so subtracting 2 here rebuilds an array of the same
            // size.
            nIDNum = int.Parse(s[2]) - 2;
            AllocateDict(4);
            arrChain = new int[nIDNum + 2];

            line = sr.ReadLine();
            while (line != null && line.Length > 0)
            {
                string[] s2 = line.Split();
                line = sr.ReadLine();
                long indexCode = long.Parse(s2[0]);
                // Fields are added from last to first because AddRead prepends; for a line "c 5 7
                // 9" the chain becomes 5, 7, 9, the file's order. Empty fields from trailing
                // spaces are skipped.
                for (int i = s2.Length - 1; i > 0; i--)
                {
                    if (s2[i].Length > 0)
                    {
                        int readID = int.Parse(s2[i]);
                        AddRead(indexCode, readID);
                    }
                }
            }
            sr.Close();
        }

        ///<summary>
        /// set length of index read
        ///</summary>
        public void SetIndexLen(int bits)
        {
            nIndexLen = bits;
        }

        ///<summary>
        /// get length of index read
        ///</summary>
        public int GetIndexLen()
        {
            return nIndexLen;
        }


        public int CountIndexNumber()
        {
            int nSum = 0;
            for (int i = 0; i < Cluster; i++)
                nSum += mapCode[i].Count;
            return nSum;
        }

        ///<summary>
        /// Returns true whether this instance has <paramref name="indexCode"/>.
        ///</summary>
        public bool HasIndex(long indexCode)
        {
            int nCluster = (int)(indexCode % Cluster);
            if (!mapCode[nCluster].ContainsKey((int)indexCode))
                return false;
            return true;
        }


        public int GetKeyReadCount(long indexCode)
        {
            if (indexCode == -1)
                return 0;
            int nCluster = (int)(indexCode % Cluster);
            // A count is computed by walking the chain once, then cached.
            if (mapCount[nCluster].ContainsKey((int)indexCode))
                return mapCount[nCluster][(int)indexCode];
            List<int> list = GetReadList(indexCode);
            if (list == null)
                return 0;
            mapCount[nCluster].Add((int)indexCode, list.Count);
            return list.Count;
        }

        public string GetReadListString(long indexCode)
        {
            if (indexCode == -1)
                return null;
            int nCluster = (int)(indexCode % Cluster);
            if (!mapCode[nCluster].ContainsKey((int)indexCode))
                return null;

            List<int> list = GetReadList(indexCode);
            StringBuilder sb = new StringBuilder();
            sb.Append(indexCode);
            sb.Append(' ');
            int i = 0;
            // Every ID but the last gets a trailing space; the key check above ensures the list
            // exists.
            for (; i < list.Count - 1; i++)
            {
                sb.Append(list[i]);
                sb.Append(' ');
            }
            sb.Append(list[i]);
            return sb.ToString();
        }

        public List<int> GetReadListRC(long indexCode)
        {
            if (indexCode == -1)
                return null;
            List<int> list = GetReadList(indexCode);
            if (list == null)
                return list;
            // Swaps each ID with its pair partner: 6 becomes 7 and 7 becomes 6. GetReadList builds
            // the list fresh, so the stored chains are untouched.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] % 2 == 0)
                    list[i]++;
                else
                    list[i]--;
            }
            return list;
        }


        public List<int> GetReadList(long indexCode)
        {
            if (indexCode == -1)
                return null;
            int nCluster = (int)(indexCode % Cluster);
            if (!mapCode[nCluster].ContainsKey((int)indexCode))
                return null;
            List<int> list = new List<int>();
            int next = mapCode[nCluster][(int)indexCode];
            // Walks from the head through arrChain until 0, giving IDs newest first.
            while (next > 0)
            {
                list.Add(next);
                next = arrChain[next];
            }
            return list;
        }

        public void AddRead(long indexCode, int readID)
        {
            int next = 0;
            int nCluster = (int)(indexCode % Cluster);
            if (mapCode[nCluster].ContainsKey((int)indexCode))
                next = mapCode[nCluster][(int)indexCode];

            // Skips re-adding the current head, which would otherwise link the ID to itself and
            // make GetReadList loop forever.
            if (next == readID)
                return;

            // The new ID becomes the head and points at the old head, or at 0 for a new code.
            mapCode[nCluster][(int)indexCode] = readID;
            arrChain[readID] = next;
        }

        public void PutReadList(long indexCode, List<int> listRead)
        {
            return;
        }

        public int FromFile(string filename)
        {
            // Like the file constructor, this skips the header line that ToFile writes; entries are
            // merged into those already held.
            StreamReader sr = new StreamReader(filename);
            long indexCode = 0;
            sr.ReadLine();
            string line = sr.ReadLine();
            while (line != null && line.Length > 0)
            {
                string[] s = line.Split();
                line = sr.ReadLine();
                indexCode = long.Parse(s[0]);
                for (int i = s.Length - 1; i > 0; i--)
                {
                    if (s[i].Length > 0)
                    {
                        int readID = int.Parse(s[i]);
                        AddRead(indexCode, readID);
                    }
                }
            }
            sr.Close();
            // Returns the number of distinct codes after merging.
            return CountIndexNumber();
        }


        ///<summary>
        /// Writes <paramref name="filename"/> whose file format is:
        /// 1st line: length of index value, # of index values (entries), # of IDs
        /// 2nd line to next: index value and IDs separated by space
        ///</summary>
        public void ToFile(string filename)
        {
            StreamWriter sw = new StreamWriter(filename);

            // Writes arrChain.Length rather than nIDNum so the loader can recover the array size.
            sw.WriteLine("{0} {1} {2} ", nIndexLen, CountIndexNumber(), arrChain.Length);
            for (int i = 0; i < Cluster; i++)
            {
                long indexCode;
                foreach (int key in mapCode[i].Keys)
                {
                    indexCode = key;
                    string str = GetReadListString(indexCode);
                    if (str != null)
                        sw.WriteLine(str);
                }
            }
            sw.Flush();
            sw.Close();
        }

        ///<summary>
        /// freeing all resources
        ///</summary>
        public void Close()
        {
        }

        #region IReadIndex Members

        ///<summary>
        /// Implements IReadIndex but does nothing.
        ///</summary>
        public void Sync()
        {
            return;
        }

        ///<summary>
        /// Returns the read list of <paramref name="index"/>.
        ///</summary>
        public List<int> this[long index]
        {
            get { return GetReadList(index); }
        }
        #endregion
    }
}
