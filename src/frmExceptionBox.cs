using System;
using System.Windows.Forms;
using UBIK.UIBase.Resources;

namespace UBIK.UIBase
{
    /// <summary>
    /// Modal dialog that shows an exception's message and its full text.
    /// </summary>
    public partial class frmExceptionBox : Form
    {
        public frmExceptionBox()
        {
            InitializeComponent();
            this.Text = strings.Error;
            this.btnOk.Text = strings.Ok;
        }

        /// <summary>
        /// Fills the dialog from the exception and shows it modally.
        /// </summary>
        public DialogResult ShowDialog(Exception ex)
        {
            this.lblMessage.Text = ex.Message;
            this.txtDetails.Text = ex.ToString();
            return ShowDialog();
        }
    }
}
