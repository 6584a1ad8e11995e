/*
 * Searches a text file for a substring, starting at a byte offset and reading chunks through a
 * StreamReader in the Enc encoding, and returns the byte offset of the match. Each FindSubString
 * call opens a fresh reader through Init, which first closes the previous one with Terminate. The
 * search stops early when the inherited task info reports that the task can no longer continue.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace CyteBex
{
    public class BigTextFileHelper : Runnable
    {

        #region Variables
        private StreamReader _textReader = null;
        public Encoding Enc = Encoding.UTF8;
        #endregion

        public string FileName;

        /// <summary>
        /// Returns -1 if the text ends or the task stops before a match. On a match, middle holds
        /// the text from startIndex through the end of subString, and the result is the byte offset
        /// where the match begins. For example, in UTF-8 with no mark at startIndex 10, the prefix
        /// "aéb" before subString takes 1+2+1=4 bytes, so the method returns 14.
        /// </summary>
        public int FindSubString(int startIndex, string subString, out string middle)
        {
            middle = "";
            Init();
            var s = new StringBuilder();

            // The reader skips a byte order mark at startIndex, but its bytes still count in the
            // returned offset.
            byte[] bom = Enc.GetPreamble();
            byte[] head = new byte[bom.Length];
            _textReader.BaseStream.Seek(startIndex, SeekOrigin.Begin);
            int bomLength = _textReader.BaseStream.Read(head, 0, head.Length) == bom.Length && head.SequenceEqual(bom) ? bom.Length : 0;

            _textReader.BaseStream.Seek(startIndex, SeekOrigin.Begin);

            while (true)
            {
                if (!m_ti.CanContinue())
                {
                    break;
                }

                // After each chunk of up to 1000 characters, all the text read so far is searched
                // again, so a match split across chunks is still found.
                char[] chars = new char[1000];

                int numRead = _textReader.Read(chars, 0, chars.Length);

                if (numRead == 0)
                {
                    break;
                }

                for (int i = 0; i < numRead; i++)
                {
                    s.Append(chars[i]);
                }

                string sAct = s.ToString();

                int intMiddleIndex = sAct.IndexOf(subString);
                if (intMiddleIndex > -1)
                {
                    middle = sAct.Substring(0, intMiddleIndex);
                    // intMiddleIndex is in characters; middleByteCount is in bytes.
                    int middleByteCount = Enc.GetByteCount(middle);

                    middle = sAct.Substring(0, intMiddleIndex + subString.Length);

                    return startIndex + bomLength + middleByteCount;
                }
            }

            return -1;
        }

        public void Init()
        {
            // Closes any earlier reader first, so calling Init again does not leave the previous
            // file open.
            Terminate();

            _textReader = new StreamReader(FileName, Enc);
        }

        public void Terminate()
        {
            if (_textReader != null)
            {
                _textReader.Close();
                _textReader.Dispose();

            }
        }
    }
}
