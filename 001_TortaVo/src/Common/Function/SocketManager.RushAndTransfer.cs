/*
 * Handles two table-side requests from the order system. Each returns "OK" on success or a message
 * string on failure, and both refuse at once when ParamInfo.LOGIN_GUBUM is 0. Cuicai looks up the
 * ordered dishes and prints one kitchen slip for each consuming place that has dishes in the
 * order. zhuantai moves an occupied table's check-ins and totals onto a free table, logs the
 * change and resets the source table. Both build their queries in the shared strCom field, so each
 * query must be run before strCom is reassigned.
 */
using System;  
using System.Data;  
using System.Windows.Forms;  
using TortaVo.Common.Controls;  
  
namespace  TortaVo.Common.Function  
{  
	public partial class SocketManager: BaseForm  
	{  
  
	        /// <summary>
	        /// tbs goes into the slip title and msg into the bracketed line. ids holds entries of
	        /// the form "menuid=count", each ending in '↓'. Any exception is caught and its message
	        /// returned instead of "OK".
	        /// </summary>
	        private string Cuicai(string tbs,string msg,string ids)  
            {  
                if (ParamInfo.LOGIN_GUBUM == 0)  
                {  
                    return "因未申请网络认证，不能使用此功能！";  
                }  
                try  
                {  
                    string printIP = "";  
                    string paperTp = "";  
                    string printCount = "";  
  
                    //获取设置信息  
                    strCom = "SELECT * FROM TBPlace WHERE IsFront='0' AND IsConsume='1'";  
                    DataTable dtPlace = SqlHelper.ExecuteTables(strCom);  
                    DataTable printRecord = CreatePrintTable(2);  
                    // For "A=2↓B=1↓" the split gives ["A=2","B=1",""]. The loop below stops one
                    // short of the end, so the trailing empty piece is skipped. An entry without
                    // the closing '↓' would also be dropped.
                    string[] aIds = ids.Split('↓');  
                    strCom = "";  
                    for (int i = 0; i < aIds.Length - 1; i++)  
                    {  
                        // Each entry becomes one SELECT that carries the requested count as a
                        // literal column named cnt, so the combined result has one row per ordered
                        // dish together with its PlaceID.
                        strCom += "select MenuName0,'" + SqlText(aIds[i].Split('=')[1]) + "' cnt,PlaceID from ViewMenuList where menuid='" + SqlText(aIds[i].Split('=')[0]) + "' union all ";  
                    }  
                    if (strCom != "")  
                    {  
                        // Removing the last 10 characters strips "union all " from the final
                        // SELECT and leaves a trailing space.
                        strCom = strCom.Substring(0, strCom.Length - 10);  
                    }  
                    DataTable dtmenu = SqlHelper.ExecuteTables(strCom);  
                    // Only places that match IsFront='0' and IsConsume='1' are visited. Places
                    // with no matching dishes print nothing.
                    for (int i = 0; i < dtPlace.Rows.Count; i++)  
                    {  
                        printIP = dtPlace.Rows[i]["Print_tp"].ToString();  
                        DataRow[] dtm = dtmenu.Select(" PlaceID='" + dtPlace.Rows[i]["PlaceID"].ToString() + "'");  
                        paperTp = dtPlace.Rows[i]["Paper_tp"].ToString().Trim();  
                        printCount = dtPlace.Rows[i]["Print_cnt"].ToString().Trim();  
                        if (dtm.Length > 0)  
                        {  
                            // A fresh table is built for each place so that one place's dishes
                            // never appear on another place's slip.
                            printRecord = CreatePrintTable(2);  
                            for (int j = 0; j < dtm.Length; j++)  
                            {  
                                DataRow datarow = printRecord.NewRow();  
  
                                datarow["NM"] = dtm[j]["MenuName0"].ToString();  
                                datarow["NUM"] = dtm[j]["cnt"].ToString();  
                                datarow["MSG"] = "";  
                                datarow["ORD"] = "0";  
                                printRecord.Rows.Add(datarow);  
                            }  
                            string on = "";  
                            // A blank setting and the explicit no-print value both become the
                            // no-print value. The local-print value becomes an empty string, and
                            // any other value is passed on unchanged.
                            if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "")  
                            {  
                                on = "不打印";  
                            }  
                            else if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "不打印")  
                            {  
                                on = "不打印";  
                            }  
                            else if (dtPlace.Rows[i]["Print0"].ToString().Trim() == "本地打印")  
                            {  
                                on = "";  
                            }  
                            else  
                            {  
                                on = dtPlace.Rows[i]["Print0"].ToString().Trim();  
                            }  
                            PrintAddConsmumTagByPage("厨房知会单 (" + tbs + ")", "[" + msg + "]", "", on, printIP, paperTp, printCount, printRecord, "");  
                        }  
                    }  
                }  
                catch (Exception e1)  
                {  
                    return e1.Message;  
                }  
                return "OK";  
            }  
  
			/// <summary>
			/// Moves the open table id1 to the table id2. Any exception is caught and its message
			/// returned.
			/// </summary>
			private string zhuantai(string id1,string id2)  
			{  
				if (ParamInfo.LOGIN_GUBUM == 0)  
				{  
					return "因未申请网络认证，不能使用此功能！";  
				}  
				try  
				{  
					// The source table must be in state 2. Its InputID, UserID, Amount,
					// CheckInTime and Deposit feed the later updates.
					strCom = "SELECT InputID,UserID,BookingID,Amount,CheckInTime,Deposit,(SELECT OpenType FROM TBTableType WHERE TypeID=TableType) "+  
						"OpenType FROM TBTableList WHERE TableID='"+SqlText(id1)+"' AND TableState=2";  
					DataTable dt1=SqlHelper.ExecuteTables(strCom);  
					if (dt1.Rows.Count==0)  
					{  
						return "餐台信息有误！";  
					}  
					// The target table is looked up only while it is in state 1.
					strCom = "SELECT (SELECT OpenType FROM TBTableType WHERE TypeID=TableType) "+  
						"OpenType FROM TBTableList WHERE TableID='"+SqlText(id2)+"' AND TableState=1";  
					DataTable dt2=SqlHelper.ExecuteTables(strCom);     
					// The move is refused when the open types of the two tables differ.
					if (dt2.Rows[0]["OpenType"].ToString().Trim()!=dt1.Rows[0]["OpenType"].ToString().Trim())  
					{  
						return "因2个餐台的付款方式不一致，不能进学转台！";  
					}  
					// With open type "0", only the check-in recorded on the source table row is
					// moved. With any other type, every check-in on id1 whose IsSettle is not 1 is
					// moved.
					if (dt2.Rows[0]["OpenType"].ToString().Trim() == "0")  
					{  
						strCom="UPDATE TBCheckIn SET TableID=@TableID,UpState=0 WHERE InputID=@InputID";  
						SqlHelper.ExecuteNonQuery(strCom,new GPParameter[] { new GPParameter("@TableID",id2), new GPParameter("@InputID",dt1.Rows[0]["InputID"].ToString()) });  
					}  
					else  
					{  
						strCom="SELECT InputID FROM TBCheckIn WHERE TableID='"+SqlText(id1)+"' AND IsSettle<>1";  
						DataTable dtinput=SqlHelper.ExecuteTables(strCom);  
						for (int i = 0; i < dtinput.Rows.Count; i++)  
						{  
							strCom="UPDATE TBCheckIn SET TableID=@TableID,UpState=0 WHERE InputID=@InputID";  
							SqlHelper.ExecuteNonQuery(strCom,new GPParameter[] { new GPParameter("@TableID",id2), new GPParameter("@InputID",dtinput.Rows[i]["InputID"].ToString()) });  
						}  
					}  
					// The transfer is logged using the source table's InputID and UserID, stamped
					// with the current time.
					GPParameter[] gp=new GPParameter[5];  
					gp[0]=new GPParameter("@FromTable",id1);  
					gp[1]=new GPParameter("@ToTable",id2);  
					gp[2]=new GPParameter("@InputID",dt1.Rows[0]["InputID"].ToString()); ;  
					gp[3]=new GPParameter("@UserID",dt1.Rows[0]["UserID"].ToString());  
					gp[4]=new GPParameter("@InDate",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")); ;  
					strCom="INSERT INTO TBTableChange (FromTable,ToTable,InputID,UserID,InDate)VALUES(@FromTable,@ToTable,@InputID,@UserID,@InDate)";  
					SqlHelper.ExecuteNonQuery(strCom,gp);  
	  
					// The target takes over the source's values and becomes state 2. CheckInTime
					// is parsed and reformatted so that it keeps its original time.
					gp=new GPParameter[7];  
					gp[0]=new GPParameter("@InputID",dt1.Rows[0]["InputID"].ToString());  
					gp[1]=new GPParameter("@Amount",dt1.Rows[0]["Amount"].ToString());  
					gp[2]=new GPParameter("@CheckInTime",Convert.ToDateTime( dt1.Rows[0]["CheckInTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));  
					gp[3]=new GPParameter("@UserID",dt1.Rows[0]["UserID"].ToString());  
					gp[4]=new GPParameter("@TableState","2");  
					gp[5]=new GPParameter("@TableID",id2);  
					gp[6]=new GPParameter("@Deposit",dt1.Rows[0]["Deposit"].ToString());  
					strCom="UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,UserID=@UserID,Deposit=@Deposit WHERE TableID=@TableID";  
					SqlHelper.ExecuteNonQuery(strCom,gp);  
	  
					// The source's BookingID decides how the source is reset.
					strCom="SELECT BookingID FROM TBTableList WHERE TableID='"+SqlText(id1)+"'";  
					if (SqlHelper.ExecuteScalar(strCom).ToString().Trim() =="")  
					{  
						// With no booking, the source becomes state 1 with its input, booking,
						// amount and deposit cleared, and its booking flag is set through gf.
						gp=new GPParameter[6];  
						gp[0]=new GPParameter("@InputID",""); ;  
						gp[1]=new GPParameter("@BookingID","");  
						gp[2]=new GPParameter("@Amount","0");  
						gp[3]=new GPParameter("@TableState","1");  
						gp[4]=new GPParameter("@TableID",id1);  
						gp[5]=new GPParameter("@Deposit","0");  
						strCom="UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,BookingID=@BookingID,Amount=@Amount,Deposit=@Deposit WHERE TableID=@TableID";  
						SqlHelper.ExecuteNonQuery(strCom,gp);  
						gf.SetBookingId(id1,"1");  
					}  
					else  
					{  
						// With a booking, the source goes to state 3 and its CheckInTime is set to
						// now. BookingID is left in place and the amounts are zeroed.
						gp=new GPParameter[6];  
						gp[0]=new GPParameter("@TableID",id1);  
						gp[1]=new GPParameter("@TableState",3);  
						gp[2]=new GPParameter("@InputID","");  
						gp[3]=new GPParameter("@Amount","0");  
						gp[4]=new GPParameter("@CheckInTime",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));  
						gp[5]=new GPParameter("@Deposit","0");  
						strCom="UPDATE TBTableList SET TableState=@TableState,InputID=@InputID,Amount=@Amount,CheckInTime=@CheckInTime,Deposit=@Deposit WHERE TableID=@TableID";  
						SqlHelper.ExecuteNonQuery(strCom,gp);  
					}  
					return "OK";  
	  
				}  
				catch (Exception e1)  
				{  
					return e1.Message;  
				}  
			}  
  
  
	}  
}  
