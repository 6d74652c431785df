/*
 * The OK button click calls GetCheckOut("0", 0) and shows any exception's message in a box, so
 * errors don't escape the handler.
 */
using System;
using System.Windows.Forms;
using TortaVo.Common;
using TortaVo.Common.Controls;

namespace TortaVo.OBRILIO
{
	public partial class CheckOutA : BaseForm
	{
		private void btnOK_Click(System.Object sender, EventArgs e)
		{
			try
			{
				GetCheckOut("0", 0);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
