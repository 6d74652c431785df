using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 主窗体下拉框
    /// </summary>
    public class GpComboBox : ComboBox
    {
        /// <summary>
        /// 按值选中：值先转成 ValueMember 列的类型再查找（如 "0" 选中整数列的 0），与 .NET 的数据视图查找相同；
        /// Mono 的 ComboBox 按 Equals 比较，不转换类型
        /// </summary>
        public new object SelectedValue
        {
            get
            {
                return base.SelectedValue;
            }
            set
            {
                if (value != null && DataManager != null && ValueMember != "")
                {
                    PropertyDescriptor prop = DataManager.GetItemProperties().Find(ValueMember, true);
                    if (prop != null && !prop.PropertyType.IsInstanceOfType(value))
                    {
                        try
                        {
                            value = Convert.ChangeType(value, prop.PropertyType);
                        }
                        catch (FormatException)
                        {
                        }
                        catch (InvalidCastException)
                        {
                        }
                        catch (OverflowException)
                        {
                        }
                    }
                }
                base.SelectedValue = value;
            }
        }
    }
}
