/*
 * Checks three things: UBIKClipboard's store-and-fetch calls and their static events, the data
 * object it builds for a drag, and the OLE drop string that names an object by type and UID and
 * leads back to the environment's object. The clipboard events are static and outlive the test, so
 * the handlers are removed in finally.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using UBIK.Content;
using UBIK.Document;
using UBIK.Kernel;
using Xunit;

namespace UBIK.UIBase.Tests
{
    public class ClipboardTests
    {
        [Fact]
        public void ClipboardHoldsWhatWasSetAndRaisesItsEvents()
        {
            // Each Set call raises DataAdded once and each Get call raises DataObtained once, so
            // two of each leave both counters at 2.
            int added = 0, obtained = 0;
            UBIKClipboardEventHandler onAdded = (s, e) => added++, onObtained = (s, e) => obtained++;
            UBIKClipboard.DataAdded += onAdded;
            UBIKClipboard.DataObtained += onObtained;
            try
            {
                BaseClass bc = new BaseClass();
                UBIKClipboard.SetClipboardObject(new ClipboardObject(bc, null));
                ClipboardObject got = (ClipboardObject)UBIKClipboard.GetClipboardObject();
                Assert.Same(bc, got.UBIKObject);
                UBIKClipboard.SetClipboardList(new List<object> { "a", "b" });
                Assert.Equal(new object[] { "a", "b" }, UBIKClipboard.GetClipboardList());
                Assert.Equal(2, added);
                Assert.Equal(2, obtained);
                // A ClipboardObject made from a value that is not a BaseClass has no UBIKObject.
                Assert.Null(new ClipboardObject("text", null).UBIKObject);
            }
            finally
            {
                UBIKClipboard.DataAdded -= onAdded;
                UBIKClipboard.DataObtained -= onObtained;
            }
        }

        [Fact]
        public void DragDataCarriesTheObjectTheControlAndTheDropString()
        {
            BaseClass bc = new BaseClass();
            TestControl control = new TestControl();
            // The data object holds the object, the control and the button in a DragDropObject. It
            // also holds the drop string, both in an OLEDragDropObject and as plain text in three
            // text formats, so drop targets outside the program still get text.
            DataObject data = UBIKClipboard.GetNewDataObject(bc, control, MouseButtons.Right);

            DragDropObject dd = (DragDropObject)data.GetData(typeof(DragDropObject));
            Assert.Same(bc, dd.UBIKObject);
            Assert.Same(control, dd.UBIKControl);
            Assert.Equal(MouseButtons.Right, dd.MouseButton);
            string dropString = OLEDragDropObject.GetOLEDropString(bc);
            Assert.Equal(dropString, ((OLEDragDropObject)data.GetData(typeof(OLEDragDropObject))).DataString);
            foreach (string format in new[] { DataFormats.Text, DataFormats.UnicodeText, DataFormats.OemText })
                Assert.Equal(dropString, data.GetData(format));
        }

        [Fact]
        public void DropStringsParseBackAndLoadTheEnvironmentsObject()
        {
            UBIKEnvironment env = new UBIKEnvironment(null);
            MetaClass mc = env.Add(new MetaClass());
            Workflow system = env.Add(new Workflow());
            ContentObject content = env.Add(new ContentObject());
            DocumentClass other = env.Add(new DocumentClass());

            // A drop string parses back to the object's full type name and its UID; the string
            // made for null is not recognised as a UBIK drop object.
            OLEDragDropObject parsed = new OLEDragDropObject(OLEDragDropObject.GetOLEDropString(system));
            Assert.True(parsed.IsUBIKDragDropObject);
            Assert.Equal("UBIK.Kernel.Workflow", parsed.Type);
            Assert.Equal(system.UID, parsed.UID);
            Assert.False(new OLEDragDropObject(OLEDragDropObject.GetOLEDropString(null)).IsUBIKDragDropObject);

            // Loading looks the UID up in env. A MetaClass, an object of a kernel type such as
            // Workflow and one of a type in the content namespace each come back as the same
            // instance. A DocumentClass is none of these kinds and gives null, as do plain text
            // and a content object never added to env.
            Assert.Same(mc, OLEDragDropObject.LoadObjectFromOLEDropString(env, OLEDragDropObject.GetOLEDropString(mc)));
            Assert.Same(system, OLEDragDropObject.LoadObjectFromOLEDropString(env, OLEDragDropObject.GetOLEDropString(system)));
            Assert.Same(content, OLEDragDropObject.LoadObjectFromOLEDropString(env, OLEDragDropObject.GetOLEDropString(content)));
            Assert.Null(OLEDragDropObject.LoadObjectFromOLEDropString(env, OLEDragDropObject.GetOLEDropString(other)));
            Assert.Null(OLEDragDropObject.LoadObjectFromOLEDropString(env, "plain text"));
            Assert.Null(OLEDragDropObject.LoadObjectFromOLEDropString(env, OLEDragDropObject.GetOLEDropString(new ContentObject())));
        }
    }
}
