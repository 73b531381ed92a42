using System.Collections.Generic;

namespace Dorvotro.DDS
{
    /// <summary>
    /// Names of the type numbers that job ticket parameter types store as text; an unknown
    /// number has an empty name.
    /// </summary>
    public class JobTicketParameterHelper
    {
        private static Dictionary<string, string> s_scalar_types = new Dictionary<string, string>
        {
            { "1", "string" }, { "2", "integer" }, { "3", "real" }, { "4", "boolean" }, { "5", "date" }
        };

        private static Dictionary<string, string> s_attr_types = new Dictionary<string, string>
        {
            { "1", "name" }, { "2", "minimum" }, { "3", "maximum" }, { "4", "maxlength" }, { "5", "regex" }
        };

        public static string ConvertNumToScalarType(string p_num)
        {
            return s_scalar_types.GetValueOrDefault(p_num ?? "", "");
        }

        public static string ConvertNumToAttrType(string p_num)
        {
            return s_attr_types.GetValueOrDefault(p_num ?? "", "");
        }
    }
}
