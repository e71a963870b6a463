/*
 * Collects a key length and hit count, filter sequences, a data folder and an output name, then
 * keeps each read that shares enough fixed-length substrings with the filter sequences.
 * ParseParams sets keyLen and hits whenever the parameter box changes. A folder change walks the
 * folder tree and lists, preselected, every file whose path contains the chosen suffix. Start cuts
 * each filter line into overlapping keyLen-long keys in setKey. FilterReads then scans every
 * selected file with those keys and appends kept reads to one output file as header and sequence
 * lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO.Compression;

namespace WGSReadFilter
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// These defaults mirror the designer's initial "-k 14 -h 2", because ParseParams runs only
        /// when that box changes.
        /// </summary>
        private int keyLen = 14;
        /// <summary>
        /// Number of non-overlapping key matches on one strand that a read needs before it is kept;
        /// FilterReads reads it as this.hits because a local of the same name shadows it.
        /// </summary>
        private int hits = 2;
        /// <summary>
        /// Upper-case keyLen-long substrings of the filter sequences, looked up for every window of
        /// every read.
        /// </summary>
        HashSet<string> setKey = new HashSet<string>();
        public Form1()
        {
            InitializeComponent();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            MessageBox.Show("k is key length; h is the number of key mappings", "parameters", MessageBoxButtons.OK);
        }

        private SimpleReadFilter srfilter;
        /// <summary>
        /// Stops before opening any file if there are no filter sequences or no selected files;
        /// otherwise all selected files are filtered into one output, and textMsg logs each file
        /// and the grand total.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (srfilter == null)
            {
                if (textFilter.Text.Length == 0)
                {
                    MessageBox.Show("No filtering sequences.", "No reference");
                    return;
                }
                // Starts a new set so keys from earlier filter text or an earlier key length do
                // not linger.
                setKey = new HashSet<string>();
                // The box holds CRLF lines, or LF lines under Mono. Each line is a separate
                // sequence, so no key spans a line break. Lines starting with '>' are headers and
                // empty lines are skipped.
                // Upper-casing matches the reads, which BinaryToString turns to upper case.
                string[] seqs = Regex.Split(textFilter.Text.ToUpper(), "\r?\n");
                foreach (string seq in seqs)
                {
                    if (seq.Length == 0 || seq[0] == '>')
                        continue;
                    // Takes a key at every offset, so keys overlap: with keyLen 14 a 16-base line
                    // gives offsets 0, 1 and 2, three keys, while a line shorter than keyLen gives
                    // none.
                    for (int i = 0; i <= seq.Length - keyLen; i++)
                    {
                        var key = seq.Substring(i, keyLen);
                        if (!setKey.Contains(key))
                            setKey.Add(key);
                    }
                }
            }
            if (listBox1.SelectedItems.Count == 0)
            {
                MessageBox.Show("No input files.", "No input");
                return;
            }
            var cursor0 = Cursor;
            Cursor = Cursors.WaitCursor;
            // Creates or overwrites the output file before the first read is scanned; a name
            // containing ".gz" makes it gzip-compressed.
            NgsWriter fileWriter = new NgsWriter(textOutFile.Text);
            // Counts the kept reads over all files.
            int nFiltered = 0;
            // Goes by index so files are filtered, and their reads written, in list order.
            for (int i = 0; i != listBox1.Items.Count; i++)
            {
                if (listBox1.GetSelected(i))
                {
                    string pathName = listBox1.Items[i].ToString();
                    textMsg.Text += "Investigate " + pathName + "...";
                    // The scan runs on the UI thread, so Update repaints the log now instead of
                    // after all files finish.
                    this.Update();
                    nFiltered += FilterReads(fileWriter, pathName);
                    textMsg.Text += "Fin\r\n";
                    this.Update();
                }
            }
            textMsg.Text += string.Format("All filtered read={0}", nFiltered);
            // Finish flushes and closes the output; the file is complete only after this call.
            fileWriter.Finish();
            Cursor = cursor0;
        }

        /// <summary>
        /// Reads one sequence line at a time, checks the forward strand and, only if that falls
        /// short, the reverse complement, and writes a read at most once. Returns the number of
        /// reads written from this file.
        /// </summary>
        private int FilterReads(NgsWriter fileWriter, string pathName)
        {
            int nHits = 0;
            INgsReader reader = NgsReaderFactory.OpenFile(pathName);
            byte[] fastaLine = reader.ReadSeqLine();
            while (fastaLine != null)
            {
                // Upper-cases the bases so they compare with the upper-case keys; bytes other than
                // ACGTN become '\0', so windows holding them match no key.
                string line = MyUtil.BinaryToString(fastaLine);
                int hits = 0;
                for (int i = 0; i <= line.Length - keyLen; i++)
                {
                    var key = line.Substring(i, keyLen);
                    if (setKey.Contains(key))
                    {
                        hits++;
                        // Together with the loop's own increment this skips a whole key, so
                        // matches never overlap: with keyLen 14 and a match at 10, the next window
                        // starts at 24.
                        i += keyLen - 1;
                        if (hits != this.hits)
                            continue;
                        // success!
                        var idline = reader.ReadSeqBefore();
                        // Replaces the header's first byte with '>' so the written record reads as
                        // FASTA whatever marker the input used.
                        idline[0] = (byte)'>';
                        fileWriter.WriteSeqBefore(idline);
                        fileWriter.WriteSeqLine(fastaLine);
                        nHits++;
                        break;
                    }
                }
                // The forward strand already reached the count, so the read has been written and
                // the reverse strand is skipped.
                if (hits == this.hits)
                {
                    fastaLine = reader.ReadSeqLine();
                    continue;
                }
                // The count restarts for the reverse complement; matches on the two strands are
                // never added together. The forward bytes, not the reverse complement, are what
                // get written.
                line = MyUtil.ReverseComplement(line);
                hits = 0;
                for (int i = 0; i <= line.Length - keyLen; i++)
                {
                    var key = line.Substring(i, keyLen);
                    if (setKey.Contains(key))
                    {
                        hits++;
                        i += keyLen - 1;
                        if (hits != this.hits)
                            continue;
                        // success!
                        var idline = reader.ReadSeqBefore();
                        idline[0] = (byte)'>';
                        fileWriter.WriteSeqBefore(idline);
                        fileWriter.WriteSeqLine(fastaLine);
                        nHits++;
                        break;
                    }
                }
                fastaLine = reader.ReadSeqLine();
            }
            // Closes this file's input stream after its last record.
            reader.Finish();
            return nHits;
        }

        /// <summary>
        /// Opens the dialog at the current folder when it exists; setting textFolder afterwards
        /// triggers its TextChanged handler, which relists the files.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(textFolder.Text))
                folderBrowserDialog1.SelectedPath = textFolder.Text;
            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK)
                return;
            if (folderBrowserDialog1.SelectedPath == "")
                return;
            textFolder.Text = folderBrowserDialog1.SelectedPath;
        }

        /// <summary>
        /// Runs on every change, including each keystroke; text that is not an existing directory
        /// shows the message and leaves the file list as it was.
        /// </summary>
        private void textFolder_TextChanged(object sender, EventArgs e)
        {
            if (textFolder.Text.Length == 0 || !Directory.Exists(textFolder.Text))
            {
                MessageBox.Show("The directory does not exist", "parameters", MessageBoxButtons.OK);
                return;
            }
            FindRuns();
        }

        /// <summary>
        /// Clears and rebuilds the list with a breadth-first walk of the folder and all its
        /// subfolders, then selects every entry. The suffix box is read only here, so changing it
        /// alone does not relist.
        /// </summary>
        private void FindRuns()
        {
            listBox1.Items.Clear();
            Queue<string> queueDir = new Queue<string>();
            queueDir.Enqueue(textFolder.Text);
            string postfix = cbFilter.Text;
            while (queueDir.Count > 0)
            {
                string dirName = queueDir.Dequeue();
                FindRunsInDir(dirName, postfix, queueDir);
            }
            for (int i=0; i<listBox1.Items.Count; i++)
                listBox1.SetSelected(i, true);
        }

        /// <summary>
        /// Queues subfolders for later and adds files whose full path contains postfix anywhere,
        /// not only at the end: ".fastq" also lists "a.fastq.gz", and a folder name containing it
        /// lists every file inside.
        /// </summary>
        private void FindRunsInDir(string dirName, string postfix, Queue<string> queueDir)
        {
            DirectoryInfo info = new DirectoryInfo(dirName);
            DirectoryInfo[] subInfos = info.GetDirectories();
            foreach (var subInfo in subInfos)
                queueDir.Enqueue(subInfo.FullName);
            FileInfo[] fileInfos = info.GetFiles();
            int index;
            foreach (var fileInfo in fileInfos)
            {
                index = 0;
                // An empty filter lists every file.
                if (postfix.Length > 0)
                {
                    index = fileInfo.FullName.IndexOf(postfix);
                }
                if (index >= 0)
                    listBox1.Items.Add(fileInfo.FullName);
            }
        }

        /// <summary>
        /// Upper-cases and splits on single spaces; a token "-K" or "-H" takes the next token when
        /// it starts with a digit and parses as an int. Returns false at the first other flag,
        /// keeping values set before it. "-k 20 -h 3" sets 20 and 3; "-k  20" leaves an empty token
        /// after "-K", so 20 is ignored; "-k20" is one token and changes nothing.
        /// </summary>
        private bool ParseParams()
        {
            string text = textParams.Text.ToUpper();
            var tokens = text.Split(' ');
            int n = 2;
            for (int i = 0; i < tokens.Length; i++)
            {
                if (tokens[i].Length > 1 && tokens[i][0] == '-')
                {
                    char c = tokens[i][1];
                    switch (c)
                    {
                        case 'K':
                            if (i + 1 < tokens.Length && tokens[i + 1].Length > 0 && Char.IsDigit(tokens[i+1][0]))
                            {
                                var token = tokens[i + 1].Trim();
                                if (int.TryParse(token, out n))
                                {
                                    keyLen = n;
                                    i++;
                                }
                            }
                            break;
                        case 'H':
                            if (i + 1 < tokens.Length && tokens[i + 1].Length > 0 && Char.IsDigit(tokens[i+1][0]))
                            {
                                var token = tokens[i + 1].Trim();
                                if (int.TryParse(token, out n))
                                {
                                    hits = n;
                                    i++;
                                }
                            }
                            break;
                        default:
                            return false;
                    }
                }
            }
            return true; // success
        }

        /// <summary>
        /// Parses on every edit; a bad flag shows the message and keeps the earlier values. A
        /// changed key length clears srfilter.
        /// </summary>
        private void textParams_TextChanged(object sender, EventArgs e)
        {
            int oldKeyLen = keyLen;
            if (!ParseParams())
            {
                MessageBox.Show("Wrong parameters:" + textParams.Text, "Parameters Error");
                return;
            }
            if (oldKeyLen != keyLen)
                srfilter = null;
        }

        /// <summary>
        /// Any change to the filter text clears srfilter.
        /// </summary>
        private void textFilter_TextChanged(object sender, EventArgs e)
        {
            srfilter = null;
        }

        /// <summary>
        /// Starts from the current output name and copies the chosen path back only when the dialog
        /// is confirmed.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            saveFileDialog1.FileName = textOutFile.Text;
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            if (saveFileDialog1.FileNames.Length == 0)
                return;
            textOutFile.Text = saveFileDialog1.FileName;
        }
    }
}
