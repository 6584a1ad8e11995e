using System.Text;

namespace DataConvertor
{
    /// <summary>
    /// Item of the encoding box: shows its name; items with an equal encoding are equal.
    /// </summary>
    public class CbItem
    {
        public string Text { get; private set; }
        public Encoding Value { get; private set; }

        public CbItem(string text, Encoding encoding)
        {
            Text = text;
            Value = encoding;
        }

        public override string ToString()
        {
            return Text;
        }

        public override bool Equals(object obj)
        {
            var item = obj as CbItem;
            return item != null && Equals(Value, item.Value);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }
    }
}
