// 替代品：厂商云端通讯库 DRAMEVAN_Library 的协议部分（库本身不在本项目中），按程序的调用写成。
// 每个协议对象是一行 XML：元素名为类名，属性为对象的公开属性，枚举写成数值。
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using DRAMEVAN_Library.Enmu;

namespace DRAMEVAN_Library.Protocol
{
    /// <summary>
    /// 报文类型。三个主窗体对同一种报文用了不同的名字，同义的名字是同一个值。
    /// </summary>
    public enum type
    {
        // 登录尚未得到回复
        result = 0, Null = 0,
        // 同一账号在别处登录，强制退出
        FORCE_LOGOUT = 1, Diff_Login = 1, auth_disconnect = 1,
        // 未注册，按免费版运行
        INVALID_USER = 2, Unregistered = 2, Auth = 2, auth_long = 2,
        // 网络认证：免费、试用、码证
        FREE_USER = 3, Share = 3, auth_mianfei = 3,
        TRIAL_USER = 4, Qqdc = 4, auth_pad = 4,
        ENT_CODE = 5, Expande = 5, auth_yun = 5,
        // 更新用户信息
        REGISTERED_USER = 6, UpdateUser = 6, userinfo = 6,
        // 扫码点餐新订单、美团新订单、退单、完成、状态变化、退款
        scanMeal = 7, guke = 7,
        MTnewOrder = 8, meituan_zdt = 8,
        MTorderCancel = 9, guketuidan = 9,
        MTorderEnd = 10, jieshuan = 10,
        MTorderStates = 11, guke_zt = 11,
        MTorderRefund = 12, tuikuan = 12,
        // 桌台扫码点餐、桌台呼叫服务
        ReservationYN = 13,
        Request = 14,
        // 心跳
        heartbeat = 15, normal = 15
    }

    /// <summary>
    /// 报文基类
    /// </summary>
    public class Element
    {
        public string from { get; set; } = "";
    }

    /// <summary>
    /// 登录请求与授权回复
    /// </summary>
    public class Auth : Element
    {
        public type type { get; set; }
        public string Status { get; set; } = "";
        public ShowType ShowType { get; set; }
        public string UserID { get; set; } = "";
        public string Password { get; set; } = "";
        public string version { get; set; } = "";
        public bool isReLogin { get; set; }
        public bool isMember { get; set; }
        public bool isYingye { get; set; }
        public string Meituan { get; set; } = "";
        public string Eleme { get; set; } = "";
        public string WxPay { get; set; } = "";
        public string AliPay { get; set; } = "";
    }

    /// <summary>
    /// 心跳、订单与呼叫等状态报文
    /// </summary>
    public class Presence : Element
    {
        public type type { get; set; }
        public string id { get; set; } = "";
        public string Status { get; set; } = "";
        public ShowType ShowType { get; set; }
    }

    /// <summary>
    /// 消息（跑腿、支付结果）
    /// </summary>
    public class Message : Element
    {
        public MessageType MessageType { get; set; }
        public string Content { get; set; } = "";
    }

    /// <summary>
    /// 菜单文件报文
    /// </summary>
    public class MenuFileMsg : Element
    {
    }

    /// <summary>
    /// 报文与文本的互相转换
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// 对象转为一行 XML
        /// </summary>
        public static string CreateXMLMsg(object obj)
        {
            XElement xe = new XElement(obj.GetType().Name);
            foreach (PropertyInfo p in obj.GetType().GetProperties())
            {
                object value = p.GetValue(obj, null);
                if (value == null)
                    continue;
                if (value is Enum)
                    value = Convert.ToInt32(value);
                xe.SetAttributeValue(p.Name, value);
            }
            return xe.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// 收到的文本（一行一个报文）转为对象；一个也没有时返回 null
        /// </summary>
        public static List<object> CreateInstanceObjects(string data)
        {
            List<object> list = new List<object>();
            foreach (string line in (data ?? "").Split('\n'))
            {
                try
                {
                    XElement xe = XElement.Parse(line);
                    Type t = typeof(Element).Assembly.GetType(typeof(Element).Namespace + "." + xe.Name.LocalName)
                        ?? typeof(Element).Assembly.GetType("DRAMEVAN_Library.Organization." + xe.Name.LocalName);
                    if (t == null || !typeof(Element).IsAssignableFrom(t))
                        continue;
                    object obj = Activator.CreateInstance(t);
                    foreach (XAttribute a in xe.Attributes())
                    {
                        PropertyInfo p = t.GetProperty(a.Name.LocalName);
                        if (p == null)
                            continue;
                        if (p.PropertyType.IsEnum)
                            p.SetValue(obj, Enum.ToObject(p.PropertyType, Convert.ToInt32(a.Value)), null);
                        else
                            p.SetValue(obj, Convert.ChangeType(a.Value, p.PropertyType), null);
                    }
                    list.Add(obj);
                }
                catch (Exception)
                {
                    // 不能识别的行跳过
                }
            }
            return list.Count == 0 ? null : list;
        }
    }
}

namespace DRAMEVAN_Library.Enmu
{
    /// <summary>
    /// 登录与应答方式。同义的名字是同一个值。
    /// </summary>
    public enum ShowType
    {
        // 首次登录，显示登录窗口
        No = 0, 默认 = 0, Normal = 0,
        // 掉线后静默重新登录，不显示登录窗口
        showFormIfError = 1, SVR = 1, 隐藏 = 1, no = 1,
        // 收到订单后的应答
        JustGood = 2, 自动 = 2
    }

    /// <summary>
    /// 消息类型。同义的名字是同一个值。
    /// </summary>
    public enum MessageType
    {
        // 跑腿接单
        SaveWaiMai = 1, Paotui = 1,
        // 支付结果
        WxPay = 2, WeixinPay = 2
    }
}

namespace DRAMEVAN_Library.Organization
{
    /// <summary>
    /// 用户名片（更新用户信息时发送）
    /// </summary>
    public class UserVcard : DRAMEVAN_Library.Protocol.Element
    {
        public DRAMEVAN_Library.Protocol.type type { get; set; }
    }
}
