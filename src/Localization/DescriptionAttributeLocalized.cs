/*
 * Builds a description attribute whose text is the result of passing the key through the static
 * Localize method before the base constructor runs.
 */
using System;
using System.Linq;
using System.Resources;

namespace UBIK.UIBase.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    public partial class DescriptionAttributeLocalized : System.ComponentModel.DescriptionAttribute
    {
        public DescriptionAttributeLocalized(string key) : base(Localize(key)) { }
    }
}
