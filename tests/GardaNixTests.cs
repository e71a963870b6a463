/*
 * Unit tests for the GardaNix sequence libraries: the readers, CompactString, ExtendMap, Base
 * column counts, ReadSetMem files, the code indexes and OverlapString. Each test builds its input
 * with the Reads helpers in a fresh temporary folder. Fixed Random seeds give the same bases every
 * run, so exact counts and positions can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GardaNix.CSLib;
using GardaNix.GSLib;
using Xunit;

public class GardaNixTests
{
    [Theory]
    [InlineData("reads.fastq", "\n")]
    [InlineData("reads.fastq.gz", "\r\n")]
    [InlineData("reads.fa", "\n")]
    [InlineData("reads.fastq", "\n", true)]
    public void ReadersReturnOnlyTheSequencesAcrossTheBuffer(string name, string lineEnd, bool pipe = false)
    {
        // Seed 5 gives the same 50 reads of 250 bases on every run.
        var random = new Random(5);
        var bases = Enumerable.Range(0, 50).Select(i => Reads.RandomBases(random, 250)).ToList();
        string path = Path.Combine(Reads.NewFolder(), name);
        // The FASTA case puts a ";note" line between header and bases, and the reader must skip it
        // as well as the header.
        if (name.EndsWith(".fa"))
            File.WriteAllText(path, string.Concat(bases.Select((b, i) => ">r" + i + "\n;note\n" + b + "\n")));
        else
            Reads.Write(path, bases, lineEnd);
        // The pipe hands over the first 1000 bytes and then pauses, so the reader's first fill
        // comes back short and must still yield whole lines; this case needs mkfifo and sh.
        if (pipe)
            Reads.Pipe(path);

        var reader = NgsReaderFactory.OpenFile(path);
        var read = new List<string>();
        for (byte[] line = reader.ReadSeqLine(); line != null; line = reader.ReadSeqLine())
            read.Add(Encoding.ASCII.GetString(line));
        reader.Finish();

        // The lists are compared in order, so a header, "+" or quality line coming back would fail
        // the test.
        Assert.Equal(bases, read);
    }

    [Fact]
    public void CompactStringPacksBasesAndNOnBothStrands()
    {
        // The Ns sit at indexes 4, 13 and 14, which gives NCount 3.
        string bases = "ACGTNACGTTGCANNCAT";
        string rc = Reads.ReverseComplement(bases);
        var cs = new CompactString(bases);

        Assert.Equal(bases, cs.ToString());
        Assert.Equal(3, cs.NCount);
        Assert.Equal(rc, cs.ToRCString());
        Assert.Equal(rc, cs.ReverseComplement().ToString());
        // The coded string survives a round trip through a char array.
        Assert.Equal(bases, new CompactString(cs.CodedString().ToCharArray()).ToString());
        Assert.Equal(bases.Substring(4, 9), cs.Substring(4, 9));
        Assert.Equal(rc.Substring(4, 9), cs.SubstringR(4, 9));
        // XStrand.Greater makes the SeqRead read as the reverse complement.
        Assert.Equal(rc, new SeqRead(cs, XStrand.Greater).ToString());
        // The first four bases hold no N, so HeadCode(4) matches the code of "ACGT"; a fifth base
        // reaches the N at index 4 and yields -1.
        Assert.Equal(IntCoding.IndexStringToCode(true, "ACGT"), cs.HeadCode(4));
        Assert.Equal(-1, cs.HeadCode(5));
    }

    [Fact]
    public void ExtendMapPlacesTheReadsOfBothStrandsPastTheSeed()
    {
        // 17 reads of 60 bases, every fourth base from 0 to 64, those at odd multiples of 4 on
        // the reverse strand; the first is read twice, and those from 24 to 40 hold T for G at
        // column 50.
        string reference = Reads.RandomBases(new Random(6), 124).Remove(50, 1).Insert(50, "G");
        Func<int, string> forward = start => start >= 24 && start <= 40
            ? reference.Substring(start, 60).Remove(50 - start, 1).Insert(50 - start, "T")
            : reference.Substring(start, 60);
        var reads = new List<string>();
        // Starts at multiples of 8 stay forward; starts 4, 12, 20 and so on are stored
        // reverse-complemented.
        for (int start = 0; start <= 64; start += 4)
            reads.Add(start % 8 == 0 ? forward(start) : Reads.ReverseComplement(forward(start)));
        // The repeat makes 18 reads over 17 locations, with readCount 2 on the first.
        reads.Add(reads[0]);
        string path = Path.Combine(Reads.NewFolder(), "reads.fastq");
        Reads.Write(path, reads);

        var mapper = new WgsSnpMapper(path);
        // The seed is only the first 80 bases; the last read starts at 64 and ends at 123, so
        // extension must reach all 124.
        SimpleContigAce contig = mapper.ExtendMap(reference.Substring(0, 80));

        Assert.Equal(reference, contig.strSeq);
        Assert.Equal(18, contig.totalReadCount);
        Assert.Equal(Enumerable.Range(0, 17).Select(i => i * 4), contig.listReadLocation.Select(l => l.readPos));
        Assert.Equal(2, contig.listReadLocation[0].readCount);
        foreach (ReadLocation location in contig.listReadLocation)
            Assert.Equal(forward(location.readPos), mapper.ReadString(location.readID));
        Base column = contig.overSeq.BaseList[50];
        // Column 50 is covered by starts 0 to 48, 13 reads; 5 of them (24 to 40) hold T, leaving 8
        // G plus the repeated first read: G 9, T 5.
        Assert.Equal(new[] { 0, 0, 9, 5 }, "ACGT".Select(column.GetNuclotideCount));
    }

    [Fact]
    public void BaseFlagsEveryTieWhenItRescans()
    {
        var joined = new Base('G', 5);
        joined.Join(new Base('T', 5));
        Assert.False(joined.IsBold());
        Assert.Equal(2, joined.MaxIndex());

        // After T drops to 3, A, G and T all hold 3, a tie that is not bold and reports A.
        var column = new Base('A', 3);
        column.AddBase('G', 3);
        column.AddBase('T', 4);
        column.SubtractBase('T', 1);
        Assert.False(column.IsBold());
        Assert.Equal('A', column.ToChar());

        // With A and G at zero, T alone remains, so the column turns bold.
        column.SubtractBase('A', 3);
        column.SubtractBase('G', 3);
        Assert.True(column.IsBold());
        Assert.Equal('T', column.ToChar());
    }

    [Fact]
    public void ReadSetMemWritesItsTextAndBinaryFiles()
    {
        // Serial, pair and spot counts 2, 1 and 5 are stored as given and read back unchanged.
        var set = new ReadSetMem(2, 1, 5, new ReadRCManage());
        set.PutRead(1, new CompactString("ACGTNAC"));
        set.PutRead(2, new CompactString("GGCATGCC"));
        string folder = Reads.NewFolder();

        set.ToFile(false, Path.Combine(folder, "set.txt"));
        var rcManage = new ReadRCManage();
        var back = new ReadSetMem(Path.Combine(folder, "set.txt"), rcManage);
        Assert.Equal(new[] { 2, 1, 5 }, new[] { back.SerialCount, back.PairCount, back.SpotCount });
        Assert.Equal("ACGTNAC", back[2].ToString());
        // The loaded set holds read 1 at index 2 and its reverse complement at index 3.
        Assert.Equal("GTNACGT", back[3].ToString());
        // GGCATGCC equals its own reverse complement, and loading marks serial 2 in the
        // ReadRCManage as such.
        Assert.True(rcManage.IsSelfRCSerial(2));

        // The binary layout is three Int32 counts, then one coded string per read, with nothing
        // after.
        set.ToFile(true, Path.Combine(folder, "set.bin"));
        using (var reader = new BinaryReader(File.OpenRead(Path.Combine(folder, "set.bin"))))
        {
            Assert.Equal(new[] { 2, 1, 5 }, new[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() });
            Assert.Equal("ACGTNAC", new CompactString(reader.ReadString().ToCharArray()).ToString());
            Assert.Equal("GGCATGCC", new CompactString(reader.ReadString().ToCharArray()).ToString());
            Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void IndexesReadBackTheirTextFiles(bool longCodes)
    {
        Func<int, IReadIndex> create = n => longCodes ? (IReadIndex)new CodeLongIndexMulti(n) : new CodeIntIndexMulti(n);
        var index = create(10);
        index.SetIndexLen(12);
        index.AddRead(17, 3);
        index.AddRead(17, 5);
        index.AddRead(42, 8);
        string path = Path.Combine(Reads.NewFolder(), "index.txt");

        index.ToFile(path);
        IReadIndex back = longCodes ? (IReadIndex)new CodeLongIndexMulti(path) : new CodeIntIndexMulti(path);

        // Reads under one code come back newest first.
        Assert.Equal(new[] { 5, 3 }, back.GetReadList(17));
        // The reverse-strand list gives 9 for read 8, the id one above it.
        Assert.Equal(new[] { 9 }, back.GetReadListRC(42));
        // A code never added returns null, not an empty list.
        Assert.Null(back.GetReadList(7));
        Assert.Equal(2, back.CountIndexNumber());
        Assert.Equal(12, back.GetIndexLen());

        // FromFile merges the file's codes into those already held.
        var merged = create(10);
        merged.AddRead(7, 1);
        Assert.Equal(3, merged.FromFile(path));
        Assert.Equal(new[] { 5, 3 }, merged.GetReadList(17));
    }

    [Fact]
    public void OverlapStringKeepsItsReferenceWeightAndCoordinates()
    {
        // A reference from coordinate 0 to 3 outweighs any read; a read ending at 3 adds two
        // columns at -2 and -1, where the next read from -2 lands.
        var os = new OverlapString("ACGT", 0, 3);
        os.InsertReadToSequenceRight("GGACCT", 3, 5);
        os.InsertReadToSequenceLeft("TT", -2, 1);

        // Reference bases win over the read's columns from 0 to 3, and the read's GG adds the
        // columns at -2 and -1.
        Assert.Equal("GGACGT", os.ToString());
        // BaseList[0] is coordinate -2: the first read's G with weight 5 and the second read's T
        // with weight 1.
        Assert.Equal(new[] { 5, 1 }, "GT".Select(os.BaseList[0].GetNuclotideCount));
        Assert.Equal("", new OverlapString(3).Output());
    }
}
