/*
 * Handles the OK button by calling GetCheckOut with the fixed arguments "0" and 0, showing any
 * exception's message in a message box.
 */
using System;
using System.Windows.Forms;
using System.Data.SQLite;
using ZXing;
using ZXing.QrCode;
using TortaVo.Common;
using TortaVo.Common.Controls;
using System.Data.OleDb;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace TortaVo.OBRILIO
{
    public partial class CheckOutAT : TortaVo.Common.Controls.BaseForm
    {
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                GetCheckOut("0", 0);
            }
            catch (Exception ex)
            {
                // The exception is caught here, so it does not escape the click event.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
