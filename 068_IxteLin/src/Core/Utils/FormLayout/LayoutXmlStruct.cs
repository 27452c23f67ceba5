namespace IxteLin.Core.Utils.FormLayout
{
    /// <summary>
    /// Used to define an item instance to be retrieved from a Layout XML string
    /// </summary>
    public class LayoutXmlStruct
    {
        /// <summary>
        /// Properties missing from the XML keep their defaults: null strings, zero coordinates and
        /// false flags.
        /// </summary>
        public string TypeName { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public string ParentName { get; set; }
        public bool TextVisible { get; set; }
        public bool ExpandButtonVisible { get; set; }
        public bool Expanded { get; set; }
    }
}
