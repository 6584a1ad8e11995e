// Stands in for the LumenWorks CSV reader (LumenWorks.Framework.IO.Csv.CsvReader, not served here)
// behind CsvSmartReader._csvReader: a small reader of delimited records with a quote char
// (a doubled quote inside a quoted field is one quote; quoted fields may span lines; empty lines
// are skipped).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CatalogLoader.Utils
{
    public class CsvReaderStub
    {
        readonly TextReader _reader;
        readonly char _delimiter;
        readonly char _quote;
        List<string> _fields = new List<string>();

        public CsvReaderStub(TextReader reader, bool hasHeaders, char delimiter, char quote)
        {
            _reader = reader;
            _delimiter = delimiter;
            _quote = quote;
            if (hasHeaders) ReadNextRecord();
            CurrentRecordIndex = -1;
        }

        public long CurrentRecordIndex { get; private set; }

        public int FieldCount { get { return _fields.Count; } }

        public string this[int field] { get { return _fields[field]; } }

        public bool ReadNextRecord()
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, started = false;
            int c;
            while ((c = _reader.Read()) != -1)
            {
                char ch = (char)c;
                if (quoted)
                {
                    if (ch != _quote) field.Append(ch);
                    else if (_reader.Peek() == _quote) field.Append((char)_reader.Read());
                    else quoted = false;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && _reader.Peek() == '\n') _reader.Read();
                    if (started) break;
                }
                else
                {
                    started = true;
                    if (ch == _quote) quoted = true;
                    else if (ch == _delimiter)
                    {
                        fields.Add(field.ToString());
                        field.Clear();
                    }
                    else field.Append(ch);
                }
            }

            if (!started) return false;
            fields.Add(field.ToString());
            _fields = fields;
            CurrentRecordIndex++;
            return true;
        }
    }
}
