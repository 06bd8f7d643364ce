/*
 * Gathers log text in memory and writes it out only when UpdateLog is called. UpdateLog appends
 * the text to the named file and then empties the buffer, so each piece of text reaches the file
 * once.
 */
namespace DVDSwarm
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Collects a job's log and appends what was collected to the log file at each update.
    /// </summary>
    public sealed class LogWriter
    {
        private readonly StringBuilder _buffer = new StringBuilder();
        private readonly string _filename;

        public LogWriter(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("filename is null or empty.");
            }

            _filename = filename;
        }

        public string Filename
        {
            get { return _filename; }
        }

        public void Append(object value)
        {
            _buffer.Append(value);
        }

        public void AppendLine()
        {
            _buffer.AppendLine();
        }

        public void AppendLine(string value)
        {
            _buffer.AppendLine(value);
        }

        public void UpdateLog()
        {
            File.AppendAllText(_filename, _buffer.ToString());
            // Cleared after the write, so if the append throws, this line is not reached and the
            // text is kept for the next UpdateLog.
            _buffer.Length = 0;
        }
    }
}
