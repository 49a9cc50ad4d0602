// Stand-in for the host's library Lanvarel.alpha400Net: the property-grid editors, type
// converters and attributes named in src/, each a plain subclass of the framework's own kind.
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Lanvarel.alpha400Net
{
    public class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type type) : base(type) {}
    }

    public class HeaderLinesEditor : UITypeEditor {}
}

namespace Lanvarel.alpha400Net.Editors
{
    public class ExpandableObjectToEmptyStringConverter : ExpandableObjectConverter {}

    public class ObjectToEmptyStringConverter : TypeConverter {}

    public class ArrayToEmptyStringConverter : ArrayConverter {}

    public class BooleanTypeConverter : BooleanConverter {}

    public class ArrayEditor : UITypeEditor {}

    public class KeyboardEditor : UITypeEditor {}

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class BooleanYesNoAttribute : Attribute
    {
        public BooleanYesNoAttribute(string yes, string no)
        {
            Yes = yes;
            No = no;
        }

        public string Yes { get; private set; }

        public string No { get; private set; }
    }
}
