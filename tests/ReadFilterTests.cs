/*
 * Tests for WGSReadFilter: one helper fills the form's boxes and clicks Start. Then the FASTA
 * output and the message are checked, and its reader returns long reads whole across the buffer.
 * Read order and names are preserved, so the expected output is written out in full.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

public class ReadFilterTests
{
    /// <summary>
    /// Fills WGSReadFilter's boxes in the order a user would, clicks Start and returns the
    /// message box.
    /// </summary>
    static string Filter(string parameters, string filterText, string runFilter, string folder, string outFile)
    {
        using (var form = new WGSReadFilter.Form1())
        {
            form.Show();
            // Each box is found by control name anywhere in the form, so a renamed control fails
            // Single.
            Reads.Find<TextBox>(form, "textParams").Text = parameters;
            Reads.Find<TextBox>(form, "textFilter").Text = filterText;
            Reads.Find<ComboBox>(form, "cbFilter").Text = runFilter;
            Reads.Find<TextBox>(form, "textFolder").Text = folder;
            Reads.Find<TextBox>(form, "textOutFile").Text = outFile;
            Reads.Find<Button>(form, "buttonStart").PerformClick();
            return Reads.Find<TextBox>(form, "textMsg").Text;
        }
    }

    /// <summary>
    /// The fields initialize in order from one seeded Random, so target and noise come out the same
    /// each run.
    /// </summary>
    static readonly Random random = new Random(1);
    static readonly string target = Reads.RandomBases(random, 60);
    static readonly string noise = Reads.RandomBases(random, 40);

    // With -k 15 -h 3: 45 target bases hold three 15-mers, 44 hold two, and a read matching on
    // its reverse complement only is kept too.
    static readonly string[] reads = {
        noise.Substring(0, 10) + target.Substring(0, 45) + noise.Substring(10),
        Reads.ReverseComplement(target.Substring(5, 50)),
        noise.Substring(0, 20) + target.Substring(10, 44) + (target[54] == 'A' ? "C" : "A") + noise.Substring(20),
        noise + noise,
    };

    [Fact]
    public void StartWritesTheReadsThatHitTheFilterAsFasta()
    {
        // The third read's extra base is chosen to differ from target[54], so its match cannot run
        // on to a 45th target base.
        string folder = Reads.NewFolder();
        Reads.Write(Path.Combine(folder, "run1.fastq"), reads);
        string outFile = Path.Combine(folder, "kept.fa");

        // A filter typed under Mono has LF line ends.
        string msg = Filter("-k 15 -h 3", ">target\n" + target, ".fastq", folder, outFile);

        // Kept reads keep their input names and their stored strand: reads[1] is written still
        // reverse-complemented, and reads 2 and 3 are left out.
        Assert.Equal(">r0\n" + reads[0] + "\n>r1\n" + reads[1] + "\n", File.ReadAllText(outFile));
        Assert.EndsWith("All filtered read=2", msg);
    }

    [Fact]
    public void GzipRunsAreReadAndAGzipOutputIsWritten()
    {
        string folder = Reads.NewFolder();
        // run2.fastq holds the same reads but does not end in ".fastq.gz", so each read appearing
        // once shows only the gzip run was read.
        Reads.Write(Path.Combine(folder, "run1.fastq.gz"), reads);
        Reads.Write(Path.Combine(folder, "run2.fastq"), reads);
        string outFile = Path.Combine(folder, "kept.fa.gz");

        // A filter in lower case finds the same reads.
        Filter("-k 15 -h 3", target.ToLower(), ".fastq.gz", folder, outFile);

        // ReadAll decompresses because the name holds ".gz", so this checks that the output was
        // written through gzip.
        Assert.Equal(">r0\n" + reads[0] + "\n>r1\n" + reads[1] + "\n", Reads.ReadAll(outFile));
    }

    [Theory]
    [InlineData("reads.fa", "\n")]
    [InlineData("reads.fastq", "\r\n")]
    [InlineData("reads.fastq", "\n", true)]
    public void LongReadsComeBackWholeAcrossTheBuffer(string name, string lineEnd, bool pipe = false)
    {
        var random = new Random(2);
        var bases = Enumerable.Range(0, 60).Select(i => Reads.RandomBases(random, 250)).ToList();
        string path = Path.Combine(Reads.NewFolder(), name);
        // A name with ".fa" but not ".fastq" gets ">r" headers, and the others get "@r" with
        // quality lines.
        Reads.Write(path, bases, lineEnd);
        if (pipe)
            Reads.Pipe(path);

        var reader = WGSReadFilter.NgsReaderFactory.OpenFile(path);
        for (int i = 0; i < bases.Count; i++)
        {
            Assert.Equal(bases[i], Encoding.ASCII.GetString(reader.ReadSeqLine()));
            // ReadSeqBefore gives the header of the read just returned; Substring(1) drops its ">"
            // or "@".
            Assert.Equal("r" + i, Encoding.ASCII.GetString(reader.ReadSeqBefore()).Substring(1));
        }
        // Past the last read, ReadSeqLine returns null.
        Assert.Null(reader.ReadSeqLine());
        reader.Finish();
    }
}
