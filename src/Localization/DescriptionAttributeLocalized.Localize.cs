using UBIK.UIBase.Resources;

namespace UBIK.UIBase.Localization
{
    public partial class DescriptionAttributeLocalized
    {
        /// <summary>
        /// The text the string resources hold for the key, in their culture.
        /// </summary>
        private static string Localize(string key)
        {
            return strings.ResourceManager.GetString(key, strings.Culture);
        }
    }
}
