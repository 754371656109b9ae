/*
 * Holds a data object and an IUBIKControl, both set once by the constructor without null checks
 * and exposed only through read-only properties, so derived types cannot replace them.
 */
using System;

namespace UBIK.UIBase
{
    public abstract class InterchangeObject
    {
        private object m_DataObject;
        private IUBIKControl m_SourceControl;

        public InterchangeObject(object obj, IUBIKControl src)
        {
            m_DataObject = obj;
            m_SourceControl = src;
        }

        public object Object
        {
            get
            {
                return m_DataObject;
            }
        }

        public IUBIKControl UBIKControl
        {
            get
            {
                return m_SourceControl;
            }
        }
    }
}
