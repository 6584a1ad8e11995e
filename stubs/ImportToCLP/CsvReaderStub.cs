// Stands in for the LumenWorks CSV reader (LumenWorks.Framework.IO.Csv.CsvReader, not served here)
// behind CsvSmartReader._csvReader and ExcelReader's text files: a small reader of delimited
// records with quote, escape and comment chars (null for none). A quote opens a quoted field only
// at its start; inside, the escape before a quote or itself gives that char (escape = quote, the
// default, doubles quotes) and delimiters and line breaks are kept. Records end at \r\n, \n or
// \r; empty lines and comment lines are skipped.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CatalogLoader.Utils
{
    public class CsvReaderStub
    {
        readonly TextReader _reader;
        readonly char _delimiter;
        readonly char? _quote;
        readonly char? _escape;
        readonly char? _comment;
        List<string> _fields = new List<string>();

        public CsvReaderStub(TextReader reader, bool hasHeaders, char delimiter, char quote)
            : this(reader, hasHeaders, delimiter, quote, quote, null)
        {
        }

        public CsvReaderStub(TextReader reader, bool hasHeaders, char delimiter, char? quote, char? escape, char? comment)
        {
            _reader = reader;
            _delimiter = delimiter;
            _quote = quote;
            _escape = escape;
            _comment = comment;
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
                    if (ch == _escape && (_reader.Peek() == _quote || _reader.Peek() == _escape)) field.Append((char)_reader.Read());
                    else if (ch == _quote) quoted = false;
                    else field.Append(ch);
                }
                else if (!started && (ch == '\r' || ch == '\n'))
                {
                    continue;
                }
                else if (!started && ch == _comment)
                {
                    _reader.ReadLine();
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && _reader.Peek() == '\n') _reader.Read();
                    break;
                }
                else
                {
                    started = true;
                    if (ch == _quote && field.Length == 0) quoted = true;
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
