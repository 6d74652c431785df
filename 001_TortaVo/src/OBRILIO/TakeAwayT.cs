using System.Drawing;
using System.Windows.Forms;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 电话外卖的触摸屏版（ISUSETOUCH 不为 "0" 时由送餐按钮打开）：与 TakeAway 相同的下单，字体与按钮放大，便于触摸操作
    /// </summary>
    public class TakeAwayT : TakeAway
    {
        public TakeAwayT(string phone) : base(phone)
        {
            this.Name = "TakeAwayT";
            this.Font = new Font("宋体", 12F);
            // Scales every control's size and position by 1.4 after the base layout is built.
            this.Scale(new SizeF(1.4F, 1.4F));
            gvList.RowTemplate.Height = 32;
        }
    }
}
