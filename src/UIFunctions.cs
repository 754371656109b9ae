/*
 * Static WinForms helpers for icons, fonts, hashing and launching documents, with no state of
 * their own beyond two key prefixes. Each image method draws onto a new bitmap the size of its
 * source and returns null for a null source, except OverlayChar. GetImageIndexForImageList applies
 * grayscale, a triangle mark and a release-state tint to an object's icon. It caches the result in
 * the caller's ImageList under a key built from the same steps and returns that key's index. Every
 * font setter funnels into ToggleFontStyle. The document openers resolve a path, through a
 * relative file system if needed, and start a process; OpenReportDocument takes its program from
 * GetExeCommandForFileExtension and its arguments from GetReportStartArguments and
 * PackConnectString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace UBIK.UIBase
{
    public static class UIFunctions
    {
        /// <summary>
        /// Prepended to an ImageList key when the grayscale system-object variant of an icon is
        /// cached, so it never collides with the plain entry of the same name; "Pump" becomes
        /// "SYS_Pump".
        /// </summary>
        private const string SYSIMAGEPREFIX = "SYS_";
        /// <summary>
        /// Prepended after SYSIMAGEPREFIX when the triangle-marked content variant is cached, so a
        /// system content icon for "Pump" is stored as "CONTENT_SYS_Pump".
        /// </summary>
        private const string CONTENTIMAGEPREFIX = "CONTENT_";

        /// <summary>
        /// Converts an image to gray scale
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Image ConvertToGrayScale(Image original)
        {
            //make an empty bitmap the same size as the original
            if (original != null)
            {
                // The result is drawn into a new bitmap of the source's size, so the caller's
                // image is left unchanged and the returned bitmap belongs to the caller. Through
                // the matrix below each output channel equals 0.3 R + 0.59 G + 0.11 B of the
                // source pixel, and alpha passes through; a pure red pixel (255, 0, 0) becomes
                // about (77, 77, 77).
                Bitmap newBitmap = new Bitmap(original.Width, original.Height);
                Graphics g = Graphics.FromImage(newBitmap);

                //the grayscale ColorMatrix
                System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
                    new float[][]
                    {
                        new float[] {.3f, .3f, .3f, 0, 0},
                        new float[] {.59f, .59f, .59f, 0, 0},
                        new float[] {.11f, .11f, .11f, 0, 0},
                        new float[] {0, 0, 0, 1, 0},
                        new float[] {0, 0, 0, 0, 1}
                    });

                //create some image attributes
                System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

                //set the color matrix attribute
                attributes.SetColorMatrix(colorMatrix);

                //draw the original image on the new image
                //using the grayscale color matrix
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                   0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

                //dispose the Graphics object
                g.Dispose();
                // A null original skips all drawing and returns null, so GetImageIndexForImageList
                // can pass in a missing icon and still get null back rather than an exception.
                return newBitmap;
            }
            else
                return null;
        }

        /// <summary>
        /// Converts an image to red scale
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Image ConvertToRedScale(Image original)
        {
            //make an empty bitmap the same size as the original
            if (original != null)
            {
                // Same new-bitmap approach as ConvertToGrayScale, but the matrix pushes the source
                // toward red: output R = 0.7 R + 0.4 G + 0.2 B, while G and B each take 0.1 of
                // every input channel. White (255, 255, 255) gives R = 1.3 × 255, clamped to 255,
                // and G = B ≈ 77, so bright pixels turn pink-red and dark ones stay dark.
                Bitmap newBitmap = new Bitmap(original.Width, original.Height);
                Graphics g = Graphics.FromImage(newBitmap);

                //the redscale ColorMatrix
                System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
                    new float[][] 
                    {
                        new float[] {.7f, .1f, .1f, 0, 0},
                        new float[] {.4f, .1f, .1f, 0, 0},
                        new float[] {.2f, .1f, .1f, 0, 0},
                        new float[] {0, 0, 0, 1, 0},
                        new float[] {0, 0, 0, 0, 1}
                    });

                //create some image attributes
                System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

                //set the color matrix attribute
                attributes.SetColorMatrix(colorMatrix);

                //draw the original image on the new image
                //using the redscale color matrix
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                   0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

                //dispose the Graphics object
                g.Dispose();
                return newBitmap;
            }
            else
                return null;
        }

        /// <summary>
        /// Converts an image to a color scale of the given color.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="color"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public static Image ConvertToColorScale(Image original, Color color, Color alpha)
        {
            //make an empty bitmap the same size as the original
            if (original != null)
            {
                // Unlike the two fixed scales, this matrix is the grayscale weights multiplied
                // column by column by the target color. A pixel's grey value v therefore becomes
                // (v·R/255, v·G/255, v·B/255) of that color. Only the color's RGB is read; its
                // alpha is not applied, and the source alpha passes through.
                Bitmap newBitmap = new Bitmap(original.Width, original.Height);
                Graphics g = Graphics.FromImage(newBitmap);

                float r, gr, b; // color values;
                // Channel bytes are scaled to 0..1 so they act as multipliers; with color (150,
                // 150, 255), r ≈ 0.59, gr ≈ 0.59 and b = 1, so a mid-grey pixel of 128 comes out
                // about (75, 75, 128).
                r = color.R / 255f;
                gr = color.G / 255f;
                b = color.B / 255f;

                //the color scale ColorMatrix
                System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
                    new float[][] 
                    {
                        new float[] {.3f * r, .3f * gr, .3f * b, 0, 0},
                        new float[] {.59f * r, .59f * gr, .59f * b, 0, 0},
                        new float[] {.11f * r, .11f * gr, .11f * b, 0, 0},
                        new float[] {0, 0, 0, 1, 0},
                        new float[] {0, 0, 0, 0, 1}
                    });

                //create some image attributes
                System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

                //set the color matrix attribute
                attributes.SetColorMatrix(colorMatrix);

                //draw the original image on the new image
                //using the color scale matrix
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                   0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

                //dispose the Graphics object
                g.Dispose();
                return newBitmap;
            }
            else
                return null;
        }

        /// <summary>
        /// Overlays a char to an image
        /// </summary>
        /// <param name="original"></param>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Image OverlayChar(Image original, char text, Font font, Color color)
        {
            // A missing original is not an error here. Both branches fall back to a default font
            // when none is given, and the null branch draws the character alone on a blank bitmap
            // instead of returning null.
            if (original != null)
            {
                if (font == null)
                    font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
                Bitmap newBitmap = new Bitmap(original.Width, original.Height);
                Graphics g = Graphics.FromImage(newBitmap);
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel);
                // The character is drawn from the top-left corner with no scaling, so any part of
                // a glyph larger than the bitmap falls outside it and is not shown.
                g.DrawString(Convert.ToString(text), font, new SolidBrush(color), new Point(0, 0));
                g.Dispose();
                return newBitmap;
            }
            else
            {
                if (font == null)
                    font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);
                // Fixed 16 by 16 canvas, fully transparent until the character is drawn on it.
                Bitmap newBitmap = new Bitmap(16, 16);
                Graphics g = Graphics.FromImage(newBitmap);
                g.DrawString(Convert.ToString(text), font, new SolidBrush(color), new Point(0, 0));
                g.Dispose();
                return newBitmap;
            }
        }

        /// <summary>
        /// Overlays a simple frame to an object image
        /// </summary>
        /// <param name="original"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Image OverlayFrame(Image original, Color color)
        {
            if (original != null)
            {
                Bitmap newBitmap = new Bitmap(original.Width, original.Height);
                Graphics g = Graphics.FromImage(newBitmap);
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel);
                // The rectangle ends at Width - 1 and Height - 1 because a one-pixel pen draws the
                // right and bottom edges at x + width and y + height. Without the minus one, those
                // edges would fall just outside the bitmap. For a 16 by 16 icon the frame covers
                // pixels 0 to 15.
                g.DrawRectangle(new Pen(color), 0, 0, original.Width - 1, original.Height - 1);
                g.Dispose();
                return newBitmap;
            }
            else
                return null;
        }

        /// <summary>
        /// Overlays a simple dot to an object image
        /// </summary>
        /// <param name="original"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Image OverlayDot(Image original, Color color)
        {
            if (original != null)
            {
                Bitmap newBitmap = new Bitmap(original.Width, original.Height);
                Graphics g = Graphics.FromImage(newBitmap);
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel);
                // The dot fills the top-left quarter: a 16 by 16 icon gets an 8 by 8 circle at the
                // origin, and through integer division a 15 by 15 icon gets a 7 by 7 one.
                g.FillEllipse(new SolidBrush(color), 0, 0, original.Width / 2, original.Height / 2);
                g.Dispose();
                return newBitmap;
            }
            else
                return null;
        }

        /// <summary>
        /// Overlays a simple triangle to an object image
        /// </summary>
        /// <param name="original"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Image OverlayTriangle(Image original, Color color)
        {
            if (original != null)
            {
                Bitmap newBitmap = new Bitmap(original.Width, original.Height);
                Graphics g = Graphics.FromImage(newBitmap);
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel);
                Point[] points = new Point[3];
                points[0] = new Point(0, 0);
                // Right-angled triangle in the top-left corner, with legs one third of the height
                // and width, truncated by integer division; a 16 by 16 icon gives legs of 5
                // pixels.
                points[1] = new Point(0, original.Height/3);
                points[2] = new Point(original.Width/3, 0);
                g.FillPolygon(new SolidBrush(color), points);
                g.Dispose();
                return newBitmap;
            }
            else
                return null;
        }

        /// <summary>
        /// Convenience overload without content marking or release state; it forwards contentObj as
        /// false.
        /// </summary>
        public static int GetImageIndexForImageList(UBIK.Kernel.MetaClass mc, string defaultkey, ImageList il, bool systemObj)
        {
            return GetImageIndexForImageList(mc, defaultkey, il, systemObj, false);
        }

        public static int GetImageIndexForImageList(UBIK.Kernel.MetaClass mc, string defaultkey, ImageList il, bool systemObj, bool contentObj)
        {
            // Forwards relState as Unknown, which the main overload treats as no release-state
            // tint and no key prefix.
            return GetImageIndexForImageList(mc, defaultkey, il, systemObj, contentObj, Utility.ReleaseStates.Unknown);
        }

        public static int GetImageIndexForImageList(UBIK.Kernel.MetaClass mc, string defaultkey, ImageList il, bool systemObj, bool contentObj, Utility.ReleaseStates relState)
        {
            // The cast selects the BaseClass overload; without it the call would resolve to this
            // same MetaClass overload and recurse without end.
            return GetImageIndexForImageList((Kernel.BaseClass)mc, defaultkey, il, systemObj, contentObj, relState);
        }

        /// <summary>
        /// Builds a key and an image in step with each other and stores the image only if the key
        /// is absent. It returns the key's index, which is -1 when nothing could be stored. For
        /// "Pump" with systemObj, contentObj and Beta, the key becomes "BetaCONTENT_SYS_Pump", and
        /// the icon is grayscaled, marked with a triangle and tinted.
        /// </summary>
        public static int GetImageIndexForImageList(Kernel.BaseClass bc, string defaultkey, ImageList il, bool systemObj, bool contentObj, Utility.ReleaseStates relState)
        {
            string key = defaultkey;
            Image img = null;
            if (bc != null)
            {
                Display.DisplayData dd;
                if (bc is Kernel.MetaClass)
                    dd = (bc as Kernel.MetaClass).DisplayData;
                else
                    dd = bc.DisplayData;
                if (dd == null)
                {
                    // Without display data the object falls back to the image already stored under
                    // defaultkey; the ImageList indexer gives null if that key is absent.
                    img = il.Images[defaultkey];
                    key = defaultkey;
                }
                else
                {
                    Image imgtest = dd.IconImage();
                    if (imgtest == null)
                    {
                        key = defaultkey;
                        img = il.Images[defaultkey];
                    }
                    else
                    {
                        // With its own icon, the key becomes the object's Name. Objects sharing a
                        // name therefore share one cached entry, and whichever icon was stored
                        // first under that name is reused.
                        key = bc.Name;
                        img = imgtest;
                    }
                }
                // Each active flag wraps both the key and the image, always in the order system,
                // content, release state, so the same flags rebuild the same key and hit the
                // cached entry.
                if (systemObj)
                {
                    key = SYSIMAGEPREFIX + key;
                    img = UIFunctions.ConvertToGrayScale(img);
                }
                if (contentObj)
                {
                    key = CONTENTIMAGEPREFIX + key;
                    img = UIFunctions.OverlayTriangle(img, Color.Blue);
                }
                // Unknown and Apsolete leave the icon untinted and the key unprefixed. Every other
                // state tints with the light color from GetMetaClassReleaseStateColor, of which
                // ConvertToColorScale uses only the RGB.
                if (relState != Utility.ReleaseStates.Unknown && relState != Utility.ReleaseStates.Apsolete)
                {
                    key = relState.ToString() + key;
                    img = UIFunctions.ConvertToColorScale(img, GetMetaClassReleaseStateColor(relState, true), Color.LightGray);
                }
                // An existing key wins: the freshly built image is not stored, and the earlier one
                // keeps its index. A null image is never added, so when neither an icon nor a
                // default image exists, the next line yields -1.
                if (!(il.Images.ContainsKey(key)) && img != null) il.Images.Add(key, img);
                return il.Images.IndexOfKey(key);
            }
            else
            {
                // A null object skips every variant and returns the plain default entry's index,
                // or -1 if defaultkey is not in the list.
                return il.Images.IndexOfKey(defaultkey);
            }
        }

        /// <summary>
        /// With light set, each state gets a pale color with alpha 50, used for tinting icons;
        /// otherwise it gets a solid color. Apsolete and Unknown ignore light, and any enum value
        /// not listed falls to black.
        /// </summary>
        public static Color GetMetaClassReleaseStateColor(Utility.ReleaseStates relState, bool light = false)
        {
            Color color = Color.Transparent;
            switch (relState)
            {
                case Utility.ReleaseStates.Beta:
                    color = light ? Color.FromArgb(50, 150, 150, 255) : Color.Blue;
                    break;
                case Utility.ReleaseStates.Released:
                    color = light ? Color.FromArgb(50, 127, 255, 127) : Color.Green;
                    break;
                case Utility.ReleaseStates.RC:
                    color = light ? Color.FromArgb(50, 255, 255, 127) : Color.FromArgb(255, 180, 180, 0);
                    break;
                case Utility.ReleaseStates.Alpha:
                    color = light ? Color.FromArgb(50, 140, 255, 255) : Color.Cyan;
                    break;
                case Utility.ReleaseStates.Development:
                    color = light ? Color.FromArgb(50, 255, 150, 240) : Color.DarkMagenta;
                    break;
                case Utility.ReleaseStates.Apsolete:
                    color = Color.Gray;
                    break;
                case Utility.ReleaseStates.Unknown:
                    color = Color.Transparent;
                    break;
                default:
                    color = Color.Black;
                    break;
            }
            return color;
        }

        public static Image GetImageFromBaseClass(Kernel.BaseClass bc, Image defaultimage)
        {
            Image img = null;
            // bc itself must not be null, since DisplayData is read from it directly; only missing
            // display data or a missing icon leads to the default image, which may itself be null.
            if (bc.DisplayData != null)
                img = bc.DisplayData.IconImage();
            if (img == null)
                img = defaultimage;
            return img;
        }

        /// <summary>
        /// Gets a base64 string from an image file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetStringFromImage(string fileName)
        {
            // Any failure, such as a missing or unreadable file, is caught and returns an empty
            // string, so callers see "" rather than an exception.
            try
            {
                using (Image img = Image.FromFile(fileName))
                using (MemoryStream ms = new MemoryStream())
                {
                    // The image is re-encoded as PNG whatever its file format, so the Base64 text
                    // always holds PNG data. Both using blocks release the file and stream before
                    // the string is returned.
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Set the font to bold
        /// </summary>
        /// <param name="font"></param>
        /// <param name="bold"></param>
        /// <returns></returns>
        public static Font SetFontBold(System.Drawing.Font font, bool bold)
        {
            // Every style setter routes through ToggleFontStyle with a single flag, so the
            // null-font default and the set/clear rules apply to all of them alike.
            return ToggleFontStyle(font, FontStyle.Bold, bold);
        }

        /// <summary>
        /// Set the font to strikeout
        /// </summary>
        /// <param name="font"></param>
        /// <param name="strikeout"></param>
        /// <returns></returns>
        public static Font SetFontStrikeout(System.Drawing.Font font, bool strikeout)
        {
            return ToggleFontStyle(font, FontStyle.Strikeout, strikeout);
        }

        /// <summary>
        /// Set the font to underline
        /// </summary>
        /// <param name="font"></param>
        /// <param name="underline"></param>
        /// <returns></returns>
        public static Font SetFontUnderline(System.Drawing.Font font, bool underline)
        {
            return ToggleFontStyle(font, FontStyle.Underline, underline);
        }

        /// <summary>
        /// Toggle the font style in one call
        /// </summary>
        /// <param name="font"></param>
        /// <param name="style"></param>
        /// <param name="activate"></param>
        /// <returns></returns>
        public static Font ToggleFontStyle(System.Drawing.Font font, FontStyle style, bool activate)
        {
            // A null font is replaced by a default regular 8.25 point font, so a Font is returned
            // even for null input.
            if (font == null)
                font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular);
            System.Drawing.FontStyle fs = font.Style;
            if (activate)
            {
                // Setting only ORs the flag in when it is missing, leaving the other style bits as
                // they are.
                if ((fs & style) == 0)
                {
                    fs |= style;
                }
            }
            else
            {
                if ((fs & style) != 0)
                {
                    // The XOR runs only when the flag is present, so here it always clears and
                    // never sets; Bold | Italic with style Bold and activate false gives Italic.
                    fs ^= style;
                }
            }
            // A new Font is built from the old one with the adjusted style; the passed font is
            // neither changed nor disposed, so the caller still owns it.
            font = new Font(font, fs);
            return font;
        }

        /// <summary>
        /// Set the font to italic
        /// </summary>
        /// <param name="font"></param>
        /// <param name="italic"></param>
        /// <returns></returns>
        public static Font SetFontItalic(System.Drawing.Font font, bool italic)
        {
            return ToggleFontStyle(font, FontStyle.Italic, italic);
        }

        /// <summary>
        /// Hashes a string, used to hash passwords
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string HashString(string input)
        {
            // Takes the MD5 digest of the input's ASCII bytes, then turns the 16 digest bytes back
            // into text with ASCII decoding. A stored hash matches only if it was produced by this
            // same method.
            System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.ASCII.GetBytes(input);
            bs = x.ComputeHash(bs);
            string output = System.Text.Encoding.ASCII.GetString(bs);
            return output;
        }

        /// <summary>
        /// Matches a string to a hashed string
        /// </summary>
        /// <param name="str"></param>
        /// <param name="hash"></param>
        /// <returns></returns>
        public static bool HashMatch(string str, string hash)
        {
            // Recomputes the hash of str on each call and compares with string.Equals, which is
            // ordinal and case-sensitive.
            return (HashString(str).Equals(hash));
        }

        /// <summary>
        /// ext is expected with its leading dot, as in the ".xlsx" that OpenReportDocument passes;
        /// an empty extension returns "" without touching the registry.
        /// </summary>
        public static string GetExeCommandForFileExtension(string ext)
        {
            string output = "";
            if (ext != "")
            {
                string keyName = string.Format(@"HKEY_CLASSES_ROOT\{0}", ext);
                // The extension key's default value names the program identifier.
                // Registry.GetValue returns null for a missing key, which the as-cast and the
                // empty check below turn into an empty result.
                string associatedProgramKey = Microsoft.Win32.Registry.GetValue(keyName, string.Empty, string.Empty) as string;

                if (!string.IsNullOrEmpty(associatedProgramKey))
                {
                    keyName = string.Format(@"HKEY_CLASSES_ROOT\{0}\shell\open\command", associatedProgramKey);
                    string value = Microsoft.Win32.Registry.GetValue(keyName, string.Empty, string.Empty) as string;
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Every double quote is stripped, then everything from the last '/' onward
                        // is cut as a switch. The command "C:\App\app.exe" /dde becomes
                        // C:\App\app.exe /dde and then C:\App\app.exe.
                        output = CleanString(value, "\"");
                        int switchIndex = output.LastIndexOf('/');
                        // A command with no '/' is returned whole once the quotes are removed.
                        if (switchIndex >= 0)
                            output = output.Remove(switchIndex).TrimEnd();
                    }
                }
            }
            return output;
        }

        public static void OpenFileDocument(Document.DocumentClass document)
        {
            if (document != null)
            {
                String fullPathDoc;
                // A document with a local copy is opened from its local path instead of its stored
                // path.
                if (document.IsLocalDoc)
                    fullPathDoc = document.LocalFullPath;
                else
                    fullPathDoc = document.FullPath;
                if (!String.IsNullOrEmpty(fullPathDoc))
                {
                    // For a relative file system, a path not found as a file on disk is replaced
                    // by the absolute URI the file system resolves it to; a path that exists is
                    // used as is.
                    if (document.Environment.FileSystem.Type == Kernel.FileSystemTypes.Relative)
                    {
                        Kernel.IFileSystem relFS = document.Environment.FileSystem;
                        if (relFS != null && relFS.Type == Kernel.FileSystemTypes.Relative)
                        {
                            Uri absoluteUri = relFS.GetUri(fullPathDoc);
                            if (!File.Exists(fullPathDoc))
                            {
                                fullPathDoc = absoluteUri.AbsoluteUri;
                            }
                        }
                    }
                    // Process.Start receives the document itself rather than a program, so which
                    // application opens it depends on the system's handling of that path.
                    Process.Start(fullPathDoc);
                }
            }
        }

        public static void OpenReportDocument(Document.ReportDocument document)
        {
            if (document != null)
            {
                string fullPathDoc = document.FullPath;
                string exeComm = "";
                // Only CARRXL reports get a program, the one associated with .xlsx; JaspER, gOSPL
                // and any other type leave exeComm empty, so the check below skips the launch.
                switch (document.ReportType)
                {
                    case Document.ReportType.CARRXL:
                        exeComm = UIFunctions.GetExeCommandForFileExtension(".xlsx");
                        break;
                    case Document.ReportType.JaspER:
                        break;
                    case Document.ReportType.gOSPL:
                        break;
                }
                if (!string.IsNullOrEmpty(fullPathDoc) && !string.IsNullOrEmpty(exeComm))
                {
                    if (document.Environment.FileSystem.Type == Kernel.FileSystemTypes.Relative)
                    {
                        Kernel.IFileSystem relFS = document.Environment.FileSystem;
                        if (relFS != null && relFS.Type == Kernel.FileSystemTypes.Relative)
                        {
                            Uri absoluteUri = relFS.GetUri(fullPathDoc);
                            if (!File.Exists(fullPathDoc))
                            {
                                fullPathDoc = absoluteUri.AbsoluteUri;
                            }
                        }
                    }
                    // Quotes are removed from the path before it is wrapped in quotes, so a path
                    // containing spaces stays a single argument; the report arguments follow after
                    // one space.
                    Process.Start(exeComm, "\"" + fullPathDoc.Replace("\"", "") + "\" " + GetReportStartArguments(document));
                }
            }
        }

        private static string GetReportStartArguments(Document.ReportDocument doc)
        {
            // Builds the connect-string marker, the packed connect string, a space, the
            // context-object marker and the document's ID, in that order.
            return UIConstants.REPORTCONNECTSTRINGSIGN + PackConnectString(doc.Environment.DataFactory.DataProvider.ConnectString) + " " + UIConstants.REPORTCONTEXTOBJECTSIGN + doc.ID.ToString();
        }

        /// <summary>
        /// remove is a regular expression, not literal text, so characters such as '.' or '\' must
        /// be escaped; a double quote has no special meaning, so "\"" removes every quote.
        /// </summary>
        public static string CleanString(string strIn, string remove)
        {
            // Replace invalid characters with empty strings.
            return System.Text.RegularExpressions.Regex.Replace(strIn, remove, "");
        }

        private static string PackConnectString(string connectstring)
        {
            string output = "";
            string[] conParts = connectstring.Split(';');
            for (int i = 0; i < conParts.Length; i++)
            {
                // Keeps only the text after the last '=' of each segment, and a segment without
                // '=' is kept whole because LastIndexOf gives -1. "Server=srv;Database=db;"
                // becomes "srv;db;", where the trailing empty segment keeps the final semicolon.
                output += conParts[i].Substring(conParts[i].LastIndexOf('=') + 1);
                if (i < conParts.Length - 1)
                    output += ";";
            }
            return output;
        }

        /// <summary>
        /// Maps a property type to the full type name of a WPF editor control, as text. None,
        /// String and Integer share the string editor, and any type not listed returns an empty
        /// string.
        /// </summary>
        public static string GetWPFPropertyString(UBIK.Kernel.MetaProperty mp)
        {
            string val = "";
            switch (mp.PropertyType)
            {
                case UBIK.Kernel.PropertyTypes.None:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPString";
                    break;
                case UBIK.Kernel.PropertyTypes.Boolean:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPBoolean";
                    break;
                case UBIK.Kernel.PropertyTypes.String:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPString";
                    break;
                case UBIK.Kernel.PropertyTypes.Int32:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPInt32";
                    break;
                case UBIK.Kernel.PropertyTypes.Double:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPDouble";
                    break;
                case UBIK.Kernel.PropertyTypes.DateTime:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPDateTime";
                    break;
                case UBIK.Kernel.PropertyTypes.GUID:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPGUID";
                    break;
                case UBIK.Kernel.PropertyTypes.FileReference:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPFileReference";
                    break;
                case UBIK.Kernel.PropertyTypes.GeoData:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPGeoData";
                    break;
                case UBIK.Kernel.PropertyTypes.Integer:
                    val = "UBIK.WPF.Controls.MetaProperties.CmpMPString";
                    break;
            }

            return val;
        }
    }
}
