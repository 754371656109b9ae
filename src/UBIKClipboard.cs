using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace UBIK.UIBase
{
    /// <summary>
    /// Clipboard event handler.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void UBIKClipboardEventHandler(object sender, ClipboardEventArgs e);

    /// <summary>
    /// An in-process clipboard kept apart from the Windows clipboard. It holds object references,
    /// and each set replaces the previous contents rather than merging.
    /// </summary>
    public static class UBIKClipboard
    {
        private static List<object> m_objList = new List<object>();

        /// <summary>
        /// Event that occurs when the clipboard is added.
        /// </summary>
        public static event UBIKClipboardEventHandler DataAdded;
        /// <summary>
        /// Event that occurs when the clipboard is obtained.
        /// </summary>
        public static event UBIKClipboardEventHandler DataObtained;

        /// <summary>
        /// Add an object to the clipboard
        /// </summary>
        /// <param name="obj"></param>
        public static void SetClipboardObject(object obj)
        {
            SetClipboardList(new List<object> { obj });
        }

        /// <summary>
        /// Add a list of objects to the clipboard
        /// </summary>
        /// <param name="list"></param>
        public static void SetClipboardList(List<object> list)
        {
            // The caller's list is stored as-is, not copied, so later changes the caller makes to
            // it show up in every following read.
            m_objList = list;
            ClipboardEventArgs e = new ClipboardEventArgs();
            OnDataAdded(e);
        }

        /// <summary>
        /// Retrieves the first object from the clipboard.
        /// </summary>
        /// <returns></returns>
        public static object GetClipboardObject()
        {
            // An empty list gives null. DataObtained is still raised.
            return GetClipboardList().FirstOrDefault();
        }

        /// <summary>
        /// Retrieves a list of objects from the clipboard
        /// </summary>
        /// <returns></returns>
        public static List<object> GetClipboardList()
        {
            // The event fires before the list is read. A handler that calls SetClipboardList here
            // changes what this call returns.
            ClipboardEventArgs e = new ClipboardEventArgs();
            OnDataObtained(e);
            return m_objList;
        }

        /// <summary>
        /// Carries the object in three forms: a DragDropObject for drops inside this process, a
        /// serializable OLEDragDropObject for other applications, and plain text for text-only drop
        /// targets.
        /// </summary>
        public static DataObject GetNewDataObject(Kernel.BaseClass UBIKObject, IUBIKControl control, MouseButtons button)
        {
            DragDropObject dObject = new DragDropObject(UBIKObject, control);
            dObject.MouseButton = button;
            OLEDragDropObject oleObject = new OLEDragDropObject(OLEDragDropObject.GetOLEDropString(UBIKObject));

            DataObject dt = new DataObject();
            dt.SetData(dObject);
            dt.SetData(oleObject);

            dt.SetData(DataFormats.OemText, oleObject.DataString); // set optional string to be displayed inside drop target
            dt.SetData(DataFormats.UnicodeText, oleObject.DataString); // set optional string to be displayed inside drop target
            dt.SetData(DataFormats.Text, oleObject.DataString); // set optional string to be displayed inside drop target
            
            return dt;
        }

        /// <summary>
        /// Event throwing for when the ClipboardAdded event is thrown.
        /// </summary>
        /// <param name="e"></param>
        private static void OnDataAdded(ClipboardEventArgs e)
        {
            // The class is static, so handlers always receive a null sender.
            if (DataAdded != null)
                //Throw the Clipboard added event
                DataAdded(null, e);
        }

        /// <summary>
        /// Event throwing for when the ClipboardObtained event is thrown.
        /// </summary>
        /// <param name="e"></param>
        private static void OnDataObtained(ClipboardEventArgs e)
        {
            if (DataObtained != null)
                //Throw the Clipboard obtained event
                DataObtained(null, e);
        }
    }
}
