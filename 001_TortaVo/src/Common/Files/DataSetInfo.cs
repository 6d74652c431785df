using System.Data;

namespace TortaVo.Common.Files
{
    /// <summary>
    /// 类型化数据集
    /// </summary>
    public class DataSetInfo : DataSet
    {
        /// <summary>
        /// 菜单表
        /// </summary>
        public class tbMenuDataTable : DataTable
        {
            public tbMenuDataTable()
            {
                // This is the name used to find the table through DataSet.Tables["tbMenu"].
                this.TableName = "tbMenu";
            }
        }
    }
}
