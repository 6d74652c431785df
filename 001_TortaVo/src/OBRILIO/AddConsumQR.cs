/*
 * Turns one scanned QR order message into table accounts, consumption rows, kitchen and delivery
 * slips and a cloud notification. AddConsum splits the '≌'-separated message and checks the table
 * in TBTableList. It builds the ordered dishes from ViewMenuList, then routes them either to
 * AddConsumHF or to AddConsumXF, sometimes after a ScanOrder confirmation dialog. AddConsumHF adds
 * to or opens the table's running account; AddConsumXF creates one account per order. Both write
 * or update TBCheckIn and pass the dishes to InsertNewMenu, which expands combinations, writes
 * rows through InsertConsum or InsertEndConsum, adjusts stock and prints per-place slips.
 * PostWeixinMessge then reports the order, and failures become printed slips plus the integer
 * codes documented on AddConsum.
 */
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;

namespace TortaVo.OBRILIO
{
	/// <summary>
	/// 扫码点菜处理窗体。
	/// </summary>
	public class AddConsumQR : BaseForm
	{
		/// <summary>
		/// Does no setup. AddConsum can be called on a fresh instance, and it opens ScanOrder by
		/// itself when confirmation is needed.
		/// </summary>
		public AddConsumQR()
		{
		}

		#region 二维码扫码点菜提交处理

		/// <summary>
		/// 二维码扫码点菜提交处理
		/// </summary>
		/// <param name="msg">
		/// <返回值> 0：扫码点菜成功
		/// 1：扫码点菜失败（下单信息有误~~原因：所提交的点菜信息为空！）
		/// 2：扫码点菜失败（下单信息有误~~原因：餐桌信息有误！）
		/// 3：扫码点菜失败（顾客扫码点菜失败~~原因：未开台餐桌不能点餐！）
		/// 4：扫码点菜失败（顾客扫码点菜失败~~原因：故障或预定餐台，不能进行点菜！）
		/// 5：扫码点菜失败（顾客扫码点菜失败~~原因：异常）
		/// 6：扫码点菜失败（顾客扫码点菜失败~~原因：云端菜品信息有误,请同步到云端！）
		/// 7：扫码点菜取消
		/// <返回值> 
		/// </param>
		/// <returns></returns>
		public int AddConsum(string msg)
		{
			// Declared outside the try so the catch block can put the table ID into its failure
			// slip. It stays empty if parsing fails before the table field is read.
			string TableName = "";
			// The PlaceID '01' row supplies the printer used for every failure slip in this
			// method. This read is outside the try, so a missing row throws to the caller instead
			// of producing a return code.
			DataTable tb = SqlHelper.ExecuteTables("SELECT * FROM TBPlace WHERE PlaceID='01'");
			string sPrintNM0 = tb.Rows[0]["Print0"].ToString(); //本机打印机
			string sPrintNM_tp = tb.Rows[0]["Print_tp"].ToString(); //打印机驱动
			string sPrintNM_paper = tb.Rows[0]["Paper_tp"].ToString(); //打印纸驱动
			// Trimmed copy count, passed as a string to every PrintMessageTag call below.
			string sCounts = tb.Rows[0]["Print_cnt"].ToString().Trim();
			try
			{
				//账号-姓名-备注-促销-点菜信息(物理卡号@公司ID@餐桌ID≌菜品Id≡菜品数量≡特价配菜@菜品Id≡菜品数量*菜品数量*菜品数量≡特价配菜⊥)
				string[] InputStr = msg.Split('≌');
				// Field indexes used below: 0 is stored as ICCardNO and sent as orderId; 1 is the
				// pay type; 2 is the openID (company~member~card); 3 is the payable amount
				// (priceZF); 4 is the memo; 5 is the dish list; 6 is the table ID; 7 is the full
				// amount (priceFX); 8 is the customer name.
				string sSpecial = "";
				// A message with more than nine fields is tagged "APP". That tag sends it to the
				// final else branch even when the pay type is 货到付款, so it skips the confirmation
				// dialog and the duplicate check.
				if (InputStr.Length > 9)
				{
					sSpecial = "APP"; //微信扫码点餐
				}
				if (InputStr.Length == 0)
				{
					//点菜失败
					PrintMessageTag("顾客扫码点菜失败", " 原因：下单信息有误！", sPrintNM0, sPrintNM_tp, sPrintNM_paper, sCounts);
					return 1;
				}
				// Removes every '~' from field 6 to get the TableID. A message with fewer than
				// seven fields throws IndexOutOfRangeException here, which the catch turns into
				// return code 5.
				TableName = InputStr[6].Replace("~", "");


				//进入数据库判断是否可以进行点餐
				DateTime inTime = gf.GetServerTime();
				// Reads four values for the table: its current account (InputID), TableState, the
				// OpenType of its table type (through a subquery on TableType), and TableName0
				// renamed to TableName. Single quotes are doubled so a quote in the ID cannot end
				// the literal.
				string strComS = "SELECT InputID,TableState,(SELECT OpenType FROM TBTableType WHERE TypeID=TableType) OpenType,TableName0 TableName FROM TBTableList WHERE TableID='" + TableName.Replace("'", "''") + "'";
				DataTable tbTableList = SqlHelper.ExecuteTables(strComS);
				// An unknown TableID is refused with code 2 before any dish is looked up.
				if (tbTableList.Rows.Count == 0)
				{
					PrintMessageTag("顾客扫码点菜失败(" + TableName + ")", "原因：餐桌信息有误！", sPrintNM0, sPrintNM_tp, sPrintNM_paper, sCounts);
					return 2;
				}
				else
				{
					// Tables in state "3" or "4" are refused with code 4. Every other state
					// continues.
					if (tbTableList.Rows[0]["TableState"].ToString() == "3" || tbTableList.Rows[0]["TableState"].ToString() == "4")
					{
						PrintMessageTag("顾客扫码点菜失败(" + TableName + ")", "原因：故障或预定餐台，不能进行点菜！", sPrintNM0, sPrintNM_tp, sPrintNM_paper, sCounts);
						return 4;
					}
				}

				// Splits field 5 into dish segments. For example, "12≡2≡少辣⊥15≡1≡⊥" yields
				// "12≡2≡少辣", "15≡1≡" and a trailing empty string.
				string[] msgInput = InputStr[5].Split('⊥');
				strComS = "";
				// Stops one short of the array length, so the text after the final '⊥' is ignored.
				// The message is therefore expected to end each dish with '⊥'.
				for (int i = 0; i < msgInput.Length - 1; i++)
				{
					string[] msgTemp = msgInput[i].Split('≡');
					if (i > 0)
					{
						strComS += " union all ";
					}
					// Menu ID and count pass through ToSqlNumber, so only a parsed decimal is
					// placed in the SQL. A non-numeric value throws FormatException and ends in
					// code 5.
					strComS += "SELECT " + ToSqlNumber(msgTemp[0]) + " MenuID,";
					strComS += ToSqlNumber(msgTemp[1]) + " Counts,";
					strComS += " '0' BuyType,";
					// The memo (third sub-field) becomes a quoted literal with its quotes doubled.
					// A segment with fewer than three sub-fields throws here.
					strComS += "'" + msgTemp[2].Replace("'", "''") + "' Memos,";
					strComS += "MenuName0 MenuName,ClassID ClassID,PlaceID PlaceID,UnitID UnitID,IsCompo MenuType,SPrice SPrice,CPrice CPrice,Rate Rate,MPrice MPrice,IsStock IsStock,UnitName0 UnitName,'0' OrderNo ";

					// Each segment becomes one SELECT against ViewMenuList joined by UNION ALL. A
					// menu ID that is not found adds no row, so tbMenu can hold fewer rows than
					// the message has dishes.
					strComS += " from ViewMenuList WHERE MenuID='" + msgTemp[0].Replace("'", "''") + "'";
				}
				DataTable tbMenu = SqlHelper.ExecuteTables(strComS);
				// Code 6 is returned only when none of the submitted menu IDs matched. A partial
				// match continues with only the matched dishes.
				if (tbMenu.Rows.Count == 0)
				{
					PrintMessageTag("顾客扫码点菜失败", "原因：云端菜品信息有误,请同步到云端菜品！", sPrintNM0, sPrintNM_tp, sPrintNM_paper, sCounts);
					return 6;
				}

				// Holds the account ID that the chosen branch uses. It is later passed to
				// PostWeixinMessge, which reads its digits after the eighth character.
				string inputID = "";
				// The dialog and refusal rules below apply only to 货到付款 orders that are not tagged
				// "APP". Every other order goes straight to the final else branch.
				if (InputStr[1] == "货到付款" && sSpecial == "")
				{
					// With ParamInfo.ISPOINTSETTLE set to "0", an operator confirms each order in
					// ScanOrder. Any other value processes the order without confirmation, but
					// refuses tables that have not been opened.
					if (ParamInfo.ISPOINTSETTLE == "0")
					{
						//弹出页面确认开台
						ScanOrder f = new ScanOrder(tbTableList.Rows[0]["TableName"].ToString(), tbMenu);
						// The dialog receives the table's display name and the resolved dishes.
						// Only DialogResult.OK books the order.
						if (f.ShowDialog() == DialogResult.OK)
						{
							// AddConsumHF and AddConsumXF store field 0 as ICCardNO. If any
							// account already carries that value, this message was booked before,
							// so it reports success without writing again.
							if (Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from TBCheckIn where ICCardNO='" + InputStr[0].Replace("'", "''") + "'")) > 0)
							{
								return 0;
							}

							// When OpenType is "0", orders attach to the table's single running
							// account through AddConsumHF. Any other OpenType gives each order its
							// own account through AddConsumXF.
							if (tbTableList.Rows[0]["OpenType"].ToString() == "0")
							{
								//先生成帐号
								if (tbTableList.Rows[0]["TableState"].ToString() == "1")
								{
									// TableState "1" means the table has no account yet, so a new
									// ID is drawn from today's highest InputID and AddConsumHF is
									// called with flag 1 to open one.
									strComS = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
									inputID = SqlHelper.ExecuteScalar(strComS).ToString();
									if (inputID == "")
									{
										inputID = inTime.ToString("yyyyMMdd") + "0001";
									}
									else
									{
										// Takes the four-digit sequence after the eight-digit date
										// and adds one. If today's highest ID ends in 0007, the
										// new one ends in 0008. When no ID has today's prefix, the
										// branch above starts at 0001.
										inputID = inTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(inputID.Substring(8, 4)) + 1)).ToString("0000");
									}

									//进行开台
									AddConsumHF(1, inputID, tbTableList.Rows[0]["TableName"].ToString(), TableName, "1", tbMenu, inTime, "0",InputStr[7], InputStr[3], InputStr[2], InputStr[1], InputStr[4], tbTableList.Rows[0]["OpenType"].ToString(), InputStr[8], InputStr[0]);
								}
								else
								{
									// The table already has an account, so its stored InputID is
									// reused and AddConsumHF is called with flag 0 to add dishes
									// to it.
									inputID = tbTableList.Rows[0]["InputID"].ToString();
									AddConsumHF(0, inputID, tbTableList.Rows[0]["TableName"].ToString(), TableName, "1", tbMenu, inTime, "0", InputStr[7], InputStr[3], InputStr[2], InputStr[1], InputStr[4], tbTableList.Rows[0]["OpenType"].ToString(), InputStr[8], InputStr[0]);
								} 
							}
							else
							{

								//生成帐号
								strComS = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
								// Same next-ID rule as above: today's highest InputID plus one, or
								// 0001 when there is none.
								inputID = SqlHelper.ExecuteScalar(strComS).ToString();
								if (inputID == "")
								{
									inputID = inTime.ToString("yyyyMMdd") + "0001";
								}
								else
								{
									inputID = inTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(inputID.Substring(8, 4)) + 1)).ToString("0000");
								}
								// Per-order tables get a fresh account on every order, whatever
								// their TableState.
								AddConsumXF(inputID, tbTableList.Rows[0]["TableName"].ToString(), TableName, "1", tbMenu, inTime, "0", InputStr[7], InputStr[3], InputStr[2], InputStr[1], InputStr[4], tbTableList.Rows[0]["OpenType"].ToString(), InputStr[8], InputStr[0]);
							}
							// Sent only after the booking call returns. An exception in the
							// booking skips the notification and ends in code 5.
							PostWeixinMessge(InputStr[0], InputStr[2], inputID, InputStr[3], InputStr[6].Replace("~", ""), InputStr[1], tbMenu);
						}
						else
						{
							// When the dialog is cancelled, the order still counts as success if
							// it was already booked under this field 0. Otherwise code 7 reports
							// the cancellation.
							if (Convert.ToInt32(SqlHelper.ExecuteScalar("select count(*) from TBCheckIn where ICCardNO='" + InputStr[0].Replace("'", "''") + "'")) > 0)
							{
								return 0;
							}
							return 7;
						}
					}
					else
					{
						// Without confirmation, a running-account table must already be open. A
						// table in state "1" is refused with code 3 rather than opened.
						if (tbTableList.Rows[0]["OpenType"].ToString() == "0")
						{
							//先生成帐号
							if (tbTableList.Rows[0]["TableState"].ToString() == "1")
							{
								//后台需要开台，不容许进行扫描点菜
								PrintMessageTag("顾客扫码点菜失败(" + TableName + ")", "原因：未开台餐桌不能点餐！", sPrintNM0, sPrintNM_tp, sPrintNM_paper, sCounts);
								// Nothing has been written to the database at this point, so the
								// refusal leaves no partial booking.
								return 3;
							}
							else
							{
								inputID = tbTableList.Rows[0]["InputID"].ToString();
								AddConsumHF(0, inputID, tbTableList.Rows[0]["TableName"].ToString(), TableName, "1", tbMenu, inTime, "0", InputStr[7], InputStr[3], InputStr[2], InputStr[1], InputStr[4], tbTableList.Rows[0]["OpenType"].ToString(), InputStr[8], InputStr[0]);
							}
						}
						else
						{
							//生成帐号
							strComS = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
							// Same next-ID rule: today's highest InputID plus one, or the 0001
							// sequence for the first ID of the day.
							inputID = SqlHelper.ExecuteScalar(strComS).ToString();
							if (inputID == "")
							{
								inputID = inTime.ToString("yyyyMMdd") + "0001";
							}
							else
							{
								inputID = inTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(inputID.Substring(8, 4)) + 1)).ToString("0000");
							}

							AddConsumXF(inputID, tbTableList.Rows[0]["TableName"].ToString(), TableName, "1", tbMenu, inTime, "0", InputStr[7], InputStr[3], InputStr[2], InputStr[1], InputStr[4], tbTableList.Rows[0]["OpenType"].ToString(), InputStr[8],InputStr[0]);
						}
						PostWeixinMessge(InputStr[0], InputStr[2], inputID, InputStr[3], InputStr[6].Replace("~", ""), InputStr[1], tbMenu);
					}
				}
				else
				{
					//微信点餐
					//如果餐桌空闲，进行开台操作
					if (tbTableList.Rows[0]["OpenType"].ToString() == "0")
					{
						//先生成帐号
						if (tbTableList.Rows[0]["TableState"].ToString() == "1")
						{
							// This branch opens a free running-account table itself, with no
							// dialog and no duplicate check on field 0.
							strComS = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
							inputID = SqlHelper.ExecuteScalar(strComS).ToString();
							if (inputID == "")
							{
								inputID = inTime.ToString("yyyyMMdd") + "0001";
							}
							else
							{
								inputID = inTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(inputID.Substring(8, 4)) + 1)).ToString("0000");
							}
							//进行开台
							AddConsumHF(1, inputID, tbTableList.Rows[0]["TableName"].ToString(), TableName, "1", tbMenu, inTime, "0", InputStr[7], InputStr[3], InputStr[2], InputStr[1], InputStr[4], tbTableList.Rows[0]["OpenType"].ToString(), InputStr[8], InputStr[0]);
						}
						else
						{
							// The table is already open, so its current account receives the
							// dishes.
							inputID = tbTableList.Rows[0]["InputID"].ToString();
							AddConsumHF(0, inputID, tbTableList.Rows[0]["TableName"].ToString(), TableName, "1", tbMenu, inTime, "0", InputStr[7], InputStr[3], InputStr[2], InputStr[1], InputStr[4], tbTableList.Rows[0]["OpenType"].ToString(), InputStr[8], InputStr[0]);
						}
					}
					else
					{
						//生成帐号
						strComS = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
						// Same next-ID rule as in the other branches.
						inputID = SqlHelper.ExecuteScalar(strComS).ToString();
						if (inputID == "")
						{
							inputID = inTime.ToString("yyyyMMdd") + "0001";
						}
						else
						{
							inputID = inTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(inputID.Substring(8, 4)) + 1)).ToString("0000");
						}

						AddConsumXF(inputID, tbTableList.Rows[0]["TableName"].ToString(), TableName, "1", tbMenu, inTime, "0", InputStr[7], InputStr[3], InputStr[2], InputStr[1], InputStr[4], tbTableList.Rows[0]["OpenType"].ToString(), InputStr[8], InputStr[0]);
					}
					// Each of the three booking paths ends with the same notification. The table
					// field is passed with '~' removed, as in TableName.
					PostWeixinMessge(InputStr[0], InputStr[2], inputID, InputStr[3], InputStr[6].Replace("~", ""), InputStr[1], tbMenu);
				}
				// Code 0 also covers a booking call that returned early because tbMenu was empty.
				return 0;
			}
			catch (Exception ex)
			{
				// Catches anything thrown while parsing, querying, booking or printing.
				// AddConsumHF and AddConsumXF print their own slip before rethrowing, so a booking
				// failure produces two slips and code 5.
				PrintMessageTag("顾客扫码点菜失败(" + TableName + ")", "原因："+ex.Message, sPrintNM0, sPrintNM_tp, sPrintNM_paper, sCounts);
				return 5;
			}
		}

		/// <summary>
		/// Parses with invariant culture and writes the number back out, so "3" stays "3" and
		/// "2.50" stays "2.50". Text that does not parse as a number throws instead of reaching the
		/// SQL string.
		/// </summary>
		private static string ToSqlNumber(string value)
		{
			return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Books an order onto a running-account table; flag 1 opens the account and flag 0 adds to
		/// an existing one. Pay-later orders put the dishes in TBConsumList on the table account.
		/// Paid orders write a settled child TBCheckIn row linked to the table account and put the
		/// dishes in TBEndConsumList under the child ID.
		/// </summary>
		private void AddConsumHF(int flag, string inputID,string tableName, string tableId,string guestCount,DataTable tbMenu, DateTime inTime, string buyType, string priceFX, string priceZF,  string openID,string payType,string memo,string openType,string khName, string index)
		{
			try
			{
				// With no dishes, the method writes nothing and returns normally, so the caller
				// still reports success.
				if (tbMenu.Rows.Count == 0)
					return;

				//计算菜品成本
				decimal sumCost = 0;
				// Total cost is CPrice × Counts over all dishes. For example, two rows of 3.5×2
				// and 10×1 give 17. Only the paid branch stores it.
				for (int i = 0; i < tbMenu.Rows.Count; i++)
				{
					sumCost += Convert.ToDecimal(tbMenu.Rows[i]["CPrice"]) * Convert.ToDecimal(tbMenu.Rows[i]["Counts"]);
				}

				string MenberID = "";
				string CompanyID=openID;
				string CardID = "";
				// An openID such as "C01~M7~K9" splits into CompanyID C01, MenberID M7 and CardID
				// K9. An openID with '~' but fewer than three parts throws on index 2. An openID
				// without '~' at index above 0 becomes CompanyID whole.
				if (openID.IndexOf('~') > 0)
				{
					MenberID = openID.Split(new char[] { '~' })[1];
					CompanyID = openID.Split(new char[] { '~' })[0];
					CardID = openID.Split(new char[] { '~' })[2];
				}
				// Only the exact text 货到付款 takes the pay-later branch. Every other pay type is
				// handled as already paid.
				if(payType=="货到付款")
				{
					// Flag 0 means the account is already on the table. Dishes are added and the
					// account is stamped, with no new TBCheckIn row.
					if (flag == 0)
					{
						// isEnd "0" writes the dishes to TBConsumList under the existing account.
						InsertNewMenu(tbMenu, tableName, tableId, inputID, inTime, buyType, memo, openType, khName,"0");
						// Stamping field 0 into ICCardNO is what lets AddConsum's duplicate check
						// recognise this message later.
						strCom = "UPDATE TBCheckIn SET ICCardNO=@ICCardNO WHERE InputID=@InputID";
						SqlHelper.ExecuteNonQuery(strCom, new GPParameter[] { new GPParameter("@ICCardNO", index), new GPParameter("@InputID", inputID) });
						// Adds this order's payable amount to the table's running total instead of
						// replacing it.
						strCom = "UPDATE TBTableList SET Amount=Amount+@Amount WHERE TableID=@TableID";
						SqlHelper.ExecuteNonQuery(strCom, new GPParameter[] { new GPParameter("@Amount", priceZF), new GPParameter("@TableID", tableId) });
					}
					else
					{
						// The open-account row has its own InputID and InputIDP. Its amounts,
						// discounts and settlement fields start at "0" or empty, and its end dates
						// are 1900-01-01 because the account is not settled.
						GPParameter[] parm = new GPParameter[48];
						parm[0] = new GPParameter("@InputID", inputID);
						parm[1] = new GPParameter("@CheckInFlag", "0");
						parm[2] = new GPParameter("@TableID", tableId);
						parm[3] = new GPParameter("@GuestCount", guestCount);
						parm[4] = new GPParameter("@GuestName", khName);
						parm[5] = new GPParameter("@StrTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
						// Works out the business day. If the order time is earlier than the
						// earliest shift start, it belongs to the previous day.
						strCom = "SELECT MIN(StartTime) FROM TBOrderList";
						string minStartTime = SqlHelper.ExecuteScalar(strCom).ToString();
						// An empty result, meaning no shifts are defined, keeps today's date.
						if (minStartTime.Trim() == "")
						{
							parm[6] = new GPParameter("@StrWorkTime", inTime.ToString("yyyyMMdd"));
						}
						else
						{
							// Both sides are compared as HHmm numbers. With the earliest start
							// "0600", an order at 02:30 gives 230 < 600, so StrWorkTime is
							// yesterday; an order at 09:15 gives 915, so it is today.
							if (Convert.ToInt32(inTime.ToString("HHmm")) < Convert.ToInt32(minStartTime))
							{
								parm[6] = new GPParameter("@StrWorkTime", inTime.AddDays(-1).ToString("yyyyMMdd"));
							}
							else
							{
								parm[6] = new GPParameter("@StrWorkTime", inTime.ToString("yyyyMMdd"));
							}
						}
						parm[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
						parm[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
						parm[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
						parm[10] = new GPParameter("@StrOrderID", "1");
						// Picks the shift (StrOrderID). StartTime is read as an HHmm string, so
						// its first two and next two characters become hour and minute. Without
						// shifts the ID stays "1", and a single shift is always chosen.
						strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
						DataTable tb5 = SqlHelper.ExecuteTables(strCom);
						if (tb5.Rows.Count == 0)
						{
							parm[10] = new GPParameter("@StrOrderID", "1");
						}
						else
						{
							// A single shift is used whatever the time of day.
							if (tb5.Rows.Count == 1)
							{
								parm[10] = new GPParameter("@StrOrderID", tb5.Rows[0]["OrderID"].ToString());
							}
							else
							{
								// Rows are in StartTime order, and a later match overwrites an
								// earlier one. With shifts 1@0600, 2@1400 and 3@2200, an order at
								// 15:00 matches 1 and then 2, leaving 2. An order at 03:00 matches
								// only the last row's early-morning test, giving 3.
								for (int j = 0; j < tb5.Rows.Count; j++)
								{
									if (j == tb5.Rows.Count - 1)
									{
										// For the last shift, the window runs from its start today
										// to the first shift's start tomorrow. It also covers any
										// time today before the first shift starts, which puts
										// early-morning orders in the last shift.
										if ((Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= inTime && inTime < Convert.ToDateTime(inTime.AddDays(1).ToString("yyyy-MM-dd ") + tb5.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || inTime < Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
										{
											parm[10] = new GPParameter("@StrOrderID", tb5.Rows[j]["OrderID"].ToString());
										}
									}
									else
									{
										// For other shifts, the window runs from their start today
										// to the next shift's start on the following day. Every
										// shift that has already begun matches, and the
										// overwriting keeps the latest one.
										if (Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= inTime && inTime < Convert.ToDateTime(inTime.AddDays(1).ToString("yyyy-MM-dd ") + tb5.Rows[j + 1]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
										{
											parm[10] = new GPParameter("@StrOrderID", tb5.Rows[j]["OrderID"].ToString());
										}
									}
								}
							}
						}
						// The fields from here down are the defaults for an account that is open
						// but not settled.
						parm[11] = new GPParameter("@GroupID", "");
						parm[12] = new GPParameter("@ConsumPrice", priceFX);
						parm[13] = new GPParameter("@BaseConsume", "0");
						parm[14] = new GPParameter("@Service", "0");
						parm[15] = new GPParameter("@Rate", "0");
						parm[16] = new GPParameter("@SumShould", "0");
						parm[17] = new GPParameter("@CardDisCount", "0");
						parm[18] = new GPParameter("@DisCountType", "");
						parm[19] = new GPParameter("@DisCountCard", "");
						parm[20] = new GPParameter("@PointCard", "");
						parm[21] = new GPParameter("@PointNum", "0");
						parm[22] = new GPParameter("@SuiyiDisCount", "0");
						parm[23] = new GPParameter("@DJDisCount", "0");
						parm[24] = new GPParameter("@ReceivedCard", "0");
						parm[25] = new GPParameter("@MenberID", MenberID);
						parm[26] = new GPParameter("@CardID", CardID);
						parm[27] = new GPParameter("@ReceivedTicket", "0");
						parm[28] = new GPParameter("@ReceivedIC", "0");
						parm[29] = new GPParameter("@ICCardNO", index);
						parm[30] = new GPParameter("@ReceivedCredit", "0");
						parm[31] = new GPParameter("@CompanyID", CompanyID);
						parm[32] = new GPParameter("@IsSettle", "0");
						parm[33] = new GPParameter("@SettleType", "0");
						parm[34] = new GPParameter("@ReceivedCash", "0");
						parm[35] = new GPParameter("@SumCost", "0");
						parm[36] = new GPParameter("MPrice", "0");
						parm[37] = new GPParameter("@Memos", memo);
						parm[38] = new GPParameter("@EndTime", "1900-01-01");
						parm[39] = new GPParameter("@EndWorkTime", "1900-01-01");
						parm[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
						parm[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
						parm[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
						// The end shift repeats the start shift chosen above.
						parm[43] = new GPParameter("@EndOrderID", parm[10].getVal().ToString());
						parm[44] = new GPParameter("@Invoice", "0");
						parm[45] = new GPParameter("@Deposit", "0");
						parm[46] = new GPParameter("@FanDate", "1900-01-01");
						// InputIDP equals InputID, so the opened account is its own parent. Paid
						// child rows point to it through this field.
						parm[47] = new GPParameter("@InputIDP", inputID);
						// The account row is inserted before InsertNewMenu, so the dishes are
						// written against an account that already exists.
						SqlHelper.ExecuteNonQuery(GetInserTBCheckInQuery(), parm);
						// The dishes of the opening order go to TBConsumList, like later pay-later
						// orders.
						InsertNewMenu(tbMenu, tableName, tableId, inputID, inTime, buyType, memo, openType, khName,"0");
						// The table row is updated only when ParamInfo.ISUSETOUCH is "0" or "1".
						// Any other value leaves TBTableList unchanged after opening.
						if (ParamInfo.ISUSETOUCH == "0" || ParamInfo.ISUSETOUCH == "1")
						{
							parm = new GPParameter[7];
							parm[0] = new GPParameter("@TableID", tableId);
							parm[1] = new GPParameter("@TableState", 2);
							parm[2] = new GPParameter("@InputID", inputID);
							parm[3] = new GPParameter("@Amount", priceZF.ToString());
							parm[4] = new GPParameter("@Deposit", "0");
							parm[5] = new GPParameter("@CheckInTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
							parm[6] = new GPParameter("@UserID", "0");
							// Marks the table with state 2 and links it to the new account. Amount
							// is set to this order's payable amount, not added to a previous
							// value.
							strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,Deposit=@Deposit,CheckInTime=@CheckInTime,UserID=@UserID WHERE TableID=@TableID";
							SqlHelper.ExecuteNonQuery(strCom, parm);
						}
					}
				}
				else
				{
					//先进行开台操作，在直接进行下单操作

					if(flag==1)
					{
						// Paid order on a free table: the parent account row is inserted first
						// with the same defaults as the pay-later opening.
						GPParameter[] parm = new GPParameter[48];
						parm[0] = new GPParameter("@InputID", inputID);
						parm[1] = new GPParameter("@CheckInFlag", "0");
						parm[2] = new GPParameter("@TableID", tableId);
						parm[3] = new GPParameter("@GuestCount", guestCount);
						parm[4] = new GPParameter("@GuestName", khName);
						parm[5] = new GPParameter("@StrTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
						strCom = "SELECT MIN(StartTime) FROM TBOrderList";
						string minStartTime = SqlHelper.ExecuteScalar(strCom).ToString();
						if (minStartTime.Trim() == "")
						{
							parm[6] = new GPParameter("@StrWorkTime", inTime.ToString("yyyyMMdd"));
						}
						else
						{
							if (Convert.ToInt32(inTime.ToString("HHmm")) < Convert.ToInt32(minStartTime))
							{
								parm[6] = new GPParameter("@StrWorkTime", inTime.AddDays(-1).ToString("yyyyMMdd"));
							}
							else
							{
								parm[6] = new GPParameter("@StrWorkTime", inTime.ToString("yyyyMMdd"));
							}
						}
						parm[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
						parm[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
						parm[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
						parm[10] = new GPParameter("@StrOrderID", "1");
						strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
						DataTable tb5 = SqlHelper.ExecuteTables(strCom);
						if (tb5.Rows.Count == 0)
						{
							parm[10] = new GPParameter("@StrOrderID", "1");
						}
						else
						{
							if (tb5.Rows.Count == 1)
							{
								parm[10] = new GPParameter("@StrOrderID", tb5.Rows[0]["OrderID"].ToString());
							}
							else
							{
								for (int j = 0; j < tb5.Rows.Count; j++)
								{
									if (j == tb5.Rows.Count - 1)
									{
										if ((Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= inTime && inTime < Convert.ToDateTime(inTime.AddDays(1).ToString("yyyy-MM-dd ") + tb5.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || inTime < Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
										{
											parm[10] = new GPParameter("@StrOrderID", tb5.Rows[j]["OrderID"].ToString());
										}
									}
									else
									{
										if (Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= inTime && inTime < Convert.ToDateTime(inTime.AddDays(1).ToString("yyyy-MM-dd ") + tb5.Rows[j + 1]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
										{
											parm[10] = new GPParameter("@StrOrderID", tb5.Rows[j]["OrderID"].ToString());
										}
									}
								}
							}
						}
						parm[11] = new GPParameter("@GroupID", "");
						parm[12] = new GPParameter("@ConsumPrice", priceFX);
						parm[13] = new GPParameter("@BaseConsume", "0");
						parm[14] = new GPParameter("@Service", "0");
						parm[15] = new GPParameter("@Rate", "0");
						parm[16] = new GPParameter("@SumShould", "0");
						parm[17] = new GPParameter("@CardDisCount", "0");
						parm[18] = new GPParameter("@DisCountType", "");
						parm[19] = new GPParameter("@DisCountCard", "");
						parm[20] = new GPParameter("@PointCard", "");
						parm[21] = new GPParameter("@PointNum", "0");
						parm[22] = new GPParameter("@SuiyiDisCount", "0");
						parm[23] = new GPParameter("@DJDisCount", "0");
						parm[24] = new GPParameter("@ReceivedCard", "0");
						parm[25] = new GPParameter("@MenberID", MenberID);
						parm[26] = new GPParameter("@CardID", CardID);
						parm[27] = new GPParameter("@ReceivedTicket", "0");
						parm[28] = new GPParameter("@ReceivedIC", "0");
						parm[29] = new GPParameter("@ICCardNO", index);
						parm[30] = new GPParameter("@ReceivedCredit", "0");
						parm[31] = new GPParameter("@CompanyID", CompanyID);
						parm[32] = new GPParameter("@IsSettle", "0");
						parm[33] = new GPParameter("@SettleType", "0");
						parm[34] = new GPParameter("@ReceivedCash", "0");
						parm[35] = new GPParameter("@SumCost", "0");
						parm[36] = new GPParameter("MPrice", "0");
						parm[37] = new GPParameter("@Memos", memo);
						parm[38] = new GPParameter("@EndTime", "1900-01-01");
						parm[39] = new GPParameter("@EndWorkTime", "1900-01-01");
						parm[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
						parm[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
						parm[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
						parm[43] = new GPParameter("@EndOrderID", parm[10].getVal().ToString());
						parm[44] = new GPParameter("@Invoice", "0");
						parm[45] = new GPParameter("@Deposit", "0");
						parm[46] = new GPParameter("@FanDate", "1900-01-01");
						parm[47] = new GPParameter("@InputIDP", inputID);
						SqlHelper.ExecuteNonQuery(GetInserTBCheckInQuery(), parm);
					}
					else
					{
						// Paid order on an open table: the existing parent account only gets this
						// message's field 0 stamped as ICCardNO.
						strCom = "UPDATE TBCheckIn SET ICCardNO=@ICCardNO WHERE InputID=@InputID";
						SqlHelper.ExecuteNonQuery(strCom, new GPParameter[] { new GPParameter("@ICCardNO", index), new GPParameter("@InputID", inputID) });
					}

					//在新增订单
					strCom = "SELECT MAX(InputID) FROM TBCheckIn WHERE SUBSTR(InputID,1,8)='" + inTime.ToString("yyyyMMdd") + "'";
					// The child ID is drawn after any parent insert, so a parent just created as
					// …0008 gives a child of …0009.
					string newInputID = SqlHelper.ExecuteScalar(strCom).ToString();
					GPParameter[] parm1 = new GPParameter[48];
					if (newInputID == "")
					{
						parm1[0] = new GPParameter("@InputID", inTime.ToString("yyyyMMdd") + "0001");
					}
					else
					{
						parm1[0] = new GPParameter("@InputID", inTime.ToString("yyyyMMdd") + (Convert.ToInt32(Convert.ToInt32(newInputID.Substring(8, 4)) + 1)).ToString("0000"));
					}
					// Keeps the child ID for InsertNewMenu and reads the parent back by inputID.
					// If the parent row is missing, Rows[0] below throws.
					newInputID = parm1[0].getVal().ToString();
					// The child copies the parent's table, guest, opening time, business day,
					// staff, place, counter, shift and group fields.
					DataTable tb89 = SqlHelper.ExecuteTables("select * from tbcheckIn where inputID = '" + inputID + "'");

					parm1[1] = new GPParameter("@CheckInFlag", "0");
					parm1[2] = new GPParameter("@TableID", tb89.Rows[0]["TableID"].ToString());
					parm1[3] = new GPParameter("@GuestCount", tb89.Rows[0]["GuestCount"].ToString());
					parm1[4] = new GPParameter("@GuestName", tb89.Rows[0]["GuestName"].ToString());
					// The parent's StrTime is parsed and reformatted, so a value that DateTime
					// cannot parse throws here.
					parm1[5] = new GPParameter("@StrTime", Convert.ToDateTime(tb89.Rows[0]["StrTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
					parm1[6] = new GPParameter("@StrWorkTime", tb89.Rows[0]["StrWorkTime"].ToString());
					parm1[7] = new GPParameter("@StrUserID", tb89.Rows[0]["StrUserID"].ToString());
					parm1[8] = new GPParameter("@StrPlaceID", tb89.Rows[0]["StrPlaceID"].ToString());
					parm1[9] = new GPParameter("@StrCounterID", tb89.Rows[0]["StrCounterID"].ToString());
					parm1[10] = new GPParameter("@StrOrderID", tb89.Rows[0]["StrOrderID"].ToString());
					parm1[11] = new GPParameter("@GroupID", tb89.Rows[0]["GroupID"].ToString());
					parm1[12] = new GPParameter("@ConsumPrice", priceFX);
					parm1[13] = new GPParameter("@BaseConsume", "0");
					parm1[14] = new GPParameter("@Service", "0");
					parm1[15] = new GPParameter("@Rate", "0");
					// The payable amount (field 3) is stored as SumShould, and the full amount
					// (field 7) as ConsumPrice.
					parm1[16] = new GPParameter("@SumShould", priceZF);
					// The discount is the difference: 58 full and 50 payable give 8. Both strings
					// are parsed with the current culture.
					parm1[17] = new GPParameter("@CardDisCount", (Convert.ToDecimal(priceFX) - Convert.ToDecimal(priceZF)));
					parm1[18] = new GPParameter("@DisCountType", "");
					parm1[19] = new GPParameter("@DisCountCard", "");
					parm1[20] = new GPParameter("@PointCard", "");
					parm1[21] = new GPParameter("@PointNum", "0");
					parm1[22] = new GPParameter("@SuiyiDisCount", "0");
					parm1[23] = new GPParameter("@DJDisCount", "0");
					// For 微信支付, the payment goes to ReceivedCash with SettleType "6". Any other
					// paid type goes to ReceivedCard with SettleType "0".
					if (payType == "微信支付")
					{
						parm1[24] = new GPParameter("@ReceivedCard", "0");
					}
					else
					{
						parm1[24] = new GPParameter("@ReceivedCard", priceZF);
					}
					parm1[25] = new GPParameter("@MenberID", MenberID);
					parm1[26] = new GPParameter("@CardID", CardID);
					parm1[27] = new GPParameter("@ReceivedTicket", "0");
					parm1[28] = new GPParameter("@ReceivedIC", "0");
					parm1[29] = new GPParameter("@ICCardNO", index);
					parm1[30] = new GPParameter("@ReceivedCredit", "0");
					parm1[31] = new GPParameter("@CompanyID", CompanyID);
					// The child row is written as IsSettle "2", with an end time, unlike the
					// parent, which stays "0".
					parm1[32] = new GPParameter("@IsSettle", "2");
					if (payType == "微信支付")
					{
						parm1[33] = new GPParameter("@SettleType", "6");
						parm1[34] = new GPParameter("@ReceivedCash", priceZF);
					}
					else
					{
						parm1[33] = new GPParameter("@SettleType", "0");
						parm1[34] = new GPParameter("@ReceivedCash", "0");
					}
					// Only the child row of a paid order stores the computed dish cost.
					parm1[35] = new GPParameter("@SumCost", sumCost);
					parm1[36] = new GPParameter("@MPrice", "0");
					parm1[37] = new GPParameter("@Memos", memo);
					// Ended at the order time, with EndWorkTime copied from the parent's business
					// day.
					parm1[38] = new GPParameter("@EndTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
					parm1[39] = new GPParameter("@EndWorkTime", parm1[6].getVal().ToString());
					parm1[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
					parm1[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
					parm1[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
					parm1[43] = new GPParameter("@EndOrderID", parm1[10].getVal().ToString());
					parm1[44] = new GPParameter("@Invoice", "0");
					parm1[45] = new GPParameter("@Deposit", "0");
					parm1[46] = new GPParameter("@FanDate", "1900-01-01");
					// Links the child row to the table account it was paid under.
					parm1[47] = new GPParameter("@InputIDP", inputID);
					SqlHelper.ExecuteNonQuery(GetInserTBCheckInQuery(), parm1);

					// isEnd "1" puts the dishes in TBEndConsumList under the child ID, not the
					// table account.
					InsertNewMenu(tbMenu, tableName, tableId, newInputID, inTime, buyType, memo, openType, khName,"1");
					// The same ISUSETOUCH gate as in the pay-later branch.
					if (ParamInfo.ISUSETOUCH == "0" || ParamInfo.ISUSETOUCH == "1")
					{
						parm1 = new GPParameter[7];
						parm1[0] = new GPParameter("@TableID", tableId);
						// State 5 is written for paid orders, and the table keeps pointing at the
						// parent account. Amount is replaced by this order's payable amount.
						parm1[1] = new GPParameter("@TableState", 5);
						parm1[2] = new GPParameter("@InputID", inputID);
						parm1[3] = new GPParameter("@Amount", priceZF.ToString());
						parm1[4] = new GPParameter("@Deposit", "0");
						parm1[5] = new GPParameter("@CheckInTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
						parm1[6] = new GPParameter("@UserID", "0");
						strCom = "UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,Deposit=@Deposit,CheckInTime=@CheckInTime,UserID=@UserID WHERE TableID=@TableID";
						SqlHelper.ExecuteNonQuery(strCom, parm1);
					}

					// Prints a customer bill for paid orders. tbMenu is not empty at this point
					// because of the early return.
					if (tbMenu.Rows.Count > 0)
					{
						string strPrintName = ParamInfo.SHOP_NM + "(Tel:" + ParamInfo.PHONE + ")";
						// Each line holds the name, "price×count" and the line total to one
						// decimal place. For example, 12.5×2 prints 25.0.
						DataTable tbPrint = CreatePrintTable(1);
						for (int i = 0; i < tbMenu.Rows.Count; i++)
						{
							DataRow drPrint = tbPrint.NewRow();
							drPrint["NM"] = tbMenu.Rows[i]["MenuName"].ToString();
							drPrint["NUM"] = tbMenu.Rows[i]["SPrice"].ToString() + "×" + tbMenu.Rows[i]["Counts"].ToString();
							drPrint["PC"] = Convert.ToDecimal(Convert.ToDecimal(tbMenu.Rows[i]["SPrice"]) * Convert.ToDecimal(tbMenu.Rows[i]["Counts"])).ToString("0.0");
							tbPrint.Rows.Add(drPrint);
						}
						// Entries that are never assigned stay null. Entry 3 is null when there is
						// no discount, and PrintScanCheckOutTag receives those nulls.
						string[] strPrint = new string[5];
						strPrint[0] = "账单号：" + inputID;
						if (ParamInfo.PRINTNUMTYPE == "0")
						{
							strPrint[1] = "餐台号：" + tableName;
							// The pickup number is the four-digit sequence of the account ID. For
							// …0008 it prints 0008, and a trimmed ID shorter than twelve
							// characters throws.
							strPrint[2] = "取餐号：" + inputID.Trim().Substring(8, 4);
						}
						else
						{
							strPrint[1] = "取餐号：" + inputID.Trim().Substring(8, 4);
						}
						// Entry 2 is assigned here after the branch above, so it always ends as
						// the full amount.
						strPrint[2] = "消费总额：" + priceFX;
						// The amounts are compared as strings, so "50" and "50.0" count as
						// different and print a discount of 0.0.
						if (priceFX != priceZF)
						{
							strPrint[3] = "优惠金额：" + Convert.ToDecimal(Convert.ToDecimal(priceFX) - Convert.ToDecimal(priceZF)).ToString("0.0");
						}
						// Only pay-later orders are marked unpaid. Every other pay type prints as
						// paid.
						if (payType == "货到付款")
						{
							strPrint[4] = "应付金额(未付)：" + Convert.ToDecimal(priceZF).ToString("0.0");
						}
						else
						{
							strPrint[4] = "应付金额(已付)：" + Convert.ToDecimal(priceZF).ToString("0.0");
						}
						// The copy count is read again from the PlaceID '01' row. A value of 0
						// prints no bill, and a non-numeric value throws.
						int PrintCnt = Convert.ToInt32(SqlHelper.ExecuteScalar("select Print_cnt FROM TBPlace WHERE PlaceID='01'"));
						for (int i = 0; i < PrintCnt; i++)
						{
							PrintScanCheckOutTag(tbPrint, strPrint);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Reloads the failure-slip printer inside the catch, because this method does not
				// receive the caller's settings. It prints a slip and rethrows, so AddConsum also
				// prints its own slip and returns 5.
				DataTable tb0 = SqlHelper.ExecuteTables("SELECT * FROM TBPlace WHERE PlaceID='01'");
				string sPrintNM = tb0.Rows[0]["Print0"].ToString(); //本机打印机
				string sPrintNM_tp = tb0.Rows[0]["Print_tp"].ToString(); //打印机驱动
				string sPrintNM_paper = tb0.Rows[0]["Paper_tp"].ToString(); //打印纸驱动
				PrintMessageTag("点菜机点菜失败(" + tableName + ")", "原因：" + ex.Message, sPrintNM, sPrintNM_tp, sPrintNM_paper, tb0.Rows[0]["Print_cnt"].ToString());
				throw ex;
			}
		}

		/// <summary>
		/// Sends one order summary as form fields to ParamInfo.HTTPS + ParamInfo.MSW_IP plus the
		/// ScanQROrder path through LoadingYun. It is called after every successful booking in
		/// AddConsum.
		/// </summary>
		public void PostWeixinMessge(string orderId, string oid, string ord, string price, string table, string payType, DataTable tbConsum)
		{
			// An order with no table text is labelled 到店扫码点餐 instead.
			if (table == "")
			{
				table = "到店扫码点餐";
			}
			// Only 货到付款 is reported as 未支付. Every other pay type is reported as 已支付.
			if (payType == "货到付款")
			{
				payType = "未支付";
			}
			else
			{
				payType = "已支付";
			}

			// Keeps only the company part of an openID such as "C01~M7~K9", giving C01. An openID
			// whose first '~' is at index 0 is sent unchanged.
			if (oid.IndexOf('~') > 0)
			{ 
				oid = oid.Split(new char[] { '~' })[0];
			}
			// Builds "菜品信息：A=2, B=1, " from MenuName and Counts, with a trailing separator after
			// the last dish.
			string strMenus = "菜品信息：";
			for (int i = 0; i < tbConsum.Rows.Count; i++)
			{
				strMenus += tbConsum.Rows[i]["MenuName"].ToString() + "=" + tbConsum.Rows[i]["Counts"].ToString() + ", ";
			}

			NameValueCollection coll = new NameValueCollection();
			coll.Add("shopId", ParamInfo.SHOP_ID);
			coll.Add("orderId", orderId);
			coll.Add("oid", oid);
			// Sends the account sequence as a number: an ID ending in 0008 becomes "8". An ID
			// shorter than nine characters or with non-digits after the date throws.
			coll.Add("ord", Convert.ToInt32(ord.Substring(8)).ToString());
			coll.Add("price", price);
			coll.Add("table", table);
			coll.Add("payType", payType);
			coll.Add("menus", strMenus);
			// The response text is stored in a local variable only. A failure surfaces only if
			// LoadingYun throws.
			string string1 = LoadingYun(coll, ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/ScanQROrder/0");
		}


		/// <summary>
		/// Books one order as its own settled account (IsSettle "2") on a per-order table. It
		/// writes the dishes to TBConsumList, prints a customer bill and updates the table's
		/// running totals.
		/// </summary>
		private void AddConsumXF(string inputID, string tableName,string tableId,string guestCount,DataTable tbMenu, DateTime inTime, string buyType, string priceFX, string priceZF, string openID,string payType,string memo,string openType,string khName, string index)
		{
			try
			{
				// An empty dish table writes nothing and returns normally.
				if (tbMenu.Rows.Count == 0)
					return;

				//计算菜品成本
				decimal sumCost = 0;
				for (int i = 0; i < tbMenu.Rows.Count; i++)
				{
					sumCost += Convert.ToDecimal(tbMenu.Rows[i]["CPrice"]) * Convert.ToDecimal(tbMenu.Rows[i]["Counts"]);
				}

				string MenberID = "";
				string CompanyID = openID;
				string CardID = "";
				// Same openID split as AddConsumHF: company~member~card, with at least three parts
				// whenever a '~' appears after index 0.
				if (openID.IndexOf('~') > 0)
				{
					MenberID = openID.Split(new char[] { '~' })[1];
					CompanyID = openID.Split(new char[] { '~' })[0];
					CardID = openID.Split(new char[] { '~' })[2];
				}
				// The account is its own parent (InputIDP equals InputID) and is filled with
				// settled amounts in one insert.
				GPParameter[] parm = new GPParameter[48];
				parm[0] = new GPParameter("@InputID", inputID);
				parm[1] = new GPParameter("@CheckInFlag", "0");
				parm[2] = new GPParameter("@TableID", tableId);
				parm[3] = new GPParameter("@GuestCount", guestCount);
				parm[4] = new GPParameter("@GuestName", khName);
				parm[5] = new GPParameter("@StrTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
				strCom = "SELECT MIN(StartTime) FROM TBOrderList";
				// Same business-day rule as AddConsumHF: an order before the earliest shift start
				// belongs to the previous day.
				string minStartTime = SqlHelper.ExecuteScalar(strCom).ToString();
				if (minStartTime.Trim() == "")
				{
					parm[6] = new GPParameter("@StrWorkTime", inTime.ToString("yyyyMMdd"));
				}
				else
				{
					if (Convert.ToInt32(inTime.ToString("HHmm")) < Convert.ToInt32(minStartTime))
					{
						parm[6] = new GPParameter("@StrWorkTime", inTime.AddDays(-1).ToString("yyyyMMdd"));
					}
					else
					{
						parm[6] = new GPParameter("@StrWorkTime", inTime.ToString("yyyyMMdd"));
					}
				}
				parm[7] = new GPParameter("@StrUserID", ParamInfo.USER_ID);
				parm[8] = new GPParameter("@StrPlaceID", ParamInfo.PLACE_ID);
				parm[9] = new GPParameter("@StrCounterID", ParamInfo.COUNTER_ID);
				parm[10] = new GPParameter("@StrOrderID", "1");
				strCom = "SELECT OrderID,StartTime,EndTime FROM TBOrderList ORDER BY StartTime";
				DataTable tb5 = SqlHelper.ExecuteTables(strCom);
				if (tb5.Rows.Count == 0)
				{
					parm[10] = new GPParameter("@StrOrderID", "1");
				}
				else
				{
					if (tb5.Rows.Count == 1)
					{
						parm[10] = new GPParameter("@StrOrderID", tb5.Rows[0]["OrderID"].ToString());
					}
					else
					{
						// Same shift choice as AddConsumHF: the latest-starting shift that has
						// already begun, with the last shift also covering the early morning.
						for (int j = 0; j < tb5.Rows.Count; j++)
						{
							if (j == tb5.Rows.Count - 1)
							{
								if ((Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= inTime && inTime < Convert.ToDateTime(inTime.AddDays(1).ToString("yyyy-MM-dd ") + tb5.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00")) || inTime < Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[0]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[0]["StartTime"].ToString().Substring(2, 2) + ":00"))
								{
									parm[10] = new GPParameter("@StrOrderID", tb5.Rows[j]["OrderID"].ToString());
								}
							}
							else
							{
								if (Convert.ToDateTime(inTime.ToString("yyyy-MM-dd ") + tb5.Rows[j]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j]["StartTime"].ToString().Substring(2, 2) + ":00") <= inTime && inTime < Convert.ToDateTime(inTime.AddDays(1).ToString("yyyy-MM-dd ") + tb5.Rows[j + 1]["StartTime"].ToString().Substring(0, 2) + ":" + tb5.Rows[j + 1]["StartTime"].ToString().Substring(2, 2) + ":00"))
								{
									parm[10] = new GPParameter("@StrOrderID", tb5.Rows[j]["OrderID"].ToString());
								}
							}
						}
					}
				}
				parm[11] = new GPParameter("@GroupID", "");
				parm[12] = new GPParameter("@ConsumPrice", priceFX);
				parm[13] = new GPParameter("@BaseConsume", "0");
				parm[14] = new GPParameter("@Service", "0");
				parm[15] = new GPParameter("@Rate", "0");
				// SumShould is the payable amount, and the discount is the full amount minus it.
				parm[16] = new GPParameter("@SumShould", priceZF);
				parm[17] = new GPParameter("@CardDisCount", (Convert.ToDecimal(priceFX) - Convert.ToDecimal(priceZF)));
				parm[18] = new GPParameter("@DisCountType", "");
				parm[19] = new GPParameter("@DisCountCard", "");
				parm[20] = new GPParameter("@PointCard", "");
				parm[21] = new GPParameter("@PointNum", "0");
				parm[22] = new GPParameter("@SuiyiDisCount", "0");
				parm[23] = new GPParameter("@DJDisCount", "0");
				// 微信支付 puts the payment in ReceivedCash with SettleType "6"; any other pay type
				// puts it in ReceivedCard.
				if (payType == "微信支付")
				{
					parm[24] = new GPParameter("@ReceivedCard", "0");
				}
				else
				{
					parm[24] = new GPParameter("@ReceivedCard", priceZF);
				}
				parm[25] = new GPParameter("@MenberID", MenberID);
				parm[26] = new GPParameter("@CardID", CardID);
				parm[27] = new GPParameter("@ReceivedTicket", "0");
				parm[28] = new GPParameter("@ReceivedIC", "0");
				parm[29] = new GPParameter("@ICCardNO", index);
				parm[30] = new GPParameter("@ReceivedCredit", "0");
				parm[31] = new GPParameter("@CompanyID", CompanyID);
				// The account is written as settled at the moment of ordering, with EndTime equal
				// to the order time.
				parm[32] = new GPParameter("@IsSettle", "2");
				if (payType == "微信支付")
				{
					parm[33] = new GPParameter("@SettleType", "6");
					parm[34] = new GPParameter("@ReceivedCash", priceZF);
				}
				else
				{
					parm[33] = new GPParameter("@SettleType", "0");
					parm[34] = new GPParameter("@ReceivedCash", "0");
				}
				parm[35] = new GPParameter("@SumCost", sumCost);
				parm[36] = new GPParameter("MPrice", "0");
				parm[37] = new GPParameter("@Memos", memo);
				parm[38] = new GPParameter("@EndTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
				parm[39] = new GPParameter("@EndWorkTime", parm[6].getVal().ToString());
				parm[40] = new GPParameter("@EndUserID", ParamInfo.USER_ID);
				parm[41] = new GPParameter("@EndPlaceID", ParamInfo.PLACE_ID);
				parm[42] = new GPParameter("@EndCounterID", ParamInfo.COUNTER_ID);
				parm[43] = new GPParameter("@EndOrderID", parm[10].getVal().ToString());
				parm[44] = new GPParameter("@Invoice", "0");
				parm[45] = new GPParameter("@Deposit", "0");
				parm[46] = new GPParameter("@FanDate", "1900-01-01");
				parm[47] = new GPParameter("@InputIDP", inputID);
				// The account row is inserted before its dishes are written.
				SqlHelper.ExecuteNonQuery(GetInserTBCheckInQuery(), parm);

                // isEnd "0" keeps these dishes in TBConsumList even though the account is settled.
                InsertNewMenu(tbMenu, tableName, tableId, inputID, inTime, buyType, memo, openType,khName,"0");

                // Builds the same customer bill as the paid branch of AddConsumHF.
                if (tbMenu.Rows.Count > 0)
                {
                    string strPrintName = ParamInfo.SHOP_NM + "(Tel:" + ParamInfo.PHONE + ")";
                    DataTable tbPrint = CreatePrintTable(1);
                    for (int i = 0; i < tbMenu.Rows.Count; i++)
                    {
                        DataRow drPrint = tbPrint.NewRow();
                        drPrint["NM"] = tbMenu.Rows[i]["MenuName"].ToString();
                        drPrint["NUM"] = tbMenu.Rows[i]["SPrice"].ToString() + "×" + tbMenu.Rows[i]["Counts"].ToString();
                        drPrint["PC"] = Convert.ToDecimal(Convert.ToDecimal(tbMenu.Rows[i]["SPrice"]) * Convert.ToDecimal(tbMenu.Rows[i]["Counts"])).ToString("0.0");
                        tbPrint.Rows.Add(drPrint);
                    }
                    string[] strPrint = new string[5];
                    strPrint[0] = "账单号：" + inputID;
                    if (ParamInfo.PRINTNUMTYPE == "0")
                    {
                        strPrint[1] = "餐台号：" + tableName;
                        strPrint[2] = "取餐号：" + inputID.Trim().Substring(8, 4);
                    }
                    else
                    {
                        strPrint[1] = "取餐号：" + inputID.Trim().Substring(8, 4);
                    }
                    strPrint[2] = "消费总额：" + priceFX;
                    if (priceFX != priceZF)
                    {
                        strPrint[3] = "优惠金额：" + Convert.ToDecimal(Convert.ToDecimal(priceFX) - Convert.ToDecimal(priceZF)).ToString("0.0");
                    }
                    if (payType == "货到付款")
                    {
                        strPrint[4] = "应付金额(未付)：" + Convert.ToDecimal(priceZF).ToString("0.0");
                    }
                    else
                    {
                        strPrint[4] = "应付金额(已付)：" + Convert.ToDecimal(priceZF).ToString("0.0");
                    }
                    // The copy count comes from the PlaceID '01' row. A value of 0 prints no bill.
                    int PrintCnt = Convert.ToInt32(SqlHelper.ExecuteScalar("select Print_cnt FROM TBPlace WHERE PlaceID='01'"));
                    for (int i = 0; i < PrintCnt; i++)
                    {
                        PrintScanCheckOutTag(tbPrint, strPrint);
                    }
                }
				
				// Printing happens before the table update, so a print failure leaves the table
				// row unchanged.
				if (ParamInfo.ISUSETOUCH == "0" || ParamInfo.ISUSETOUCH == "1")
				{
					//同时标记当前活动餐台状态为有客
					strCom = "UPDATE TBTableList SET TableState=2,Amount=Amount+@Amount,CheckInTime=@CheckInTime WHERE TableID=@TableID";
					// Unlike AddConsumHF, this adds the payable amount to the table's Amount. The
					// check-in time comes from the local clock (DateTime.Now), not the server time
					// used elsewhere.
					SqlHelper.ExecuteNonQuery(strCom, new GPParameter[] { new GPParameter("@Amount", priceZF), new GPParameter("@CheckInTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), new GPParameter("@TableID", tableId) });
				}
			}
			catch (Exception ex)
			{
				// Prints a failure slip on the PlaceID '01' printer and rethrows, so AddConsum's
				// catch prints a second slip and returns 5.
				DataTable tb0 = SqlHelper.ExecuteTables("SELECT * FROM TBPlace WHERE PlaceID='01'");
				string sPrintNM = tb0.Rows[0]["Print0"].ToString(); //本机打印机
				string sPrintNM_tp = tb0.Rows[0]["Print_tp"].ToString(); //打印机驱动
				string sPrintNM_paper = tb0.Rows[0]["Paper_tp"].ToString(); //打印纸驱动
				PrintMessageTag("点菜机点菜失败(" + tableName + ")", "原因：" + ex.Message, sPrintNM, sPrintNM_tp, sPrintNM_paper, tb0.Rows[0]["Print_cnt"].ToString());
				throw ex;
			}
		}
		
		/// <summary>
		/// 新增菜品到订单
		/// </summary>
		/// <param name="tbMenu1"></param>
		/// <param name="tableName"></param>
		/// <param name="inputID"></param>
		/// <param name="inTime"></param>
		/// <param name="buyType"></param>
        /// <param name="isEnd">0-写入TBConsumList，1-写入TBEndConsumList</param>
		private void InsertNewMenu(DataTable tbMenu1, string tableName,string tableId, string inputID, DateTime inTime, string buyType,string memo,string openType,string khName, string isEnd)
		{
			// Reusable print tables: tbPrintMenu collects kitchen slips, and tbPrint collects
			// delivery and area slips.
			DataTable tbPrintMenu = CreatePrintTable(2);
			DataTable tbPrint = CreatePrintTable(2);
			DataRow[] drs;
			DataRow dr;
			// Works on a copy, so the caller's tbMenu keeps its original rows for the bill and the
			// notification after this returns.
			DataTable tbMenu = tbMenu1.Copy();

			string clsPrint0 = "";
			string clsPrint_tp = "";
			string clsPrint_paper = "";
			string clsPrint_cnt = "";
			try
			{
				//拆分组合，产生组合菜品及组合子菜品
				DataRow[] drzs = tbMenu.Select("ClassID=2");
				DataTable tb0 = new DataTable();
				// Rows with ClassID 2 are expanded. Each one is recorded once, its components from
				// TBMenuCompose are appended, and the row itself is removed.
				if (drzs.Length > 0)
				{
					for (int i = 0; i < drzs.Length; i++)
					{
						//先记录组合信息
                        if(isEnd=="0")
						{
							// The combination row itself is recorded here. Because it is removed
							// below, the per-place loop never records, prints or stock-adjusts it.
							InsertConsum(drzs[i], inputID, inTime, buyType);
						}
						else
						{
							InsertEndConsum(drzs[i], inputID, inTime, buyType);
						}
						// Components come from ViewMenuList by SubMenuID with their own place,
						// stock flag and unit. The parent MenuID is read from the row, not from
						// the message.
						strCom = "SELECT A.SubMenuID SubMenuID,A.Nums Nums,B.MenuName0 MenuName,B.PlaceID PlaceID,B.IsStock IsStock,B.UnitName0 UnitName FROM TBMenuCompose A INNER JOIN ViewMenuList AS B ON A.SubMenuID = B.MenuID  WHERE A.MenuID='" + drzs[i]["MenuID"].ToString() + "'";
						tb0 = SqlHelper.ExecuteTables(strCom);

                        for (int j = 0; j < tb0.Rows.Count; j++)
						{
							// Component rows carry no prices, so they must not reach InsertConsum.
							// The MenuType set below keeps them out of the recording branch.
							dr = tbMenu.NewRow();
							dr["MenuID"] = tb0.Rows[j]["SubMenuID"].ToString();
							dr["MenuName"] = tb0.Rows[j]["MenuName"].ToString();
							dr["PlaceID"] = tb0.Rows[j]["PlaceID"].ToString();
							if (tb0.Rows[j]["IsStock"].ToString().Trim() == "0")
							{
								dr["IsStock"] = false;
							}
							else
							{
								dr["IsStock"] = true;
							}
							// Components inherit the combination's memo and OrderNo, so slips show
							// them with the same note and sequence.
							dr["Memos"] = drzs[i]["Memos"].ToString();
							dr["UnitName"] = tb0.Rows[j]["UnitName"].ToString();
							dr["MenuType"] = true;
							// Component quantity is the per-combination amount times the ordered
							// count. Two units in a combination ordered three times give 6.
							dr["Counts"] = Convert.ToDecimal(tb0.Rows[j]["Nums"].ToString()) * Convert.ToDecimal(drzs[i]["Counts"].ToString());
							dr["OrderNo"] = drzs[i]["OrderNo"].ToString();
							tbMenu.Rows.Add(dr);
						}
						// Removing the row inside the loop is possible because drzs is a separate
						// array returned by Select.
						tbMenu.Rows.Remove(drzs[i]);
					}
				}
				//打印菜品
				//获取打印机信息
				strCom = "SELECT PlaceID,Print0,Print_tp,Paper_tp,Print_cnt FROM TBPlace WHERE IsConsume=1";
				// Each place flagged IsConsume=1 gets its own pass. A dish is recorded,
				// stock-adjusted and printed only in the pass for the place whose ID equals its
				// PlaceID.
				DataTable tbPass = SqlHelper.ExecuteTables(strCom);
				for (int j = 0; j < tbPass.Rows.Count; j++)
				{
					clsPrint_tp = tbPass.Rows[j]["Print_tp"].ToString().Trim(); ;
					clsPrint_paper = tbPass.Rows[j]["Paper_tp"].ToString().Trim(); ;
					clsPrint_cnt = tbPass.Rows[j]["Print_cnt"].ToString().Trim();
					tbPrintMenu = CreatePrintTable(2);
					// Selects this place's dishes by exact PlaceID text, so a multi-place value
					// such as "02,03" matches no place here.
					drs = tbMenu.Select("PlaceID='" + tbPass.Rows[j]["PlaceID"].ToString() + "'");
					for (int k = 0; k < drs.Length; k++)
					{
						// Only rows whose MenuType reads "0" are written as consumption rows.
						// Component rows set to true above are skipped, because they no longer
						// read as "0".
						if (drs[k]["MenuType"].ToString().Trim() == "0" ||drs[k]["MenuType"].ToString().Trim() == "0")
						{
                            if (isEnd == "0")
							{
								InsertConsum(drs[k], inputID, inTime, buyType);
							}
							else
							{
								InsertEndConsum(drs[k], inputID, inTime, buyType);
							}
						}
						// Every selected dish, including components, adjusts stock. The last
						// argument is 1 when IsStock reads "1" and 0 otherwise.
						if (drs[k]["IsStock"].ToString() == "1")
						{
							SetStockInfo(drs[k]["MenuID"].ToString(), Convert.ToDecimal(drs[k]["Counts"].ToString()), 1, 1);
						}
						else
						{
							SetStockInfo(drs[k]["MenuID"].ToString(), Convert.ToDecimal(drs[k]["Counts"].ToString()), 1, 0);
						}
						dr = tbPrintMenu.NewRow();
						dr["NM"] = drs[k]["MenuName"].ToString();
						// Quantity is printed with one decimal place and the unit: 2 of 份 prints
						// "2.0/份".
						dr["NUM"] = Convert.ToDecimal(drs[k]["Counts"].ToString()).ToString("0.0") + "/" + drs[k]["UnitName"].ToString();
						dr["MSG"] = drs[k]["Memos"].ToString().Trim();
						dr["ORD"] = drs[k]["OrderNo"].ToString();
						tbPrintMenu.Rows.Add(dr);
					}
                    // A slip is printed only when the place has dishes in this order and a
                    // positive Print_cnt.
                    if (drs.Length > 0 && Convert.ToInt32(tbPass.Rows[j]["Print_cnt"]) > 0)
                    {
                        // Print0 decides the printer. Empty or 不打印 prints nothing, 本地打印 passes an
                        // empty printer name, and any other value is used as the printer name.
                        if (tbPass.Rows[j]["Print0"].ToString().Trim() == "")
                        {
                            clsPrint0 = "不打印";
                        }
                        else
                        {
							if (tbPass.Rows[j]["Print0"].ToString().Trim() == "不打印")
                            {
                                clsPrint0 = "不打印";
                            }
                            else
                            {
                                if (tbPass.Rows[j]["Print0"].ToString().Trim() == "本地打印")
                                {
                                    clsPrint0 = "";
                                }
                                else
                                {
                                    clsPrint0 = tbPass.Rows[j]["Print0"].ToString().Trim();
                                }
                            }
                        }
                        // Maps buyType 1, 2 and 3 to 叫起, 急起 and 起菜. AddConsum always passes "0",
                        // which prints no label.
                        string strBuyType = "";
                        if (buyType == "0")
                        {
                            strBuyType = "";
                        }
                        else if (buyType == "1")
                        {
                            strBuyType = "叫起";
                        }
                        else if (buyType == "2")
                        {
                            strBuyType = "急起";
                        }
                        else if (buyType == "3")
                        {
                            strBuyType = "起菜";
                        }
                        else
                        {
                            strBuyType = "";
                        }
                        if (clsPrint0 != "不打印")
                        {
							// With ParamInfo.PRINTTYPE1 "0", each place gets one slip for all its
							// dishes. Otherwise each dish is printed on its own slip.
							if (ParamInfo.PRINTTYPE1 == "0")
							{
								if (openType == "0")
								{
									PrintAddConsmumTagByPage("扫码点餐单 (" + tableName + ")", strBuyType, memo, clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrintMenu, inputID);
								}
								else
								{
									// On per-order tables, the slip title carries the customer
									// name cut to two characters plus "*". A four-character name
									// prints as its first two followed by "*". A shorter name is
									// printed in full.
									if (khName.Length > 2)
									{
										khName = khName.Substring(0, 2) + "*";
									}
									PrintScanAddConsmumTag("扫码点餐单("+tableName+"-"+khName+")", strBuyType, memo, clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrintMenu, inputID);
								}
							}
							else
							{
								// Each dish is copied column by column into a fresh one-row table
								// and printed on its own.
								for (int m = 0; m < tbPrintMenu.Rows.Count; m++)
								{
									tbPrint = CreatePrintTable(2);
									DataRow drTemp = tbPrint.NewRow();
									for (int n = 0; n < tbPrintMenu.Columns.Count; n++)
									{
										drTemp[n] = tbPrintMenu.Rows[m][n];
									}
									tbPrint.Rows.Add(drTemp);
									if (openType == "0")
									{
										PrintAddConsmumTagByPage("扫码点餐单 (" + tableName + ")", strBuyType, memo, clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
									}
									else
									{
										if (khName.Length > 2)
										{
											khName = khName.Substring(0, 2) + "*";
										}
										PrintScanAddConsmumTag("扫码点餐单(" + tableName + "-" + khName + ")", strBuyType, memo, clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
									}
								}
							}
                        }
                    }
				}

				//再打印传菜单
				strCom = "";
				// Delivery printers are ordered by printer name, so places sharing a printer are
				// next to each other and their dishes can share one slip.
				strCom = "SELECT A.PlaceID PlaceID,B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBPlace A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.IsConsume=1 AND A.DeliveryID<>0 ORDER BY B.Prints";
				tbPass = SqlHelper.ExecuteTables(strCom);

				// An empty printer name means no batch has started yet.
				clsPrint0 = "";

				tbPrint = CreatePrintTable(2);
				for (int j = 0; j < tbPass.Rows.Count; j++)
				{
					// Places whose delivery Print_cnt is 0 or less are skipped entirely.
					if (Convert.ToInt32(tbPass.Rows[j]["Print_cnt"]) > 0)
					{
						// Keeps adding to the current batch while the printer name repeats. With
						// places 02 and 03 on one printer and 04 on another, 02 and 03 print
						// together when 04 is reached, and 04 prints after the loop.
						if (clsPrint0 == tbPass.Rows[j]["Print0"].ToString().Trim() || clsPrint0 == "")
						{
							clsPrint_tp = tbPass.Rows[j]["Print_tp"].ToString().Trim(); ;
							clsPrint_paper = tbPass.Rows[j]["Paper_tp"].ToString().Trim(); ;
							clsPrint_cnt = tbPass.Rows[j]["Print_cnt"].ToString().Trim();
							clsPrint0 = tbPass.Rows[j]["Print0"].ToString().Trim();
							drs = tbMenu.Select("PlaceID='" + tbPass.Rows[j]["PlaceID"].ToString() + "'");
							for (int k = 0; k < drs.Length; k++)
							{
								// With ParamInfo.PRINT_CHUANCAI "0", dishes of place "01" are left
								// off delivery slips.
								if (TortaVo.Common.Function.ParamInfo.PRINT_CHUANCAI == "0")
								{
									if (drs[k]["PlaceID"].ToString() == "01")
									{
										continue;
									}
								}
								dr = tbPrint.NewRow();
								dr["NM"] = drs[k]["MenuName"].ToString();
								dr["NUM"] = Convert.ToDecimal(drs[k]["Counts"].ToString()).ToString("0.0") + "/" + drs[k]["UnitName"].ToString();
								dr["MSG"] = drs[k]["Memos"].ToString().Trim();
								dr["ORD"] = drs[k]["OrderNo"].ToString();
								tbPrint.Rows.Add(dr);
							}
						}
						else
						{
							//打印
							if (tbPrint.Rows.Count > 0)
							{
								// ParamInfo.PRINTTYPE2 "0" prints the batch as one page; any other
								// value prints it row by row.
								if (ParamInfo.PRINTTYPE2 == "0")
								{
									if (openType == "0")
									{
										PrintAddConsmumTagByPage("传菜单 (" + tableName + ")", "", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
									}
									else
									{
										if (ParamInfo.PRINTNUMTYPE == "0")
										{
											PrintAddConsmumTagByPage("传菜单 (" + tableName + ")", "", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
										}
										else
										{
											// On per-order tables with ParamInfo.PRINTNUMTYPE
											// other than "0", the slip is titled with the account
											// sequence instead of the table name and labelled 即起.
											PrintAddConsmumTagByPage("传菜单 (" + inputID.Substring(8) + ")", "即起", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
										}
									}
								}
								else
								{
									if (openType == "0")
									{
										PrintAddConsmumTagByRow("传菜单 (" + tableName + ")", "", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
									}
									else
									{
										if (ParamInfo.PRINTNUMTYPE == "0")
										{
											PrintAddConsmumTagByRow("传菜单 (" + tableName + ")", "", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
										}
										else
										{
											PrintAddConsmumTagByRow("传菜单 (" + inputID.Substring(8) + ")", "即起", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
										}
									}
								}
							}
							// After the flush, a new batch starts with the current row's printer
							// and that place's dishes.
							tbPrint = CreatePrintTable(2);
							clsPrint_tp = tbPass.Rows[j]["Print_tp"].ToString().Trim(); ;
							clsPrint_paper = tbPass.Rows[j]["Paper_tp"].ToString().Trim(); ;
							clsPrint_cnt = tbPass.Rows[j]["Print_cnt"].ToString().Trim();
							clsPrint0 = tbPass.Rows[j]["Print0"].ToString().Trim();

							drs = tbMenu.Select("PlaceID='" + tbPass.Rows[j]["PlaceID"].ToString() + "'");
							for (int k = 0; k < drs.Length; k++)
							{
								if (TortaVo.Common.Function.ParamInfo.PRINT_CHUANCAI == "0")
								{
									if (drs[k]["PlaceID"].ToString() == "01")
									{
										continue;
									}
								}
								dr = tbPrint.NewRow();
								dr["NM"] = drs[k]["MenuName"].ToString();
								dr["NUM"] = Convert.ToDecimal(drs[k]["Counts"].ToString()).ToString("0.0") + "/" + drs[k]["UnitName"].ToString();
								dr["MSG"] = drs[k]["Memos"].ToString().Trim();
								tbPrint.Rows.Add(dr);
							}
						}
					}
				}
				// Prints the last batch, which the loop never reaches through a printer change.
				if (tbPrint.Rows.Count > 0)
				{
					if (ParamInfo.PRINTTYPE2 == "0")
					{
						if (openType == "0")
						{
							// The final flush passes the account sequence (the characters after
							// position 8) as the second argument, while the in-loop flush passes
							// an empty string.
							PrintAddConsmumTagByPage("传菜单 (" + tableName + ")", inputID.Substring(8), "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
						}
						else
						{
							if (ParamInfo.PRINTNUMTYPE == "0")
							{
								PrintAddConsmumTagByPage("传菜单 (" + tableName + ")", inputID.Substring(8), "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
							}
							else
							{
								PrintAddConsmumTagByPage("传菜单 (" + inputID.Substring(8) + ")", "即起", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
							}
						}
					}
					else
					{
						if (openType == "0")
						{
							PrintAddConsmumTagByRow("传菜单 (" + tableName + ")", inputID.Substring(8), "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
						}
						else
						{
							if (ParamInfo.PRINTNUMTYPE == "0")
							{
								PrintAddConsmumTagByRow("传菜单 (" + tableName + ")", inputID.Substring(8), "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
							}
							else
							{
								PrintAddConsmumTagByRow("传菜单 (" + inputID.Substring(8) + ")", "即起", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
							}
						}
					}
				}

				//同时打印区域包装单
				strCom = "";
				// Looks up the delivery printers of the table's area through TBTableArea, with
				// quotes in the table ID doubled. Areas whose DeliveryID is '0' are excluded.
				strCom = "SELECT B.Prints Print0,B.Print_tp Print_tp,B.Paper_tp Paper_tp,B.Print_cnt Print_cnt FROM TBTableArea A INNER JOIN TBDelivery B ON A.DeliveryID=B.DeliveryID WHERE A.DeliveryID!='0' and  A.AreaID in (select AreaID from TBTableList where TableID='" + tableId.Replace("'", "''") + "')";
				tbPass = SqlHelper.ExecuteTables(strCom);

				clsPrint0 = "";

				tbPrint = CreatePrintTable(2);
				for (int j = 0; j < tbPass.Rows.Count; j++)
				{
					if (Convert.ToInt32(tbPass.Rows[j]["Print_cnt"]) > 0)
					{
						if (clsPrint0 == tbPass.Rows[j]["Print0"].ToString().Trim() || clsPrint0 == "")
						{
							clsPrint_tp = tbPass.Rows[j]["Print_tp"].ToString().Trim(); ;
							clsPrint_paper = tbPass.Rows[j]["Paper_tp"].ToString().Trim(); ;
							clsPrint_cnt = tbPass.Rows[j]["Print_cnt"].ToString().Trim();
							clsPrint0 = tbPass.Rows[j]["Print0"].ToString().Trim();
							// Area slips list every dish in the order, whatever its place,
							// including combination components.
							for (int k = 0; k < tbMenu.Rows.Count; k++)
							{
								dr = tbPrint.NewRow();
								dr["NM"] = tbMenu.Rows[k]["MenuName"].ToString();
								dr["NUM"] = Convert.ToDecimal(tbMenu.Rows[k]["Counts"].ToString()).ToString("0.0") + "/" + tbMenu.Rows[k]["UnitName"].ToString();
								dr["MSG"] = tbMenu.Rows[k]["Memos"].ToString().Trim();
								dr["ORD"] = tbMenu.Rows[k]["OrderNo"].ToString();
								tbPrint.Rows.Add(dr);
							}
						}
						else
						{
							//打印
							if (tbPrint.Rows.Count > 0)
							{
								// Same batching by printer name as the delivery slips. Per-order
								// tables use PrintScanAddConsmumTag, while running-account tables
								// print one page.
								if (openType == "0")
								{
									PrintAddConsmumTagByPage("传菜单 (" + tableName + ")", inputID.Substring(8), "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
								}
								else
								{
									if (ParamInfo.PRINTNUMTYPE == "0")
									{
										PrintScanAddConsmumTag("传菜单 (" + tableName + ")", inputID.Substring(8), "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
									}
									else
									{
										PrintScanAddConsmumTag("传菜单 (" + inputID.Substring(8) + ")", "即起", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
									}
								}
							}
							tbPrint = CreatePrintTable(2);
							clsPrint_tp = tbPass.Rows[j]["Print_tp"].ToString().Trim(); ;
							clsPrint_paper = tbPass.Rows[j]["Paper_tp"].ToString().Trim(); ;
							clsPrint_cnt = tbPass.Rows[j]["Print_cnt"].ToString().Trim();
							clsPrint0 = tbPass.Rows[j]["Print0"].ToString().Trim();
							for (int k = 0; k < tbMenu.Rows.Count; k++)
							{
								dr = tbPrint.NewRow();
								dr["NM"] = tbMenu.Rows[k]["MenuName"].ToString();
								dr["NUM"] = Convert.ToDecimal(tbMenu.Rows[k]["Counts"].ToString()).ToString("0.0") + "/" + tbMenu.Rows[k]["UnitName"].ToString();
								dr["MSG"] = tbMenu.Rows[k]["Memos"].ToString().Trim();
								tbPrint.Rows.Add(dr);
							}
						}
					}
				}
				// Prints the last area batch left after the loop.
				if (tbPrint.Rows.Count > 0)
				{
					if (openType == "0")
					{
						PrintAddConsmumTagByPage("传菜单 (" + tableName + ")", inputID.Substring(8), "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
					}
					else
					{
						if (ParamInfo.PRINTNUMTYPE == "0")
						{
							PrintScanAddConsmumTag("传菜单 (" + tableName + ")", inputID.Substring(8), "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
						}
						else
						{
							PrintScanAddConsmumTag("传菜单 (" + inputID.Substring(8) + ")", "即起", "", clsPrint0, clsPrint_tp, clsPrint_paper, clsPrint_cnt, tbPrint, inputID);
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}

		/// <summary>
		/// Writes one TBConsumList row for a dish under the given account, with BuyFlag, CountFlag
		/// and States at "1".
		/// </summary>
		private void InsertConsum(DataRow dr, string inputID, DateTime inTime, string buyType)
		{
			try
			{
				GPParameter[] parm = new GPParameter[22];
				parm[0] = new GPParameter("@InputID", inputID);
				// The next order number is the account's highest OrderNo plus one. An account with
				// rows 1 to 3 gives 4, and the first row gets 1 through ifnull.
				parm[1] = new GPParameter("@OrderNo", SqlHelper.ExecuteScalar("select ifnull(MAX(OrderNo),0)+1 from TBConsumList WHERE InputID='" + inputID + "'"));
				parm[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
				parm[3] = new GPParameter("@SPrice", dr["SPrice"].ToString());
				parm[4] = new GPParameter("@CPrice", dr["CPrice"].ToString());
				parm[5] = new GPParameter("@MPrice", dr["MPrice"].ToString());
				parm[6] = new GPParameter("@Rate", dr["Rate"].ToString());
				parm[7] = new GPParameter("@BuyTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
				parm[8] = new GPParameter("@BuyFlag", "1");
				parm[9] = new GPParameter("@TargetID", "");
				parm[10] = new GPParameter("@BuyType", buyType);
				parm[11] = new GPParameter("@Counts", dr["Counts"].ToString());
				parm[12] = new GPParameter("@CountFlag", "1");
				parm[13] = new GPParameter("@States", "1");
				parm[14] = new GPParameter("@InUser", ParamInfo.USER_ID);
				parm[15] = new GPParameter("@TerminalID", "1");
				parm[16] = new GPParameter("@Memos", dr["Memos"].ToString());
				// A dish served from several places, such as "02,03", is recorded under
				// ParamInfo.PLACE_ID. A single place such as "02" is recorded as itself.
				string[] str1 = dr["PlaceID"].ToString().Split(new char[] { ',' });
				string clsPrintType = "";
				if (str1.Length > 1)
				{
					parm[17] = new GPParameter("@PlaceID", ParamInfo.PLACE_ID);
				}
				else
				{
					parm[17] = new GPParameter("@PlaceID", str1[0]);
				}
				clsPrintType = parm[17].getVal().ToString();
				parm[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
				parm[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
				parm[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
				parm[21] = new GPParameter("@MenuName", dr["MenuName"].ToString());
				// Each call runs two statements, the number lookup and the insert, so the number
				// depends on the rows already written for this account.
				SqlHelper.ExecuteNonQuery(GetInsertTBConsumList(), parm);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Writes one TBEndConsumList row for a dish under the given account, with its own OrderNo
        /// sequence.
        /// </summary>
        private void InsertEndConsum(DataRow dr, string inputID, DateTime inTime, string buyType)
		{
			try
			{
				GPParameter[] parm = new GPParameter[23];
				parm[0] = new GPParameter("@InputID", inputID);
				// Numbers from this account's highest OrderNo in TBEndConsumList plus one,
				// independent of TBConsumList.
				parm[1] = new GPParameter("@OrderNo", SqlHelper.ExecuteScalar("select ifnull(MAX(OrderNo),0)+1 from TBEndConsumList WHERE InputID='" + inputID + "'"));
				parm[2] = new GPParameter("@MenuID", dr["MenuID"].ToString());
				parm[3] = new GPParameter("@SPrice", dr["SPrice"].ToString());
				// ZPrice is stored equal to the selling price SPrice.
				parm[4] = new GPParameter("@ZPrice", dr["SPrice"].ToString());
				parm[5] = new GPParameter("@CPrice", dr["CPrice"].ToString());
				parm[6] = new GPParameter("@MPrice", dr["MPrice"].ToString());
				parm[7] = new GPParameter("@Rate", dr["Rate"].ToString());
				parm[8] = new GPParameter("@BuyTime", inTime.ToString("yyyy-MM-dd HH:mm:ss"));
				parm[9] = new GPParameter("@BuyFlag", "1");
				parm[10] = new GPParameter("@TargetID", "");
				parm[11] = new GPParameter("@BuyType", buyType);
				parm[12] = new GPParameter("@Counts", dr["Counts"].ToString());
				parm[13] = new GPParameter("@CountFlag", "1");
				parm[14] = new GPParameter("@InUser", ParamInfo.USER_ID);
				parm[15] = new GPParameter("@TerminalID", "1");
				parm[16] = new GPParameter("@Memos", dr["Memos"].ToString());
				string[] str1 = dr["PlaceID"].ToString().Split(new char[] { ',' });
				string clsPrintType = "";
				if (str1.Length > 1)
				{
					parm[17] = new GPParameter("@PlaceID", ParamInfo.PLACE_ID);
				}
				else
				{
					parm[17] = new GPParameter("@PlaceID", str1[0]);
				}
				clsPrintType = parm[17].getVal().ToString();
				parm[18] = new GPParameter("@MenuType", dr["MenuType"].ToString());
				parm[19] = new GPParameter("@UnitID", dr["UnitID"].ToString());
				parm[20] = new GPParameter("@ClassID", dr["ClassID"].ToString());
                parm[21] = new GPParameter("@SettleType", "6");//微信支付
				parm[22] = new GPParameter("@MenuName", dr["MenuName"].ToString());
				SqlHelper.ExecuteNonQuery(GetInsertTBEndConsumList(), parm);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        #endregion

		/// <summary>
		/// Designer layout: a 323×268 client area centred on its parent form.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AddConsumQR
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.ClientSize = new System.Drawing.Size(323, 268);
			this.Name = "AddConsumQR";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
