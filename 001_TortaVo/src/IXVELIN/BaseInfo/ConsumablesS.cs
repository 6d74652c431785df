namespace TortaVo.IXVELIN.BaseInfo
{
    /// <summary>
    /// 消耗品管理（由 ConsumablesM 打开）：原材料窗体 RawS 用于 ClassID 为 1 的消耗品
    /// </summary>
    public class ConsumablesS : RawS
    {
        public ConsumablesS(string id) : base(id)
        {
            classID = "1";
            itemName = "消耗品";
            this.Text = "消耗品管理";
            this.Controls["lbMenuID"].Text = "消耗品编号";
            this.Controls["lbName0"].Text = "消耗品名称";
        }
    }
}
