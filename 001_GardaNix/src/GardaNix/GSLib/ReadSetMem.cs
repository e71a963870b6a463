/*
 * Keeps a whole read set in memory as CompactString records at serial numbers 1 to n, leaving slot
 * 0 empty. It loads from a text file whose first line holds read count, pair count and spot count
 * and whose later lines hold one read each, reporting palindromic reads to the shared ReadRCManage
 * as they load. GetRead turns a read ID into a serial number and strand, and ToTxtBaseFile writes
 * the same text layout the loading constructor reads.
 */
using System;
using System.IO;
using GardaNix.CSLib;

namespace GardaNix.GSLib
{
	public class ReadSetMem : IReadSet
	{
		int spotCount;
		int pairCount;
		CompactString[] arrRawData;
		ReadRCManage    readRCManage;

		public ReadSetMem (int nSize, int nPairs, int nSpots,ReadRCManage readRCManage)
		{
            this.readRCManage = readRCManage;
            // One extra slot so serial numbers can start at 1.
            arrRawData = new CompactString [nSize + 1];
			pairCount = nPairs;
			spotCount = nSpots;
		}

		public ReadSetMem (string  filename, ReadRCManage readRCManage)
		{
			this.readRCManage = readRCManage;
			StreamReader sr = new StreamReader (filename);		
			
			string smetaline = sr.ReadLine (), recordline;
			string[] arrMeta = smetaline.Split ();
			// Plus one for the unused slot 0, matching SerialCount, which subtracts it.
			int readNumber = int.Parse (arrMeta [0]) + 1;
			pairCount = int.Parse (arrMeta [1]);
			spotCount = int.Parse (arrMeta [2]);

			arrRawData = new CompactString [readNumber];
			
			int no = 0;
			recordline = sr.ReadLine ();
			// Loading stops at the first empty line or at end of file; records are numbered from 1
			// in file order.
			while (recordline != null && recordline.Length > 0) {
				arrRawData [++no] = new CompactString (recordline);
				if (IsSelfReverseComplement (recordline)) {
					readRCManage.PutSelfRC (no);
				}
				recordline = sr.ReadLine ();						
			}
			sr.Close ();
		}

		/// <summary>
		/// Compares the complement of each base from the front with the mirrored base from the
		/// back. ACGT passes: A pairs with the final T and C with G. For an odd length the middle
		/// base meets its own complement, so a middle A, C, G or T fails.
		/// </summary>
		public bool IsSelfReverseComplement (string readStr)
		{
			int index_head = 0, index_tail = readStr.Length - 1;
			while (index_head < ((readStr.Length + 1) / 2)) {
				char rc_head = RC (readStr [index_head]), char_in_tail = readStr [index_tail];
				if (rc_head != char_in_tail) {
					return false;
				}
				++index_head;
				--index_tail;
			}
			return true;
		}

		/// <summary>
		/// Anything but uppercase A, C, G or T maps to N.
		/// </summary>
		private char RC (char cur)
		{
			switch (cur) {
			case 'A':
				return 'T';
			case 'C':
				return 'G';
			case 'G':
				return 'C';
			case 'T':
				return 'A';
			default:
				return 'N';
			}
		}

        public CompactString GetCompactString (int SerialNo)
        {
            return arrRawData[SerialNo];
        }

        #region IReadSet Members

        /// <summary>
        /// A read ID packs serial number and strand: readID 7 gives serial 3 (7 &gt;&gt; 1) on the
        /// Greater strand, readID 6 gives serial 3 on Lesser. IDs 0 and 1 point at the empty slot 0
        /// and return null.
        /// </summary>
        public SeqRead GetRead(int readID)
        {
            if (readID < 2) { return null; }
            int SerialNo = readID >> 1;
            if (readID % 2 == 0) {
                return new SeqRead(arrRawData[SerialNo], XStrand.Lesser);
            }else {
                return new SeqRead(arrRawData[SerialNo], XStrand.Greater);
            }
        }

        #endregion

        /// <summary>
        /// The first value stored at a serial number is kept; later puts to the same slot are
        /// ignored.
        /// </summary>
        public void PutRead (int SerialNo, CompactString compactString)
		{
			if (arrRawData[SerialNo] == null) { 
				arrRawData [SerialNo] = compactString;
			}
		}

		public void PutRead (int SerialNo, string codedStr)
		{
			if (arrRawData[SerialNo] == null) { 
				PutRead (SerialNo, codedStr.ToCharArray ());
			}
		}

		public void PutRead (int SerialNo, char[] codedArr)
		{
			if (arrRawData[SerialNo] == null) { 
				arrRawData [SerialNo] = new CompactString (codedArr);
			}
		}

		public void Close ()
		{

		}

		public void Sync ()
		{		
			
		}

		public int SerialCount {
			get {return arrRawData.Length - 1;}
		}

		public int PairCount {
			get {return pairCount;}
			set {pairCount = value;}
		}

		public int SpotCount {
			get {return spotCount;}
			set {spotCount = value;}
		}

        public SeqRead this[int index]
        {
            get { return GetRead(index); }
        }

		public void ToFile (bool useBinaryFormat, string filename)
		{
			if (useBinaryFormat) {
				ToBinaryFile (filename);
			} else {
				ToTxtBaseFile (filename);
			}
		}
		
		public void ToTxtBaseFile (string filename)
		{
			StreamWriter sw = new StreamWriter (filename);

			// The header count excludes slot 0, and the loading constructor adds it back.
			sw.WriteLine ("{0} {1} {2}", SerialCount, PairCount, SpotCount);

			for (int i = 1; i < arrRawData.Length; ++i) {
				sw.WriteLine (arrRawData [i].ToString ());
			}

			sw.Close ();
		}
		
		public void ToBinaryFile (string filename)
		{
			BinaryWriter bw=new BinaryWriter (File.Open (filename, FileMode.Create));

			// Three Int32 header values, then each slot's CodedString in serial order.
			bw.Write (SerialCount);
			bw.Write (PairCount);
			bw.Write (SpotCount);

			for (int i = 1; i < arrRawData.Length; ++i) {
				bw.Write (arrRawData [i].CodedString ());
			}

			bw.Close ();
		}
	}
}
