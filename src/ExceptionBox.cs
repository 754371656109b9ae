/*
 * Shows an exception in a modal frmExceptionBox and returns its dialog result; the form is
 * disposed once the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace UBIK.UIBase
{
    public static class ExceptionBox
    {
        public static DialogResult Show(Exception ex)
        {
            using (frmExceptionBox exceptionBox = new frmExceptionBox())
                return exceptionBox.ShowDialog(ex);
        }
    }
}
