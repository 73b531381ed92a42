/*
 * Row class of table TParameterType for Db_table; m_EmbeddedScalarType is int?, so a NULL reads as
 * null rather than 0.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TParameterType")]
    public class Ctw_ParameterType
    {
        public int m_ID { get; set; }
        public int m_AttributeType { get; set; }
        public string m_Value { get; set; }
        public string m_Description { get; set; }
        public int? m_EmbeddedScalarType { get; set; }
        public string m_EmbeddedBrowseInfo { get; set; }
    }
}
