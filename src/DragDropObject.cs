/*
 * Wraps a BaseClass being dragged together with the control it came from, and can also hold a
 * mouse button. UIActionManager finds this wrapper in a drag's data object by looking it up under
 * this type, then reads UBIKObject to learn what is being dragged.
 */
using System;
using System.Windows.Forms;
using UBIK.Kernel;

namespace UBIK.UIBase
{
    public class DragDropObject : InterchangeObject
    {
        private MouseButtons m_MouseButton;

        public DragDropObject(BaseClass obj, IUBIKControl src)
            : base(obj, src)
        {}

        public BaseClass UBIKObject
        {
            // Returns null when the wrapped object is not a BaseClass.
            get { return Object as BaseClass; }
        }

        public MouseButtons MouseButton
        {
            get
            {
                return m_MouseButton;
            }
            set
            {
                m_MouseButton = value;
            }
        }

        private string GetOLEDropString()
        {
            if (UBIKObject != null)
                return UIConstants.UBIKOBJECTSIGN + ";" + UBIKObject.GetType().ToString() + ";" + UBIKObject.UID.ToString() + ";" + UBIKControl.ControlName;
            else
                return UIConstants.UBIKOBJECTSIGN + ";" + UIConstants.NOTAPPLICABLESTRING;
        }
    }
}
