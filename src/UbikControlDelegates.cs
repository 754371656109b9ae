using System;
using UBIK.Kernel;

namespace UBIK.UIBase
{
	/// <summary>
	/// This class is reresentating the EventArgs to send from a ubik control.
	/// </summary>
	public class UBIKControlEventArgs : EventArgs
	{
        /// <summary>
        /// Plain public fields, so any of them may be left null by the sender.
        /// </summary>
        public BaseClass UBIKObject;

        public ControlNotification Notification;

        public string Namespace;
	}

    /// <summary>
    /// Adds progress values to a control notification. Nothing here keeps Value between Minimum and
    /// Maximum.
    /// </summary>
    public class UBIKControlProgressChangedEventArgs : UBIKControlEventArgs
    {
        public Int32 Minimum { get; set; }

        public Int32 Maximum { get; set; }

        public Int32 Value { get; set; }

        public ProgressChangedStatusType Status { get; set; }
    }
}
