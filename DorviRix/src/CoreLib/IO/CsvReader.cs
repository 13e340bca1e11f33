namespace CoreLib.IO
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads a comma separated file record by record. Fields may be quoted ("a, b"), with "" for a quote mark.
    /// </summary>
    public sealed class CsvReader : IDisposable
    {
        private readonly StreamReader _reader;

        public CsvReader(string path)
        {
            _reader = new StreamReader(path);
        }

        /// <summary>
        /// Fields of the current record.
        /// </summary>
        public string[] Fields { get; private set; }

        /// <summary>
        /// Moves to the next record; false at the end of the file.
        /// </summary>
        public bool ReadNextRecord()
        {
            var line = _reader.ReadLine();
            if (line == null)
            {
                return false;
            }
            var fields = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; ; i++)
            {
                if (i == line.Length)
                {
                    if (!quoted || (line = _reader.ReadLine()) == null)
                    {
                        break;
                    }
                    // a quoted field goes on over the line break
                    field.Append('\n');
                    i = -1;
                    continue;
                }
                var c = line[i];
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            Fields = fields.ToArray();
            return true;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
