using System.IO;
using System.Text;

namespace CatalogLoader.Utils
{
    public delegate void CsvSmartReaderEvent(CsvSmartReader reader);

    /// <summary>
    /// Reads SourceFile record by record: OnLineRead is raised for each record while _csvReader
    /// stands on it, then OnFileFinished once at the end of the file.
    /// </summary>
    public class CsvSmartReader
    {
        public char CsvDelimeter = ',';
        public char CsvWrapper = '"';
        public Encoding Enc = Encoding.Default;
        public string SourceFile = "";

        public event CsvSmartReaderEvent OnLineRead;
        public event CsvSmartReaderEvent OnFileFinished;

        public CsvReaderStub _csvReader = null;

        public void Read()
        {
            using (var reader = new StreamReader(SourceFile, Enc))
            {
                _csvReader = new CsvReaderStub(reader, false, CsvDelimeter, CsvWrapper);
                while (_csvReader.ReadNextRecord())
                {
                    if (OnLineRead != null) OnLineRead(this);
                }
            }

            if (OnFileFinished != null) OnFileFinished(this);
        }

        /// <summary>
        /// Field fieldIndex of the current record; false when the record has no such field.
        /// </summary>
        public bool GetCsvValue(int fieldIndex, out string value)
        {
            value = "";
            if (_csvReader == null || fieldIndex < 0 || fieldIndex >= _csvReader.FieldCount)
            {
                return false;
            }

            value = _csvReader[fieldIndex];
            return true;
        }
    }
}
