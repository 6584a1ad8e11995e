namespace DataConvertor
{
    /// <summary>
    /// "Settings" section of a .stpl template: the file and its reading options.
    /// </summary>
    public class SimpleTemplateSettings
    {
        public string FileName { get; set; }
        public string Delimiter { get; set; }
        public bool HasHeader { get; set; }
        public string Quote { get; set; }
        public string Escape { get; set; }
        public string Comment { get; set; }
        public int IgnoreFirst { get; set; }
        public int IgnoreLast { get; set; }
    }
}
