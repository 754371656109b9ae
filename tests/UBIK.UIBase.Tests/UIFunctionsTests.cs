/*
 * Tests UIFunctions by calling it on small, known inputs and checking the exact pixels, keys,
 * styles, strings or logged process arguments it produces. The image tests draw solid squares with
 * Filled and pass icons as Base64Png text. The document and report tests do not inspect processes
 * directly: they point the code at recording scripts and compare the lines those scripts log. The
 * report test registers a throwaway file association for .xlsx in the registry and removes it in a
 * finally block, so the lookup after cleanup sees no association.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using UBIK.Display;
using UBIK.Document;
using UBIK.Kernel;
using UBIK.Utility;
using Xunit;
using static UBIK.UIBase.Tests.TestSupport;

namespace UBIK.UIBase.Tests
{
    public class UIFunctionsTests
    {
        /// <summary>
        /// An opaque colour with three different channels lets each effect be told apart: grey must
        /// equalise them, red and blue must shift them in different ways.
        /// </summary>
        private static readonly Color Original = Color.FromArgb(255, 200, 100, 50);

        [Fact]
        public void IconEffectsKeepTheSizeAndChangeThePixels()
        {
            Bitmap gray = (Bitmap)UIFunctions.ConvertToGrayScale(Filled(4, Original));
            Bitmap red = (Bitmap)UIFunctions.ConvertToRedScale(Filled(4, Original));
            Bitmap blue = (Bitmap)UIFunctions.ConvertToColorScale(Filled(4, Original), Color.Blue, Color.LightGray);
            Assert.Equal(new Size(4, 4), gray.Size);
            Color g = gray.GetPixel(2, 2), r = red.GetPixel(2, 2), b = blue.GetPixel(2, 2);
            // Grey means equal channels; the nonzero check rules out a result that is simply
            // black, given an input of 200, 100, 50.
            Assert.True(g.R == g.G && g.G == g.B && g.R > 0, g.ToString());
            Assert.True(r.R > r.G && r.G == r.B, r.ToString());
            Assert.True(b.R == 0 && b.G == 0 && b.B > 0, b.ToString());

            Bitmap frame = (Bitmap)UIFunctions.OverlayFrame(Filled(16, Original), Color.Black);
            Bitmap dot = (Bitmap)UIFunctions.OverlayDot(Filled(16, Original), Color.Black);
            Bitmap triangle = (Bitmap)UIFunctions.OverlayTriangle(Filled(16, Original), Color.Black);
            // Each overlay is checked in its own spot: the frame at the top-right corner (15, 0),
            // the dot at (4, 4) and the triangle at (1, 1). Pixel (10, 10) keeps the original
            // colour in all three, so none of them covers the whole icon.
            Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(15, 0).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), dot.GetPixel(4, 4).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), triangle.GetPixel(1, 1).ToArgb());
            foreach (Bitmap bmp in new[] { frame, dot, triangle })
                Assert.Equal(Original.ToArgb(), bmp.GetPixel(10, 10).ToArgb());

            // A null font still draws the character, because some pixel is no longer white; a null
            // image yields a fresh 16 by 16 bitmap.
            Bitmap withChar = (Bitmap)UIFunctions.OverlayChar(Filled(16, Color.White), 'X', null, Color.Black);
            Assert.Contains(PixelsOf(withChar), p => p != Color.White.ToArgb());
            Assert.Equal(new Size(16, 16), UIFunctions.OverlayChar(null, 'X', null, Color.Black).Size);
        }

        [Fact]
        public void IconEffectsGiveNullForNull()
        {
            Assert.Null(UIFunctions.ConvertToGrayScale(null));
            Assert.Null(UIFunctions.ConvertToRedScale(null));
            Assert.Null(UIFunctions.ConvertToColorScale(null, Color.Red, Color.Gray));
            Assert.Null(UIFunctions.OverlayFrame(null, Color.Red));
            Assert.Null(UIFunctions.OverlayDot(null, Color.Red));
            Assert.Null(UIFunctions.OverlayTriangle(null, Color.Red));
        }

        /// <summary>
        /// Flattens the bitmap row by row: index i maps to x = i % width and y = i / width, so in a
        /// 16-pixel-wide bitmap, index 37 is (5, 2).
        /// </summary>
        private static int[] PixelsOf(Bitmap bmp)
        {
            int[] pixels = new int[bmp.Width * bmp.Height];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = bmp.GetPixel(i % bmp.Width, i / bmp.Width).ToArgb();
            return pixels;
        }

        [Fact]
        public void ObjectIconsAreAddedToTheImageListUnderTheirKeys()
        {
            ImageList il = new ImageList();
            il.Images.Add("default", Filled(16, Color.White));
            MetaClass withIcon = new MetaClass { Name = "Pump", DisplayData = new DisplayData { Icon = Base64Png(Filled(16, Color.Red)) } };
            BaseClass noIcon = new BaseClass { Name = "Valve" };

            // The icon decoded from DisplayData is added under the object's name, and the index
            // returned points at that key.
            int named = UIFunctions.GetImageIndexForImageList(withIcon, "default", il, false);
            Assert.Equal("Pump", il.Images.Keys[named]);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)il.Images["Pump"]).GetPixel(8, 8).ToArgb());
            // The flag set to true adds a greyed copy under the prefix "SYS_".
            int sys = UIFunctions.GetImageIndexForImageList(withIcon, "default", il, true);
            Color grey = ((Bitmap)il.Images[sys]).GetPixel(8, 8);
            Assert.Equal("SYS_Pump", il.Images.Keys[sys]);
            Assert.True(grey.R == grey.G && grey.G == grey.B);
            // The fifth argument adds a "CONTENT_" variant whose corner pixel (1, 1) is blue.
            int content = UIFunctions.GetImageIndexForImageList(withIcon, "default", il, false, true);
            Assert.Equal("CONTENT_Pump", il.Images.Keys[content]);
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)il.Images[content]).GetPixel(1, 1).ToArgb());
            // Prefixes stack in a fixed order: release state, then "CONTENT_", then "SYS_", then
            // the name.
            int released = UIFunctions.GetImageIndexForImageList(withIcon, "default", il, true, true, ReleaseStates.Released);
            Assert.Equal("ReleasedCONTENT_SYS_Pump", il.Images.Keys[released]);

            // An object without an icon, in state Apsolete and with no flags set, gets the default
            // image's existing index, and no new entry is made.
            Assert.Equal(il.Images.IndexOfKey("default"), UIFunctions.GetImageIndexForImageList(noIcon, "default", il, false, false, ReleaseStates.Apsolete));
            int sysDefault = UIFunctions.GetImageIndexForImageList(noIcon, "default", il, true, false, ReleaseStates.Unknown);
            Assert.Equal("SYS_default", il.Images.Keys[sysDefault]);
            // A null object gives index 0 whatever the flags.
            Assert.Equal(0, UIFunctions.GetImageIndexForImageList((BaseClass)null, "default", il, true, true, ReleaseStates.Beta));
            // Six entries: default, Pump, SYS_Pump, CONTENT_Pump, ReleasedCONTENT_SYS_Pump and
            // SYS_default, so the calls for the null object and the Apsolete state added nothing.
            Assert.Equal(6, il.Images.Count);
        }

        [Fact]
        public void ReleaseStateColorsAndBaseClassImages()
        {
            Assert.Equal(Color.Green, UIFunctions.GetMetaClassReleaseStateColor(ReleaseStates.Released));
            // With the second argument true, Released gives a translucent green with alpha 50, and
            // Apsolete gives gray.
            Assert.Equal(Color.FromArgb(50, 127, 255, 127), UIFunctions.GetMetaClassReleaseStateColor(ReleaseStates.Released, true));
            Assert.Equal(Color.Gray, UIFunctions.GetMetaClassReleaseStateColor(ReleaseStates.Apsolete, true));
            Assert.Equal(Color.Transparent, UIFunctions.GetMetaClassReleaseStateColor(ReleaseStates.Unknown));

            Image fallback = Filled(16, Color.White);
            BaseClass withIcon = new BaseClass { DisplayData = new DisplayData { Icon = Base64Png(Filled(8, Color.Red)) } };
            // An icon is decoded at its own 8 by 8 size, not at the fallback's 16.
            Assert.Equal(new Size(8, 8), UIFunctions.GetImageFromBaseClass(withIcon, fallback).Size);
            // An empty DisplayData returns the very fallback instance, not a copy.
            Assert.Same(fallback, UIFunctions.GetImageFromBaseClass(new BaseClass { DisplayData = new DisplayData() }, fallback));
        }

        [Fact]
        public void ImageFileBecomesBase64Png()
        {
            string dir = TempDir();
            string png = Path.Combine(dir, "icon.png"), text = Path.Combine(dir, "note.txt");
            Filled(5, Color.Red).Save(png);
            File.WriteAllText(text, "not an image");
            // The returned Base64 decodes to a 5 by 5 image; a file that is not an image gives an
            // empty string.
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(UIFunctions.GetStringFromImage(png))))
                Assert.Equal(new Size(5, 5), Image.FromStream(ms).Size);
            Assert.Equal("", UIFunctions.GetStringFromImage(text));
        }

        [Fact]
        public void FontStylesAreSetAndCleared()
        {
            // A null font still yields a font, and each setter adds its flag while keeping the
            // others.
            Font font = UIFunctions.SetFontBold(null, true);
            font = UIFunctions.SetFontItalic(font, true);
            font = UIFunctions.SetFontUnderline(font, true);
            font = UIFunctions.SetFontStrikeout(font, true);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout, font.Style);
            // Clearing bold and italic leaves underline and strikeout in place.
            font = UIFunctions.SetFontItalic(UIFunctions.SetFontBold(font, false), false);
            Assert.Equal(FontStyle.Underline | FontStyle.Strikeout, font.Style);
            // Toggling bold off when it is already clear leaves the style unchanged.
            Assert.Equal(FontStyle.Underline | FontStyle.Strikeout, UIFunctions.ToggleFontStyle(font, FontStyle.Bold, false).Style);
        }

        [Fact]
        public void PasswordHashesMatchOnlyTheirOwnText()
        {
            string hash = UIFunctions.HashString("secret");
            Assert.True(UIFunctions.HashMatch("secret", hash));
            // Text that differs only in letter case must not match the hash.
            Assert.False(UIFunctions.HashMatch("Secret", hash));
        }

        [Fact]
        public void DocumentsOpenTheirLocalOrFullPath()
        {
            string dir = TempDir(), log = Path.Combine(dir, "opened.log");
            string local = RecordingScript(dir, "local.sh", log), remote = RecordingScript(dir, "remote.sh", log);
            UBIKEnvironment env = new UBIKEnvironment(new FileSystem(FileSystemTypes.Relative, dir));
            // With IsLocalDoc true, LocalFullPath is the one started, and the script logs just its
            // own path.
            UIFunctions.OpenFileDocument(env.Add(new DocumentClass { IsLocalDoc = true, LocalFullPath = local, FullPath = remote }));
            Assert.Equal(new[] { local }, WaitForLines(log, 1));
            UIFunctions.OpenFileDocument(env.Add(new DocumentClass { IsLocalDoc = false, LocalFullPath = local, FullPath = remote }));
            Assert.Equal(new[] { local, remote }, WaitForLines(log, 2));
            // A relative file system resolves the name to the URI of that file in the base folder.
            Assert.Equal(new Uri(remote), env.FileSystem.GetUri("remote.sh"));
        }

        [Fact]
        public void ReportsStartTheProgramRegisteredForTheirType()
        {
            string dir = TempDir(), log = Path.Combine(dir, "report.log");
            string program = RecordingScript(dir, "sheet.sh", log);
            // A fresh GUID in the program id keeps this test's registry entries apart from any
            // earlier ones.
            string progId = "UBIKTest.Sheet" + Guid.NewGuid().ToString("N");
            Microsoft.Win32.Registry.SetValue(@"HKEY_CLASSES_ROOT\.xlsx", "", progId);
            // The command quotes the program path and adds "/dde", yet the lookup returns only the
            // bare path.
            Microsoft.Win32.Registry.SetValue(@"HKEY_CLASSES_ROOT\" + progId + @"\shell\open\command", "", "\"" + program + "\" /dde");
            try
            {
                Assert.Equal(program, UIFunctions.GetExeCommandForFileExtension(".xlsx"));
                UBIKEnvironment env = new UBIKEnvironment(new FileSystem(FileSystemTypes.Absolute, dir));
                // Server, Database and User Id become the argument "/UBIKCONNECT:db1;ubik;me".
                env.DataFactory.DataProvider.ConnectString = "Server=db1;Database=ubik;User Id=me";
                // The JaspER report is opened first, but the log must later hold exactly the
                // CARRXL run's four lines, so this call starts nothing that writes to the log.
                UIFunctions.OpenReportDocument(env.Add(new ReportDocument { ReportType = ReportType.JaspER, FullPath = "/r/jasper.xlsx" }));
                ReportDocument report = env.Add(new ReportDocument { ReportType = ReportType.CARRXL, FullPath = "/r/my report.xlsx" });
                UIFunctions.OpenReportDocument(report);
                // The path containing a space arrives as one argument, followed by the connect
                // argument and the object ID.
                Assert.Equal(new[] { program, "/r/my report.xlsx", "/UBIKCONNECT:db1;ubik;me", "/UBIKOBJECT:" + report.ID }, WaitForLines(log, 4));
            }
            finally
            {
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(".xlsx");
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(progId);
            }
            Assert.Equal("", UIFunctions.GetExeCommandForFileExtension(".xlsx"));
            // Every occurrence of the given character is removed: "\"a\"b" becomes "ab".
            Assert.Equal("ab", UIFunctions.CleanString("\"a\"b", "\""));
        }

        [Fact]
        public void WpfControlNamesFollowThePropertyType()
        {
            Assert.Equal("UBIK.WPF.Controls.MetaProperties.CmpMPBoolean", UIFunctions.GetWPFPropertyString(new MetaProperty { PropertyType = PropertyTypes.Boolean }));
            Assert.Equal("UBIK.WPF.Controls.MetaProperties.CmpMPGeoData", UIFunctions.GetWPFPropertyString(new MetaProperty { PropertyType = PropertyTypes.GeoData }));
            // Integer has no control of its own and maps to the String control name.
            Assert.Equal("UBIK.WPF.Controls.MetaProperties.CmpMPString", UIFunctions.GetWPFPropertyString(new MetaProperty { PropertyType = PropertyTypes.Integer }));
        }
    }
}
