/*
 * End-to-end tests of the HNA typing window: each builds a reads file, drives Form1 through its
 * controls and checks the report and assembly written beside the reads. Seed gets the locus
 * sequences from the same settings the form reads.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class HnaTypingTests
{
    static string Seed(string name)
    {
        // The Settings type is reached by name through reflection on the form's assembly, so the
        // test sees the same Default instance as the form.
        var settings = (ApplicationSettingsBase)typeof(WgsHnaTyping.Form1).Assembly
            .GetType("WgsHnaTyping.Properties.Settings").GetProperty("Default").GetValue(null);
        return (string)settings[name];
    }

    /// <summary>
    /// Picks the reads file in WgsHnaTyping's window and clicks Start.
    /// </summary>
    static void Type(string readsFile)
    {
        using (var form = new WgsHnaTyping.Form1())
        {
            // PerformClick raises Click only on a button that can be selected, so the form is
            // shown first.
            form.Show();
            Reads.Find<TextBox>(form, "textReadsFile").Text = readsFile;
            Reads.Find<Button>(form, "buttonStart").PerformClick();
        }
    }

    [Fact]
    public void StartTypesTheLocusOfTheReadsAndWritesItsSnpsAndAssembly()
    {
        // 27 reads of 60 bases, every third base from 0 on, over H3Seq and 40 bases past it; the
        // reads at odd starts hold A for G at column 51, and three in four are on the reverse strand.
        string reference = Seed("H3Seq") + Reads.RandomBases(new Random(3), 40);
        var reads = new List<string>();
        // Starts 0, 3, up to 78 give 27 reads, the last ending at 138, the contig length asserted
        // below.
        for (int start = 0; start + 60 <= reference.Length; start += 3)
        {
            string read = reference.Substring(start, 60);
            // Column 51 is covered by starts 0 to 48, 17 reads; the 8 odd ones hold A, giving A 8
            // (47.06%) and G 9 (52.94%).
            if (start % 2 == 1 && start <= 50)
                read = read.Substring(0, 50 - start) + "A" + read.Substring(51 - start);
            // Only starts at multiples of 4 stay forward, one read in four.
            reads.Add(start % 4 == 0 ? read : Reads.ReverseComplement(read));
        }
        string file = Path.Combine(Reads.NewFolder(), "sample.fastq");
        Reads.Write(file, reads);

        Type(file);

        string[] report = File.ReadAllLines(file + ".snp.txt");
        // HNA-2 has no block, and HNA-1, -4 and -5 get only a heading and a blank line, as no read
        // maps there.
        Assert.Equal(new[] { "HNA-1", "", "HNA-3",
            "HNA-3:51:Coverage=17: A  8( 47.06) C  0(  0.00) G  9( 52.94) T  0(  0.00)",
            "Recognized antigen->HNA-3", "", "HNA-4", "", "HNA-5", "" }, report);
        string[] ace = File.ReadAllLines(file + ".ace");
        // Four contigs, one per nonempty seed, are written even though only one holds reads.
        Assert.Equal("AS 4 27", ace[0]);
        Assert.Contains("CO Contig2 138 27 1 U", ace);
        Assert.Equal(27, ace.Count(line => line.StartsWith("AF 2.")));
        Assert.Equal(27, ace.Count(line => line.StartsWith("RD 2.")));
        Assert.Equal(27, ace.Count(line => line.StartsWith("AF ")));
    }

    [Fact]
    public void ReadsOfNoLocusRecognizeNoAntigen()
    {
        var random = new Random(4);
        string file = Path.Combine(Reads.NewFolder(), "other.fastq");
        // Twenty random 80-base reads match no seed, yet the header still lists four contigs with
        // zero reads.
        Reads.Write(file, Enumerable.Range(0, 20).Select(i => Reads.RandomBases(random, 80)).ToList());

        Type(file);

        Assert.DoesNotContain("Recognized antigen", File.ReadAllText(file + ".snp.txt"));
        Assert.Equal("AS 4 0", File.ReadLines(file + ".ace").First());
    }
}
