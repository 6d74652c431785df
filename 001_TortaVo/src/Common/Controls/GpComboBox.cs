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
                // Left unconverted when the box is unbound or ValueMember is empty.
                if (value != null && DataManager != null && ValueMember != "")
                {
                    PropertyDescriptor prop = DataManager.GetItemProperties().Find(ValueMember, true);
                    // A value already of the column's type passes through unchanged.
                    if (prop != null && !prop.PropertyType.IsInstanceOfType(value))
                    {
                        try
                        {
                            // For example, "12" becomes int 12 for an int column.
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

        /// <summary>
        /// 自绘（DrawMode 为 OwnerDrawFixed/OwnerDrawVariable）时每项的高度为设计器设定的 ItemHeight
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // Overrides whatever the base class or handlers measured, so every item has the same
            // height.
            e.ItemHeight = ItemHeight;
            base.OnMeasureItem(e);
        }

        /// <summary>
        /// 自绘时画出每项的文字（GetItemText），选中项高亮
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when there is no item to draw, for example with no selection, so only
            // the background and focus are drawn.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
