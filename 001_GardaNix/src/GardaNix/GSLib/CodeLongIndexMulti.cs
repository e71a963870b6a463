/*
 * Maps long index codes to lists of read IDs, storing each list as a singly linked chain: a
 * dictionary holds the head ID for each code, arrChain holds each ID's successor, and 0 ends the
 * chain. The dictionaries are split into Cluster shards picked by code modulo Cluster, and every
 * lookup recomputes the same shard. AddRead pushes IDs onto the head of a chain and GetReadList
 * walks it. ToFile writes the index as a header line followed by one text line per code, and
 * FromFile or the file constructor rebuild it from that text.
 */
namespace GardaNix.GSLib {

    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;

    /// <summary>
    /// indexCode-->readId List
    /// </summary>
    public class CodeLongIndexMulti : IReadIndex {

        /// <summary>
        /// indexCode-->readID
        /// </summary>
        Dictionary<long, int>[] mapCode;
        /// <summary>
        /// Holds per-code list lengths that GetKeyReadCount stores; AddRead does not touch it.
        /// </summary>
        Dictionary<long, int>[] mapCount; //indexCode-->Count

        /// <summary>
        /// Replaces both shard arrays and sets Cluster, so it has to run before any shard is
        /// indexed by code % Cluster.
        /// </summary>
        void AllocateDict(int n) {
            Cluster = n;
            mapCode = new Dictionary<long, int>[Cluster];
            mapCount = new Dictionary<long, int>[Cluster];
            for (int i = 0; i < n; i++) {
                mapCode[i] = new Dictionary<long, int>();
                mapCount[i] = new Dictionary<long, int>();
            }            
        }

        int Cluster = 1;
        int nIndexLen = -1;

        int nIDNum; // the max Read ID
        /// <summary>
        /// Successor of each read ID within its code's chain, indexed by ID. Each ID has one slot,
        /// so an ID sits in at most one chain at a time. Because 0 ends a chain, ID 0 cannot be
        /// stored.
        /// </summary>
        int[] arrChain;

        /**
         * the read can has nIDNum reads(include the reverse of the same read )
         **/
        public CodeLongIndexMulti(int nIDNum) {
            this.nIDNum = nIDNum;
            AllocateDict(32);
            // Sized nIDNum + 2, so IDs from 1 up to nIDNum + 1 fit.
            arrChain = new int[nIDNum + 2];
        }

        public CodeLongIndexMulti(string filename) {
            StreamReader sr = new StreamReader(filename);
            string hline = sr.ReadLine();
            string[] arrWord = hline.Split();
            nIndexLen = int.Parse(arrWord[0]);
            int nCodeCount = int.Parse(arrWord[1]);
            // The header's third field is the arrChain length that ToFile wrote; subtracting 2
            // here and adding it back below gives an array of that same length.
            nIDNum = int.Parse(arrWord[2]) - 2;
            AllocateDict(4);
            arrChain = new int[nIDNum + 2];

            string strLine;
            strLine = sr.ReadLine();
            while (strLine != null && strLine.Length > 0) {
                string[] strWords = strLine.Split();
                // The next line is read before this one is parsed; the loop ends at end of file or
                // at the first empty line.
                strLine = sr.ReadLine();
                long code = long.Parse(strWords[0]);
                // Words are added last to first because AddRead prepends, so a line "7 3 5 9"
                // builds the chain 3, 5, 9 and GetReadList returns the IDs in file order. Empty
                // words from repeated or trailing spaces are skipped.
                for (int i = strWords.Length - 1; i > 0; i--) {
                    if (strWords[i] == "") {
                        continue;
                    }
                    int id = int.Parse(strWords[i]);
                    AddRead(code, id);
                }
            }
            sr.Close();
        }

        public void SetIndexLen(int bits) {
            this.nIndexLen = bits;
        }
        public int GetIndexLen() {
            return this.nIndexLen;
        }
        public int CountIndexNumber() {
            int num = 0;
            for (int i = 0; i < Cluster; i++) {
                num += mapCode[i].Count;
            }
            return num;
        }

        public bool HasIndex(long indexCode) {
            int k = (int)(indexCode % Cluster);
            return mapCode[k].ContainsKey(indexCode);
        }
        public int GetKeyReadCount(long indexCode) {
            if (indexCode == -1) {
                return 0;
            }
            int k = (int)(indexCode % Cluster);
            // The first call for a code counts its chain and stores the result; later calls return
            // the stored value.
            if (mapCount[k].ContainsKey(indexCode)) {
                return mapCount[k][indexCode];

            }
            List<int> readIDList = GetReadList(indexCode);
            if (readIDList == null) {
                return 0;
            }
            mapCount[k].Add(indexCode, readIDList.Count);
            return readIDList.Count;
        }
        public string GetReadListString(long indexCode) {
            int k = (int)(indexCode % Cluster);
            if (!mapCode[k].ContainsKey(indexCode)) {
                return null;
            }
            List<int> readIDList = GetReadList(indexCode);
            StringBuilder sb = new StringBuilder();
            sb.Append(indexCode);
            sb.Append(' ');
            int i = 0;
            // Separates IDs with single spaces and leaves no trailing space. The list is non-empty
            // because the key exists, so the Append after the loop writes the last ID.
            for (; i < readIDList.Count - 1; i++) {
                sb.Append(readIDList[i]);
                sb.Append(' ');
            }
            sb.Append(readIDList[i]);
            return sb.ToString();
        }

        public List<int> GetReadListRC(long indexCode) {
            List<int> listReadID = GetReadList(indexCode);
            if (listReadID == null) {
                return listReadID;
            }
            for (int i = 0; i < listReadID.Count; i++) {
                // Flips each ID to its pair partner by parity, e.g. 4 becomes 5 and 5 becomes 4.
                // The list is a fresh one built by GetReadList, so the stored chains are
                // unchanged.
                if (listReadID[i] % 2 == 0) {
                    listReadID[i]++;
                } else {
                    listReadID[i]--;
                }
            }
            return listReadID;
        }
        public List<int> GetReadList(long indexCode) {
            if (indexCode == -1) {
                return null;
            }
            int k = (int)(indexCode % Cluster);
            if (!mapCode[k].ContainsKey(indexCode)) {
                return null;
            }
            List<int> readIDList = new List<int>();
            int next = mapCode[k][indexCode];
            // Follows arrChain from the head until the 0 terminator, so the most recently added ID
            // comes first.
            while (next > 0) {
                readIDList.Add(next);
                next = arrChain[next];
            }
            return readIDList;
        }
        public void AddRead(long indexCode, int readID) {
            int chain = 0;
            int k = (int)(indexCode % Cluster);
            if (mapCode[k].ContainsKey(indexCode)) {
                chain = mapCode[k][indexCode];
            }
            // The new ID becomes the head and points at the previous head, or at 0 for a new code.
            // For example, adding 9 then 5 to a code gives head 5 with arrChain[5] = 9.
            mapCode[k][indexCode] = readID;
            arrChain[readID] = chain;
        }
        public void PutReadList(long indexCode, List<int> listRead) {
        }

        public int FromFile(string filename) {
            StreamReader sr = new StreamReader(filename);
            long lastCode = 0;
            string strLine;
            // The header line that ToFile writes is skipped.
            sr.ReadLine();
            strLine = sr.ReadLine();
            while (strLine != null && strLine.Length > 0) {
                string[] strWords = strLine.Split();
                strLine = sr.ReadLine();
                lastCode = long.Parse(strWords[0]);
                for (int i = strWords.Length - 1; i > 0; i--) {
                    if (strWords[i] == "") {
                        continue;
                    }
                    int id = int.Parse(strWords[i]);
                    AddRead(lastCode, id);
                }
            }
            sr.Close();
            // Returns the number of distinct codes in the index, including any that were present
            // before loading.
            return CountIndexNumber();
        }
        public void ToFile(string filename) {
            StreamWriter sw = new StreamWriter(filename);
            // The header holds the index length, the number of codes and the arrChain length.
            // Codes then follow shard by shard, each on one line from GetReadListString.
            sw.WriteLine("{0} {1} {2} ", this.nIndexLen, CountIndexNumber(), arrChain.Length);
            for (int k = 0; k < Cluster; k++) {
                List<long> listKey = new List<long>();
                foreach (long key in mapCode[k].Keys) {
                    listKey.Add(key);
                }
                foreach (long key in listKey) {
                    string strLine;
                    strLine = GetReadListString(key);
                    if (strLine != null) {
                        sw.WriteLine(strLine);
                    }
                }
            }
            sw.Flush();
            sw.Close();
        }
        public void Close() {
        }


        public void Sync() {
        }
        /// <summary>
        /// Same as GetReadList, so it returns null for -1 or for an unknown code.
        /// </summary>
        public List<int> this[long index] {
            get { return GetReadList(index); }
        }
    }
}
