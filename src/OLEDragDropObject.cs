using System;
using System.Windows.Forms;

namespace UBIK.UIBase
{
    /// <summary>
    /// General OLEDragDrop string, used to interchange UBIK objects between a winform and a 
    /// WPF application. This can only be used for items of which the type is known.
    /// </summary>
    [Serializable]
    public class OLEDragDropObject
    {
        private string m_dataString;
        private Guid m_uid;
        private string m_Type;
        private bool m_isValid = false;
        private string m_sourceControl;

        #region Constructors

        /// <summary>
        /// The string is parsed here, once. IsUBIKDragDropObject then says whether parsing matched
        /// the expected layout.
        /// </summary>
        public OLEDragDropObject(string datastring)
        {
            m_dataString = datastring;
            SetInternals(m_dataString);
        }

        private void SetInternals(string datastring)
        {
            //Check if the datastring is valid
            string[] dataelements = datastring.Split(';');
            // Exactly four ';'-separated parts are required. GetOLEDropString ends with ';', so
            // its output splits into sign, type, id and an empty fourth part, which leaves
            // SourceControlName empty. The null form "sign;null;" splits into three parts and
            // stays invalid.
            if (dataelements.Length == 4)
            {
                if (dataelements[0] == UIConstants.UBIKOBJECTSIGN)
                {
                    m_Type = dataelements[1];
                    // A third part that is not a GUID makes the Guid constructor throw, so the
                    // object is not left marked invalid.
                    m_uid = new Guid(dataelements[2]);
                    m_sourceControl = dataelements[3];
                    m_isValid = true;
                }
            }
        }
        #endregion

        #region Public propertie

        /// <summary>
        /// True if the UBIKString is a valid string. Used to determine whether or not to use
        /// the OLEDragDropObject to instanciate the type and uid.
        /// </summary>
        public bool IsUBIKDragDropObject
        {
            get { return m_isValid; }
        }

        public string SourceControlName
        {
            get { return m_sourceControl; }
        }

        /// <summary>
        /// The datastring for the OLEDragDropObject, <see cref="IsUBIKDragDropObject"/>.
        /// </summary>
        public String DataString
        {
            get
            {
                return m_dataString;
            }
        }

        public String Type
        {
            get
            {
                return m_Type;
            }
        }

        public Guid UID
        {
            get
            {
                return m_uid;
            }
        }
        #endregion

        /// <summary>
        /// Gets the OLEDrop string for a UBIK object
        /// </summary>
        /// <param name="UBIKObject"></param>
        /// <returns></returns>
        public static string GetOLEDropString(Kernel.BaseClass UBIKObject)
        {
            if (UBIKObject != null)
                return UIConstants.UBIKOBJECTSIGN + ";" + UBIKObject.GetType().ToString() + ";" + UBIKObject.ID.ToString() + ";";
            else
                return UIConstants.UBIKOBJECTSIGN + ";null;";
        }

        public static Kernel.BaseClass LoadObjectFromOLEDropString(Kernel.UBIKEnvironment environment, string dropstring)
        {
            OLEDragDropObject oleDD = new OLEDragDropObject(dropstring);
            if (!oleDD.IsUBIKDragDropObject)
                return null;
            // MetaClass is matched exactly before the "UBIK.Kernel." prefix test, because its full
            // type name also starts with that prefix and would otherwise load as a system object.
            if (oleDD.Type == typeof(Kernel.MetaClass).ToString())
                return environment.UBIKDataFactory().MetaClass(oleDD.UID);
            else if (oleDD.Type.StartsWith("UBIK.Kernel.") || oleDD.Type.StartsWith("UBIK.Interface."))
                return environment.UBIKDataFactory().SystemObject(oleDD.UID);
            else if (oleDD.Type.StartsWith(Kernel.MetaClass.RUNTIME_NAMESPACE))
                return environment.UBIKDataFactory().ContentObject(oleDD.UID);
            else
                return null;
        }
    }
}
