/*
 * Handles the tender side of the checkout form. GetDiscoutInfo reprices discountable grid rows
 * from a discount type and its per-class rates. Each tender type has a checkbox that toggles a
 * pop-up panel: the stored-value/points card (pnlCC), coupons (pnlDJJ), bank card (pnlYH) and
 * company account (pnlGZ). Each panel's confirm button validates the amount, copies it into a
 * summary text box on the form and then calls ZhaoLing, and unchecking a box resets that summary
 * box to "0.0" and calls ZhaoLing. In the company panel, the strGZ flag stops the search in
 * TextChanged from running while a list pick writes the company text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Data.SQLite;
using System.Data.OleDb;
using TortaVo.Common.Function;
using TortaVo.Common.Controls;
using Excel = Microsoft.Office.Interop.Excel;

namespace TortaVo.OBRILIO
{
	public partial class CheckOutA : TortaVo.Common.Controls.BaseForm
	{
		/// <summary>
		/// Decides by DiscountFlag whether the discount applies now, and returns without changes if
		/// it does not. Flag "0" always applies, "1" needs today's weekday column not to be "0",
		/// and "2" needs today's MMdd to fall within StrDate..EndDate. Any other flag returns. If
		/// no row has UseYn=0 for this id, nothing happens.
		/// </summary>
		private void GetDiscoutInfo(string discountID)
		{
			try
			{
				//折扣点
				strCom = "SELECT DiscountID,DiscountName" + ParamInfo.LANGUAGE_FLAG + " DiscountName,DiscountFlag,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,StrDate,EndDate,IsDefault FROM TBDiscountType WHERE UseYn=0 AND DiscountID=" + discountID;
				DataTable dtDis = SqlHelper.ExecuteTables(CommandType.Text, strCom);
				if (dtDis.Rows.Count > 0)
				{
					if (dtDis.Rows[0]["DiscountFlag"].ToString() == "0")
					{ }
					else if (dtDis.Rows[0]["DiscountFlag"].ToString() == "1")
					{
						// DayOfWeek.ToString() gives the English day name, e.g. "Friday", which is
						// used directly as a column name, so the seven selected column names must
						// match these names exactly.
						if (dtDis.Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "0")
						{
							return;
						}
					}
					else if (dtDis.Rows[0]["DiscountFlag"].ToString() == "2")
					{
						// Dates compare as MMdd integers. For example, today 0305 gives 305, and
						// with StrDate "0301" and EndDate "0331" the test is 301 <= 305 <= 331, so
						// the discount applies. A range whose StrDate is greater than its EndDate
						// matches no day, and both ends are inclusive.
						if (Convert.ToInt32(DateTime.Now.ToString("MMdd")) < Convert.ToInt32(dtDis.Rows[0]["StrDate"].ToString()) || Convert.ToInt32(DateTime.Now.ToString("MMdd")) > Convert.ToInt32(dtDis.Rows[0]["EndDate"].ToString()))
						{
							return;
						}
					}
					else
					{
						return;
					}

					// Rates are looked up per dish class. When several rows share a ClassID, only
					// the first one returned by Select is used.
					strCom = "SELECT ClassID,DiscountValue FROM TBDiscountRange WHERE DiscountID=" + discountID;
					DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
					DataRow[] drDis;
					for (int i = 0; i < gvConsum.Rows.Count; i++)
					{
						if (gvConsum.Rows[i].Cells["IsDiscount"].Value.ToString() == "1")
						{
							// The ClassID is inserted into the filter expression without quotes,
							// so it is compared as a numeric literal.
							drDis = dt.Select("ClassID=" + gvConsum.Rows[i].Cells["ClassID"].Value.ToString());
							if (drDis.Length > 0)
							{
								// DiscountValue is the fraction kept. With SPrice 20 and
								// DiscountValue 0.8, ZPrice drops by 20 * 0.2 = 4.0, and the
								// result is rounded to one decimal by the format string.
								gvConsum.Rows[i].Cells["ZPrice"].Value = (Convert.ToDecimal(gvConsum.Rows[i].Cells["ZPrice"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * (1 - Convert.ToDecimal(drDis[0]["DiscountValue"].ToString()))).ToString("0.0");
								// Price drops by the per-unit reduction times Counts and
								// CountFlag. For example, SPrice 20, Counts 3, CountFlag 1 and
								// DiscountValue 0.8 gives 20 * 3 * 1 * 0.2 = 12, so a Price of 60
								// becomes 48.0.
								gvConsum.Rows[i].Cells["Price"].Value = (Convert.ToDecimal(gvConsum.Rows[i].Cells["Price"].Value.ToString()) - Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(drDis[0]["DiscountValue"].ToString()))).ToString("0.0");

								// txtSale grows by the same amount removed from Price. Nothing
								// marks a row as already discounted, so each call lowers the row
								// prices and raises txtSale again.
								txtSale.Text = Convert.ToDecimal(Convert.ToDecimal(txtSale.Text) + Convert.ToDecimal(gvConsum.Rows[i].Cells["SPrice"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["Counts"].Value.ToString()) * Convert.ToDecimal(gvConsum.Rows[i].Cells["CountFlag"].Value.ToString()) * (1 - Convert.ToDecimal(drDis[0]["DiscountValue"].ToString()))).ToString("0.0");
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		#region 会员存储卡结账

		/// <summary>
		/// Drag state shared by the three pnlCunCar mouse handlers. mouseDownPoint is the press
		/// position inside pnlCC, rect carries the panel's target bounds, and isDrag records that
		/// the mouse moved while held.
		/// </summary>
		private Point mouseDownPoint = Point.Empty;
		private Rectangle rect;
		private bool isDrag = false;

		/// <summary>
		/// Stores where the left button went down, in pnlCC coordinates, and the panel's current
		/// bounds, which MouseMove then repositions.
		/// </summary>
		private void pnlCunCar_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				mouseDownPoint = e.Location;
				rect = pnlCC.Bounds;
			}
		}

		private void pnlCunCar_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				isDrag = true;

				// The offset from the press point is converted through screen coordinates into
				// form client coordinates. With pnlCC on the form at (100,50), pressed at (10,10)
				// and moved to (30,15), the offset is (20,5) and the new top-left is (120,55).
				this.rect.Location = this.getPointToForm(new Point(e.Location.X - this.mouseDownPoint.X, e.Location.Y - this.mouseDownPoint.Y));
				// Only rect changes while moving; the panel itself stays put until the button is
				// released.
				this.Refresh();
			}
		}

		private void pnlCunCar_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (this.isDrag)
				{
					isDrag = false;
					// The panel jumps to the last computed location only on release, and only if a
					// move happened.
					pnlCC.Location = rect.Location;
					this.Refresh();
				}
				// Runs on every left release, including a plain click, so each drag starts from
				// cleared state.
				this.reset();
			}
		}

		private void reset()
		{
			this.mouseDownPoint = Point.Empty;
			this.rect = Rectangle.Empty;
			this.isDrag = false;
		}

		private Point getPointToForm(Point p)
		{
			return this.PointToClient(pnlCC.PointToScreen(p));
		}

		/// <summary>
		/// Runs on both check and uncheck. It first clears the main member fields and every
		/// card-panel field, so a previous card lookup never carries over.
		/// </summary>
		private void chkCard_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				btnFind.Tag = "";
				txtDisCount.Tag = "";
				txtName.Text = "";
				txtPoint.Text = "0.0";
				txtPoint.Tag = "";
				cmbDisCount.Enabled = true;
				chkCoupon.Enabled = true;
				CheckDosCoutInfo();

				txtCardCC.Text = "";
				txtCardCC.Tag = "";
				txtPWCC.Text = "";
				txtNameCC.Text = "";
				txtTypeCC.Text = "";
				txtPointCC.Text = "0.0";
				txtMoneyCC.Text = "0.0";
				txtYSCC.Text = this.Zhifu();
				txtZFCC.Text = this.Zhifu();
				lbMsgCC.Text = "请输入存储卡号和密码后单击查询按钮";
				btnOKCC.Enabled = true;

				if (btnFind.Tag != null)
				{
					txtCardCC.Text = btnFind.Tag.ToString();
				}

				// The panel's visibility follows the box before the chain checks below, so the
				// panel stays visible when one of those checks shows its message and returns.
				pnlCC.Visible = chkCard.Checked;
				if (chkCard.Checked)
				{
					// In chain mode (ISCHAIN 1), PING_YN must be "1" and MEMBER must be true.
					// Otherwise a message is shown and focus is not moved to the card field.
					if (ParamInfo.ISCHAIN == 1)
					{
						if (ParamInfo.PING_YN == "1")
						{
							if (!ParamInfo.MEMBER)
							{
								MessageBox.Show("因未申请【好餐饮】网络认证，不能使用此功能！");
								return;
							}
						}
						else
						{
							MessageBox.Show("因服务器无法连接，不能使用会员卡功能！");
							return;
						}
					}

					txtCardCC.Focus();
					txtCardCC.Select(0, txtCardCC.Text.Length);
				}
				else
				{
					// Unchecking clears the amount and the member id held in txtCard, then
					// recalculates through ZhaoLing.
					txtCard.Tag = "";
					txtCard.Text = "0.0";
					ZhaoLing();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		//存储卡号下敲
		private void txtCardCC_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter (13) moves from the card number to the password field, and from there on to
			// btnCC, so the lookup can be reached by keyboard alone.
			if (e.KeyChar == 13)
			{
				txtPWCC.Select();
			}
		}
		//存储卡密码下敲
		private void txtPWCC_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				btnCC.Select();
			}
		}

		private void txtZFCC_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				btnOKCC.Select();
			}
		}

		//查找存储卡信息
		private void btnCC_Click(object sender, EventArgs e)
		{
			// Looks up the card in TBMenberInfo, skipping rows with States 'D', then checks in
			// order the password, tender type, suspension and expiry before filling the panel.
			// When no local row is found, the server is asked through getServerMemberInfoByCard; a
			// result of "0" rejects the card, and anything else re-queries locally.
			try
			{
				if (txtCardCC.Text.Trim() == "")
				{
					ShowMessge(1, "请输入会员存储卡号！");
					lbMsgCC.Text = "请输入会员存储卡号！";
					ReSetControl();
					txtCardCC.Focus();
					return;
				}

				if (txtPWCC.Text.Trim() == "")
				{
					ShowMessge(1, "请输入会员存储卡密码！");
					lbMsgCC.Text = "请输入会员存储卡密码！";
					txtPWCC.Focus();
					return;
				}

				// Single quotes are doubled so the card number fits inside the quoted SQL literal.
				string cardID = txtCardCC.Text.Replace("'", "''");
				strCom = "SELECT MenberID,PassWord,MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName,(SELECT MenberTypeName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID)MenberTypeName,(SELECT IsPoint FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsPoint,(SELECT IsDiscount FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsDiscount, (SELECT IsDeposit FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID) IsDeposit,Point,Amount,IsUse,EndDate FROM TBMenberInfo WHERE States<>'D' AND CardID='" + cardID + "'";
				DataTable dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);

				GlovalFunction gf = new GlovalFunction();
				if (dt.Rows.Count == 0)
				{
					if (gf.getServerMemberInfoByCard(txtCardCC.Text) == "0")
					{
						ShowMessge(1, "会员存储卡号不正确！");
						lbMsgCC.Text = "会员存储卡号不正确！";
						txtCardCC.Focus();
						txtCardCC.Select(0, txtCardCC.Text.Length);
						return;
					}

					// This second query reads IsPoint, IsDiscount and IsDeposit from
					// TBMenberInfo's own columns, whereas the first query takes them from
					// TBMenberType.
					strCom = "SELECT MenberID,PassWord,MenberName" + ParamInfo.LANGUAGE_FLAG + " MenberName,(SELECT MenberTypeName" + ParamInfo.LANGUAGE_FLAG + " FROM TBMenberType WHERE MenberTypeID=TBMenberInfo.MenberTypeID)MenberTypeName, IsPoint, IsDiscount,IsDeposit,Point,Amount,IsUse,EndDate FROM TBMenberInfo WHERE States<>'D' AND CardID='" + cardID + "'";
					dt = SqlHelper.ExecuteTables(CommandType.Text, strCom);
				}
				else
				{
					// A non-empty reply from checkServerMemberInfo replaces the local point,
					// amount and password values, in that order, split on '≌'. For example,
					// "120≌350.5≌abc" sets Point 120, Amount 350.5 and PassWord abc.
					string strValue = gf.checkServerMemberInfo(txtCardCC.Text);
					if (strValue.Length > 0)
					{
						dt.Rows[0]["Point"] = strValue.Split('≌')[0];
						dt.Rows[0]["Amount"] = strValue.Split('≌')[1];
						dt.Rows[0]["PassWord"] = strValue.Split('≌')[2];
					}
				}

				// The comparison ignores case. The input is trimmed but the stored password is
				// not.
				if (dt.Rows[0]["PassWord"].ToString().ToUpper() != txtPWCC.Text.Trim().ToUpper())
				{
					ShowMessge(1, "会员存储卡密码不正确！");
					lbMsgCC.Text = "会员存储卡密码不正确！";
					txtPWCC.Focus();
					txtPWCC.Select(0, txtPWCC.Text.Length);
					return;
				}

				// The card must allow deposits or points; if both flags are "0", it is rejected.
				if (dt.Rows[0]["IsDeposit"].ToString().ToUpper() == "0" && dt.Rows[0]["IsPoint"].ToString().ToUpper() == "0")
				{
					ShowMessge(1, "只有会员卡类型为存储卡或积分卡支持结账！");
					lbMsgCC.Text = "只有会员卡类型为存储卡或积分卡支持结账！";
					txtCardCC.Focus();
					txtCardCC.Select(0, txtCardCC.Text.Length);
					return;
				}

				// An IsUse value of "1" rejects the card.
				if (dt.Rows[0]["IsUse"].ToString() == "1")
				{
					ShowMessge(1, "因当前会员卡已被停用，不能进行结帐！");
					lbMsgCC.Text = "因当前会员卡已被停用，不能进行结帐！";
					txtCardCC.Focus();
					txtCardCC.Select(0, txtCardCC.Text.Length);
					return;
				}

				// "00000000" means no end date. Otherwise the yyyyMMdd values are compared as
				// integers, so the card still passes on its EndDate itself and fails from the next
				// day.
				if (dt.Rows[0]["EndDate"].ToString() != "00000000")
				{
					if (Convert.ToInt32(dt.Rows[0]["EndDate"].ToString()) < Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")))
					{
						ShowMessge(1, "因当前会员卡已被过期，不能进行结帐！");
						lbMsgCC.Text = "因当前会员卡已被过期，不能进行结帐！";
						txtCardCC.Focus();
						txtCardCC.Select(0, txtCardCC.Text.Length);
						return;
					}
				}

				txtNameCC.Text = dt.Rows[0]["MenberName"].ToString();
				// The member id in txtCardCC.Tag is what btnOKCC_Click checks to know that a
				// lookup succeeded.
				txtCardCC.Tag = dt.Rows[0]["MenberID"].ToString();
				txtTypeCC.Text = dt.Rows[0]["MenberTypeName"].ToString();
				txtMoneyCC.Text = Convert.ToDecimal(dt.Rows[0]["Amount"].ToString()).ToString("0.0");
				txtMoneyCC.Tag = dt.Rows[0]["IsDiscount"].ToString();
				txtPointCC.Text = Convert.ToDecimal(dt.Rows[0]["Point"].ToString()).ToString("0.0");
				txtPointCC.Tag = dt.Rows[0]["IsPoint"].ToString();

				// The proposed payment is capped at the balance. For example, a balance of 80.0
				// with 120.0 due sets txtZFCC to 80.0. The cap uses Amount even when paying by
				// points.
				if (Convert.ToDecimal(txtMoneyCC.Text) < Convert.ToDecimal(txtYSCC.Text))
				{
					txtZFCC.Text = Convert.ToDecimal(txtMoneyCC.Text).ToString("0.0");
				}

				txtZFCC.Focus();
				txtZFCC.Select(0, txtZFCC.Text.Length);
				lbMsgCC.Text = "请输入支付金额后单击确定按钮进行存储卡结帐！";
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Clears the card panel back to its unlooked-up state, including the Tags that hold the
		/// member id and flags, and refills both due and pay amounts from Zhifu.
		/// </summary>
		private void ReSetControl()
		{
			txtCardCC.Text = "";
			txtCardCC.Tag = "";
			txtPWCC.Text = "";
			txtNameCC.Text = "";
			txtTypeCC.Text = "";
			txtPointCC.Text = "0.0";
			txtPointCC.Tag = "";
			txtMoneyCC.Text = "0.0";
			txtMoneyCC.Tag = "";
			txtYSCC.Text = this.Zhifu();
			txtZFCC.Text = this.Zhifu();
		}
		//存储卡确定结帐
		private void btnOKCC_Click(object sender, EventArgs e)
		{
			try
			{
				// An empty Tag means no successful lookup since the last reset. The amount is then
				// discarded and the panel cleared.
				if (txtCardCC.Tag.ToString().Trim() == "")
				{
					ShowMessge(1, "请正确设定会员卡信息！");
					lbMsgCC.Text = "请正确设定会员卡信息！";
					ReSetControl();
					txtCardCC.Focus();
					return;
				}

				// A non-numeric amount makes Convert.ToDecimal throw, and the catch rethrows the
				// exception.
				if (txtZFCC.Text.Trim() == "" || Convert.ToDecimal(txtZFCC.Text.Trim()) == 0)
				{
					ShowMessge(1, "请正确输入支付金额！");
					lbMsgCC.Text = "请正确输入支付金额！";
					txtZFCC.Focus();
					txtZFCC.Select(0, txtZFCC.Text.Length);
					return;
				}

				// rdoCC limits the amount to the cash balance and rdoJF limits it to the points.
				// If neither is checked, no limit applies.
				if (rdoCC.Checked && Convert.ToDecimal(txtZFCC.Text) > Convert.ToDecimal(txtMoneyCC.Text))
				{
					ShowMessge(1, "支付金额不能大于卡余额！");
					lbMsgCC.Text = "支付金额不能大于卡余额！";
					txtZFCC.Focus();
					txtZFCC.Select(0, txtZFCC.Text.Length);
					return;
				}

				if (rdoJF.Checked && Convert.ToDecimal(txtZFCC.Text) > Convert.ToDecimal(txtPointCC.Text))
				{
					ShowMessge(1, "支付金额不能大于卡积分！");
					lbMsgCC.Text = "支付金额不能大于卡积分！";
					txtZFCC.Focus();
					txtZFCC.Select(0, txtZFCC.Text.Length);
					return;
				}

				// txtCard gets the amount and the member id, and chkCard.Tag keeps the typed card
				// number.
				txtCard.Text = txtZFCC.Text;
				txtCard.Tag = txtCardCC.Tag;
				chkCard.Tag = txtCardCC.Text;
				ZhaoLing();

				// The same clearing of the main member fields as in chkCard_CheckedChanged, done
				// only while btnFind is enabled.
				if (btnFind.Enabled)
				{
					btnFind.Tag = "";
					txtDisCount.Tag = "";
					txtDisCount.Text = "";
					txtName.Text = "";
					txtName.Tag = "";
					txtPoint.Text = "0.0";
					txtPoint.Tag = "";
					cmbDisCount.Enabled = true;
					chkCoupon.Enabled = true;
					CheckDosCoutInfo();
				}

				pnlCC.Visible = false;
				txtPriceF.Focus();
				txtPriceF.Select(0, txtPriceF.Text.Length);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region 代金卷结账

		/// <summary>
		/// Each toggle refills both coupon amounts from Zhifu, discarding any earlier entry in the
		/// panel.
		/// </summary>
		private void chkCoupon_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				txtYSDJJ.Text = this.Zhifu();
				txtZFDJJ.Text = this.Zhifu();
				lbMsgDJJ.Text = "请输入代金卷支付金额后单击确定按钮";

				pnlDJJ.Visible = chkCoupon.Checked;
				if (chkCoupon.Checked)
				{
					txtZFDJJ.Focus();
					txtZFDJJ.Select(0, txtZFDJJ.Text.Length);
				}
				else
				{
					txtCoupon.Tag = "";
					txtCoupon.Text = "0.0";
					ZhaoLing();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private void btnOKDJJ_Click(object sender, EventArgs e)
		{
			try
			{
				// Only empty text or exactly "0" is rejected. Text such as "0.0" or non-numeric
				// text is copied into txtCoupon unchecked here.
				if (txtZFDJJ.Text.Trim() == "" || txtZFDJJ.Text.Trim() == "0")
				{
					ShowMessge(1, "请正确输入支付金额！");
					lbMsgDJJ.Text = "请正确输入支付金额！";
					txtZFDJJ.Focus();
					txtZFDJJ.Select(0, txtZFDJJ.Text.Length);
					return;
				}

				txtCoupon.Text = txtZFDJJ.Text;
				ZhaoLing();

				pnlDJJ.Visible = false;
				txtPriceF.Focus();
				txtPriceF.Select(0, txtPriceF.Text.Length);
			}
			catch (Exception ex)
			{
				// Unlike the card handlers, errors are shown in a message box instead of being
				// rethrown.
				MessageBox.Show(ex.Message);
			}
		}


		private void txtZFDJJ_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				btnOKDJJ.Select();
			}
		}

		#endregion

		#region 银行卡收款
		/// <summary>
		/// Same pattern as the coupon panel, plus clearing the card number typed last time.
		/// </summary>
		private void chkBank_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				txtNunYH.Text = "";
				txtYSYH.Text = this.Zhifu();
				txtZFYH.Text = this.Zhifu();
				lbMsgYH.Text = "请输入银行卡号和支付金额后单击确定按钮";

				pnlYH.Visible = chkBank.Checked;
				if (chkBank.Checked)
				{
					txtNunYH.Focus();
				}
				else
				{
					txtBank.Tag = "";
					txtBank.Text = "0.0";
					ZhaoLing();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private void txtNunYH_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				txtZFYH.Select();
			}
		}

		private void txtZFYH_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				btnOKYH.Select();
			}
		}

		private void btnOKYH_Click(object sender, EventArgs e)
		{
			try
			{
				if (txtZFYH.Text.Trim() == "" || txtZFYH.Text.Trim() == "0")
				{
					ShowMessge(1, "请正确输入支付金额！");
					lbMsgYH.Text = "请正确输入支付金额！";
					txtZFYH.Focus();
					txtZFYH.Select(0, txtZFYH.Text.Length);
					return;
				}

				txtBank.Text = txtZFYH.Text;
				// The typed card number goes into txtBank.Tag. It is not validated and may be
				// empty.
				txtBank.Tag = txtNunYH.Text;
				ZhaoLing();

				pnlYH.Visible = false;
				txtPriceF.Focus();
				txtPriceF.Select(0, txtPriceF.Text.Length);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#endregion

		#region  挂账
		/// <summary>
		/// Resets all company fields and the suggestion list on each toggle, so the company must be
		/// picked again.
		/// </summary>
		private void chkGua_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				txtCompanyGZ.Text = "";
				txtCompanyGZ.Tag = "";
				listGZ.Items.Clear();
				txtNameGZ.Text = "";
				txtTelGZ.Text = "";
				txtMaxGZ.Text = "0.0";
				txtMoneyGZ.Text = "0.0";
				txtYSGZ.Text = this.Zhifu();
				txtZFGZ.Text = this.Zhifu();
				lbMsgGZ.Text = "请选择要进行挂账的单位信息";

				pnlGZ.Visible = chkGua.Checked;
				if (chkGua.Checked)
				{
					txtCompanyGZ.Focus();
				}
				else
				{
					txtGua.Tag = "";
					txtGua.Text = "0.0";
					ZhaoLing();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Searches on each keystroke by CompanyID, QueryID or name among companies with UseYn 0
		/// and not 'D', and shows any matches in listGZ. It returns immediately while strGZ is 1.
		/// </summary>
		private void txtCompanyGZ_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (strGZ == 1) { return; }

				if (txtCompanyGZ.Text.Trim() == "")
				{
					listGZ.DataSource = null;
					listGZ.Visible = false;
					return;
				}

				// Quotes are doubled, but '%' and '_' typed by the user still act as LIKE
				// wildcards.
				string keyword = txtCompanyGZ.Text.Replace("'", "''");
				strCom = "SELECT CompanyName" + ParamInfo.LANGUAGE_FLAG + " CompanyName,CompanyID FROM TBCreditCompany WHERE UseYn=0 AND States<>'D' AND (CompanyID LIKE '%" + keyword + "%' OR  QueryID LIKE '%" + keyword + "%' OR   CompanyName" + ParamInfo.LANGUAGE_FLAG + " LIKE '%" + keyword + "%')";
				DataTable dtRoom = SqlHelper.ExecuteTables(CommandType.Text, strCom);

				if (dtRoom.Rows.Count > 0)
				{
					listGZ.DataSource = dtRoom;
					listGZ.DisplayMember = "CompanyName";
					listGZ.ValueMember = "CompanyID";

					listGZ.Visible = true;
				}
				else
				{
					listGZ.DataSource = null;
					listGZ.Visible = false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void pnlGZ_Click(object sender, EventArgs e)
		{
			listGZ.DataSource = null;
			listGZ.Visible = false;
		}


		/// <summary>
		/// While the list is showing, Down (40) moves focus into it and Enter (13) takes the
		/// selected company. Enter with nothing selected does nothing.
		/// </summary>
		private void txtCompanyGZ_KeyDown(object sender, KeyEventArgs e)
		{
			if (listGZ.Visible)
			{
				if (e.KeyValue == 40)
				{
					listGZ.Focus();
				}
				else if (e.KeyValue == 13)
				{
					if (listGZ.SelectedItem == null) { return; }

					// strGZ is set to 1 around writing the chosen name so that TextChanged does
					// not search again and reopen the list.
					strGZ = 1;
					txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
					txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
					strGZ = 0;

					// Loads the contact, the limit (MaxMoney) and the amount already owed
					// (CreditAmount) for the company. If no row is found, the Tag is cleared so
					// btnOKGZ_Click refuses the company.
					strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
					DataTable dtGZ = SqlHelper.ExecuteTables(CommandType.Text, strCom);
					if (dtGZ.Rows.Count > 0)
					{
						txtNameGZ.Text = dtGZ.Rows[0]["Contact"].ToString();
						txtTelGZ.Text = dtGZ.Rows[0]["Tel"].ToString();
						txtMaxGZ.Text = Convert.ToDecimal(dtGZ.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
						txtMoneyGZ.Text = Convert.ToDecimal(dtGZ.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
						lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";

						txtZFGZ.Focus();
						txtZFGZ.Select(0, txtZFGZ.Text.Length);
					}
					else
					{
						txtCompanyGZ.Tag = "";
						lbMsgGZ.Text = "挂账单位信息不正确";
						txtCompanyGZ.Focus();
						txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
					}

					// The list is unbound and hidden after a pick whether or not the company row
					// was found.
					listGZ.DataSource = null;
					listGZ.Visible = false;
					strGZ = 0;
				}
			}
		}

		private void listGZ_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Up (38) and Down (40) are left to the list's own navigation, Enter picks as in
				// txtCompanyGZ_KeyDown, and any other key sends focus back to the text box.
				if (e.KeyValue == 38 || e.KeyValue == 40) { }
				else if (e.KeyValue == 13)
				{
					strGZ = 1;
					txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
					txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
					strGZ = 0;

					strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
					DataTable dtGZ = SqlHelper.ExecuteTables(CommandType.Text, strCom);
					if (dtGZ.Rows.Count > 0)
					{
						txtNameGZ.Text = dtGZ.Rows[0]["Contact"].ToString();
						txtTelGZ.Text = dtGZ.Rows[0]["Tel"].ToString();
						txtMaxGZ.Text = Convert.ToDecimal(dtGZ.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
						txtMoneyGZ.Text = Convert.ToDecimal(dtGZ.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
						lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";

						txtZFGZ.Focus();
						txtZFGZ.Select(0, txtZFGZ.Text.Length);
					}
					else
					{
						txtCompanyGZ.Tag = "";
						lbMsgGZ.Text = "挂账单位信息不正确";
						txtCompanyGZ.Focus();
						txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
					}

					listGZ.DataSource = null;
					listGZ.Visible = false;
					strGZ = 0;
				}
				else
				{
					txtCompanyGZ.Focus();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void txtZFGZ_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 13)
			{
				btnOKGZ.Select();
			}
		}

		private void btnOKGZ_Click(object sender, EventArgs e)
		{
			try
			{
				// The Tag is set only by a successful pick, so typed text alone is not accepted.
				if (txtCompanyGZ.Tag.ToString().Trim() == "")
				{
					ShowMessge(1, "挂账单位信息不正确！");
					lbMsgGZ.Text = "挂账单位信息不正确！";
					return;
				}

				if (txtZFGZ.Text.Trim() == "" || txtZFGZ.Text.Trim() == "0")
				{
					ShowMessge(1, "请正确输入支付金额！");
					lbMsgGZ.Text = "请正确输入支付金额！";
					txtZFGZ.Focus();
					txtZFGZ.Select(0, txtZFGZ.Text.Length);
					return;
				}

				// The owed amount plus this charge may not exceed the limit. For example, with
				// MaxMoney 5000 and CreditAmount 4200, 900 is refused (5100) and 800 is accepted
				// (exactly 5000).
				if (Convert.ToDecimal(txtMaxGZ.Text) < Convert.ToDecimal(txtMoneyGZ.Text) + Convert.ToDecimal(txtZFGZ.Text))
				{
					ShowMessge(1, "挂账金额超出最大挂账限额！");
					lbMsgGZ.Text = "挂账金额超出最大挂账限额！";
					txtZFGZ.Focus();
					txtZFGZ.Select(0, txtZFGZ.Text.Length);
					return;
				}

				txtGua.Text = txtZFGZ.Text;
				txtGua.Tag = txtCompanyGZ.Tag;
				// chkGua.Tag keeps the amount owed before this charge, as text.
				chkGua.Tag = txtMoneyGZ.Text;
				ZhaoLing();

				pnlGZ.Visible = false;
				txtPriceF.Focus();
				txtPriceF.Select(0, txtPriceF.Text.Length);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// A mouse click on a list item picks the company the same way as pressing Enter.
		/// </summary>
		private void listGZ_MouseClick(object sender, MouseEventArgs e)
		{
			try
			{
				strGZ = 1;
				txtCompanyGZ.Text = listGZ.GetItemText(listGZ.SelectedItem);
				txtCompanyGZ.Tag = listGZ.SelectedValue.ToString();
				strGZ = 0;

				strCom = "SELECT Tel,Contact" + ParamInfo.LANGUAGE_FLAG + " Contact,MaxMoney,CreditAmount FROM TBCreditCompany WHERE CompanyID='" + txtCompanyGZ.Tag.ToString().Replace("'", "''") + "'";
				DataTable dtGZ = SqlHelper.ExecuteTables(CommandType.Text, strCom);
				if (dtGZ.Rows.Count > 0)
				{
					txtNameGZ.Text = dtGZ.Rows[0]["Contact"].ToString();
					txtTelGZ.Text = dtGZ.Rows[0]["Tel"].ToString();
					txtMaxGZ.Text = Convert.ToDecimal(dtGZ.Rows[0]["MaxMoney"].ToString()).ToString("0.0");
					txtMoneyGZ.Text = Convert.ToDecimal(dtGZ.Rows[0]["CreditAmount"].ToString()).ToString("0.0");
					lbMsgGZ.Text = "请输入挂账金额后单击确定按钮";

					txtZFGZ.Focus();
					txtZFGZ.Select(0, txtZFGZ.Text.Length);
				}
				else
				{
					txtCompanyGZ.Tag = "";
					lbMsgGZ.Text = "挂账单位信息不正确";
					txtCompanyGZ.Focus();
					txtCompanyGZ.Select(0, txtCompanyGZ.Text.Length);
				}

				listGZ.DataSource = null;
				listGZ.Visible = false;
				strGZ = 0;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		#endregion

		/// <summary>
		/// Only unchecking acts: it clears txtSy and txtMemo and then calls CheckDosCoutInfo.
		/// Checking the box changes nothing here.
		/// </summary>
		private void chkSY_CheckedChanged(object sender, EventArgs e)
		{
			if (!chkSY.Checked)
			{
				txtSy.Text = "0.0";
				txtMemo.Text = "";

				CheckDosCoutInfo();
			}
		}


	}
}
