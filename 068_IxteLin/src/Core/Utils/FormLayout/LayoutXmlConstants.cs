namespace IxteLin.Core.Utils.FormLayout
{
    /// <summary>
    /// A list of constants which are valid within a Xtra Dev XML Element.
    /// </summary>
    public sealed class LayoutXmlConstants
    {
        /// <summary>
        /// A list of valid attributes which can appear within a Xtra Dev XML Element definition.
        /// </summary>
        public sealed class Attributes
        {
            /// <summary>
            /// Attribute names are matched case-sensitively. Within an item, the value of the name
            /// attribute picks the property to fill, and ParseXml looks for the element whose name
            /// is Items.
            /// </summary>
            public const string Name = "name";
            /// <summary>
            /// ValidateXml requires this as the first attribute of the root, with value 1.0.
            /// </summary>
            public const string Version = "version";
            /// <summary>
            /// Must be the second attribute of the root, with value DataLayoutControl.
            /// </summary>
            public const string Application = "application";
            /// <summary>
            /// Any element carrying this attribute, whatever its value, is skipped when an item's
            /// properties are read.
            /// </summary>
            public const string IsKey = "iskey";
        }

        /// <summary>
        /// A list of valid element values which can appear within a Xtra Dev XML Element definition.
        /// </summary>
        public sealed class Attribute_Values
        {
            /// <summary>
            /// The value to expect for attribute "name".
            /// Indicates the start of one or more items that should appear within a app.
            /// </summary>
            public const string Items = "Items";

            /// <summary>
            /// The name of the control.
            /// </summary>
            public const string Name = "Name";

            /// <summary>
            /// The type of the control within the report form layout.
            /// </summary>
            public const string TypeName = "TypeName";

            /// <summary>
            /// The caption/text of the object.
            /// </summary>
            public const string Text = "Text";

            /// <summary>
            /// The name of the group control that contains the current control.
            /// </summary>
            public const string ParentName = "ParentName";

            /// <summary>
            /// Name of the control contained within this item.
            /// </summary>
            public const string ControlName = "ControlName";

            /// <summary>
            /// The location of the control.
            /// </summary>
            public const string Location = "Location";

            /// <summary>
            /// Specifies whether the label text is visible or not.
            /// </summary>
            public const string TextVisible = "TextVisible";

            /// <summary>
            /// Specifies whether the group is expanded or not.
            /// </summary>
            public const string Expanded = "Expanded";

            /// <summary>
            /// Specifies whether the group's expanded via an expand button or not.
            /// </summary>
            public const string ExpandButtonVisible = "ExpandButtonVisible";
        }

        /// <summary>
        /// A list of valid element values which can appear within a Xtra Dev XML Element definition.
        /// </summary>
        public sealed class Element_Values
        {
            /// <summary>
            /// A list of valid TypeName values which can appear within a Xtra Dev XML Element definition.
            /// </summary>
            public sealed class TypeNames
            {
                /// <summary>
                /// Group container control, holding an ordinary collapsed/expanded group.
                /// </summary>
                public const string LayoutGroup = "LayoutGroup";

                /// <summary>
                /// An empty control.
                /// </summary>
                public const string EmptySpaceItem = "EmptySpaceItem";

                /// <summary>
                /// Represents items that can only be placed within group containers (i.e. LayoutGroup).
                /// </summary>
                public const string LayoutGroupItem = "LayoutGroupItem";

                /// <summary>
                /// Represents items that can be placed within containers other than group containers.
                /// </summary>
                public const string LayoutControlItem = "LayoutControlItem";
            }
        }

        /// <summary>
        /// A list of valid element names which can appear within an Xtra Dev XML definition.
        /// </summary>
        public sealed class Elements
        {
            /// <summary>
            /// The root element must have exactly this name, or ValidateXml rejects the layout with
            /// InvalidOccurrenceReportFormLayoutException.
            /// </summary>
            public const string XtraSerializer = "XtraSerializer";
        }
    }
}
