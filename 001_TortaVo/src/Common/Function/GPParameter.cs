using System;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// SQL 参数（名称与值）；SqlHelper 按当前数据库生成实际参数
    /// </summary>
    public class GPParameter
    {
        public string ParameterName;
        public object Value;

        public GPParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string getVal()
        {
            // Convert.ToString gives "" for null or DBNull.
            return Convert.ToString(Value);
        }

        public void setVal(string value)
        {
            // Always stores a string, replacing any typed value; for example, decimal 2.5 becomes
            // "2.5".
            Value = value;
        }
    }
}
