/*
 * Wraps an object and the control it came from for clipboard use, building on InterchangeObject.
 */
using System;
using System.Windows.Forms;
using UBIK.Kernel;

namespace UBIK.UIBase
{
    public class ClipboardObject : InterchangeObject
    {
        public ClipboardObject(object obj, IUBIKControl src)
            : base(obj, src)
        { }

        public IUBIKObject UBIKObject
        {
            // Returns null when the wrapped object does not implement IUBIKObject, so callers must
            // check before using it.
            get { return Object as IUBIKObject; }
        }

        private string GetOLEDropString()
        {
            return UIConstants.UBIKOBJECTSIGN + ";" + UBIKObject.GetType().ToString() + ";" + UBIKObject.ID + ";" + UBIKControl.ControlName;
        }
    }
}
