/*
 * Describes one displayable property entry: its underlying base property, caption and name, index
 * and read-only order, category, value, and settable enabled, valid and saved flags.
 */
using UBIK.Kernel;

namespace UBIK.UIBase.MetaProperties
{
    public interface IUBIKMetaProperty
    {
        BaseProperty UBIKBaseProperty { get; set; }

        string Caption { get; set; }
        string PropertyName { get; set; }

        int Index { get; set; }
        int OrderID { get; }

        SelectiveItem Category { get; }


        object Value { get; set; }

        bool Enabled { get; set; }

        bool IsValid { get; set; }

        bool IsSaved { get; set; }
    }
}
