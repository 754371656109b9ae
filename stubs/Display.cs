// Stand-in for the product's display assembly (namespace UBIK.Display); not the product's code.
using System;
using System.Drawing;
using System.IO;

namespace UBIK.Display
{
    /// <summary>
    /// Holds an object's icon as base64 PNG text, the form UIFunctions.GetStringFromImage makes.
    /// </summary>
    public class DisplayData
    {
        public string Icon { get; set; }

        public Image IconImage()
        {
            if (string.IsNullOrEmpty(Icon))
                return null;
            return Image.FromStream(new MemoryStream(Convert.FromBase64String(Icon)));
        }
    }
}
