using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

// The forms share one display, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Reads and files that the tests write, and the controls they drive.
/// </summary>
static class Reads
{
    public static string RandomBases(Random random, int length)
    {
        var sb = new StringBuilder(length);
        for (int i = 0; i < length; i++)
            sb.Append("ACGT"[random.Next(4)]);
        return sb.ToString();
    }

    public static string ReverseComplement(string bases)
    {
        return new string(bases.Reverse().Select(c => "TGCAN"["ACGTN".IndexOf(c)]).ToArray());
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Writes read i under the header "@r{i}" (FASTQ) or "&gt;r{i}" (a name holding .fa but not
    /// .fastq), through gzip when the name holds .gz.
    /// </summary>
    public static void Write(string path, IList<string> reads, string lineEnd = "\n")
    {
        bool fastq = path.Contains(".fastq");
        var sb = new StringBuilder();
        for (int i = 0; i < reads.Count; i++)
        {
            sb.Append(fastq ? "@r" : ">r").Append(i).Append(lineEnd).Append(reads[i]).Append(lineEnd);
            if (fastq)
                sb.Append("+").Append(lineEnd).Append('I', reads[i].Length).Append(lineEnd);
        }
        using (Stream stream = Open(path, CompressionMode.Compress))
        {
            byte[] bytes = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Turns the file into a named pipe that a shell feeds with its first 1000 bytes and, after a
    /// pause, the rest, so the first read from the pipe comes back short.
    /// </summary>
    public static void Pipe(string path)
    {
        File.Move(path, path + ".src");
        Process.Start("mkfifo", "'" + path + "'").WaitForExit();
        Process.Start("sh", string.Format("-c \"(head -c 1000 '{0}.src'; sleep 0.3; tail -c +1001 '{0}.src') > '{0}'\"", path));
    }

    public static string ReadAll(string path)
    {
        using (var reader = new StreamReader(Open(path, CompressionMode.Decompress)))
            return reader.ReadToEnd();
    }

    static Stream Open(string path, CompressionMode mode)
    {
        Stream file = mode == CompressionMode.Compress ? File.Create(path) : File.OpenRead(path);
        return path.Contains(".gz") ? new GZipStream(file, mode) : file;
    }

    public static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }
}
