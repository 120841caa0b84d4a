/*
 * Appends lines to one text file under the data folder; the first push fixes a timestamped path,
 * so every later push of the same instance goes to that file.
 */
using System;
using System.IO;
using System.Linq;
using RALNOFEN.IO;

namespace RALNOFEN.Logging
{
    /// <summary>
    /// A plain text log kept on this device: &lt;directory&gt;/&lt;name&gt;_&lt;date-time&gt;.txt under
    /// the data folder, one pushed line a line.
    /// </summary>
    public class LocalLogger
    {
        private readonly string directory;
        private readonly string name;

        public string FilePath { get; private set; }

        public LocalLogger(string directory, string name)
        {
            this.directory = directory;
            this.name = name;
        }

        public void PushLine(string line) => PushLines(new[] { line });

        public void PushLines(params string[] lines)
        {
            // NextAvailableFilePath adds " (1)" and up when a file of that name and millisecond
            // already exists.
            if (FilePath == null)
            {
                string folder = DataManagement.PathForDataDirectory(directory);
                string safeName = IO.FilePath.SanitizeForFilename(name, defaultName: "Log");
                FilePath = IO.FilePath.NextAvailableFilePath(
                    Path.Combine(folder, $"{safeName}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.txt"));
            }

            // AppendAllLines makes the file on first use; a null line is written empty.
            File.AppendAllLines(FilePath, (lines ?? Array.Empty<string>()).Select(x => x ?? ""));
        }
    }
}
