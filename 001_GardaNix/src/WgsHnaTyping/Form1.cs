/*
 * A window that takes a reads file path, typed or picked in the open dialog, and on Start types
 * the HNA loci found in it. buttonStart_Click builds one WgsSnpMapper over the file and extends
 * each nonempty seed from the application settings into a contig. Each contig goes into a
 * SimpleAssemblyAce while its SNP rows are written to the reads path plus ".snp.txt". The assembly
 * is then written to the reads path plus ".ace", and each placed read's bases are fetched again
 * from the same mapper, so the mapper must stay in use until the ACE loop ends. Progress lines
 * pile up in textMsg.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GardaNix.GSLib;

namespace WgsHnaTyping
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Seeding the dialog with the current text opens it at the typed path; a cancel leaves
            // the box as it was.
            openFileDialog1.FileName = textReadsFile.Text;
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            textReadsFile.Text = openFileDialog1.FileName;
        }

        /// <summary>
        /// Start handler. It indexes the reads file, extends each HNA seed into a contig, then
        /// writes the SNP report and the ACE assembly beside the reads file.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            string readsFile = textReadsFile.Text;
            // An empty or absent path stops here, before either output file is created.
            if (readsFile.Length == 0 || !File.Exists(readsFile))
            {
                MessageBox.Show("No input file.", "No input");
                return;
            }
            // The old cursor is kept so it can be put back once both files are written.
            var cursor0 = Cursor;
            Cursor = Cursors.WaitCursor;
            WgsSnpMapper mapper = new WgsSnpMapper(readsFile);
            var settings = Properties.Settings.Default;
            // The seed of locus HNA-n is seeds[n - 1]; an empty seed (HNA-2) is skipped.
            string[] seeds = { settings.H1Seq, settings.H2Seq, settings.H3Seq, settings.H4Seq, settings.H5Seq };
            SimpleAssemblyAce assembly = new SimpleAssemblyAce();
            string snpFile = readsFile + ".snp.txt";
            // One writer serves every locus, so the blocks appear in the report in seed order.
            SimpleSnpWriter snpWriter = new SimpleSnpWriter(snpFile);
            for (int n = 1; n <= seeds.Length; n++)
            {
                if (seeds[n - 1].Length == 0)
                    continue;
                string locus = "HNA-" + n;
                SimpleContigAce contig = mapper.ExtendMap(seeds[n - 1]);
                assembly.AddContig(contig);
                // The heading goes out before any SNP row and the blank line closes the block, so
                // a locus where nothing maps still gets a heading and a blank line.
                snpWriter.WriteHeadRecord(locus);
                List<Base> columns = contig.overSeq.BaseList;
                for (int i = 0; i < columns.Count; i++)
                {
                    Base column = columns[i];
                    // A column where more than one nucleotide passes the Colors threshold is a SNP;
                    // its position counts from 1.
                    if (column.Colors() > 1)
                        snpWriter.WriteSnpRecord(locus + ":" + (i + 1), column.GetNuclotideCount('A'),
                            column.GetNuclotideCount('C'), column.GetNuclotideCount('G'), column.GetNuclotideCount('T'));
                }
                // A locus is reported as recognized as soon as any read was placed on its contig,
                // whatever SNPs were found.
                if (contig.listReadLocation.Count > 0)
                    snpWriter.WriteBiomarkerRecord(locus);
                snpWriter.WriteLine();
                // totalReadCount counts repeats of a read, so it can exceed
                // listReadLocation.Count.
                textMsg.Text += string.Format("{0}: reads={1} length={2}\r\n", locus, contig.totalReadCount, contig.strSeq.Length);
                // The handler runs on the UI thread, so Update repaints the box before the next
                // locus is mapped.
                this.Update();
            }
            // The SNP report is closed here because the assembly is written to a separate file.
            snpWriter.Close();

            string aceFile = readsFile + ".ace";
            SimpleAceWriter aceWriter = new SimpleAceWriter(aceFile);
            aceWriter.WriteRecordAS(assembly.contigCount, assembly.readCount);
            // Contigs are numbered from 1 in the order they were added, so a skipped seed leaves
            // no gap: with HNA-2 empty, HNA-3 is contig 2.
            int contigID = 0;
            foreach (SimpleContigAce contig in assembly.listContigAce)
            {
                contigID++;
                aceWriter.WriteRecordCO(contigID.ToString(), contig.strSeq, contig.totalReadCount);
                aceWriter.WriteRecordBQ(contig.strSeq.Length);
                // Every AF record of a contig is written before its RD records, which is why the
                // read locations are walked twice.
                foreach (ReadLocation location in contig.listReadLocation)
                    aceWriter.WriteRecordAF(contigID, location.readID, location.readCount, location.readPos);
                foreach (ReadLocation location in contig.listReadLocation)
                    aceWriter.WriteRecordRD(contigID, location.readID, location.readCount, mapper.ReadString(location.readID));
            }
            aceWriter.Close();
            textMsg.Text += snpFile + "\r\n" + aceFile + "\r\n";
            Cursor = cursor0;
        }
    }
}
