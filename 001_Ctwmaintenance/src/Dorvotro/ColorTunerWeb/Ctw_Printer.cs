/*
 * Row class of table TPrinter for Db_table, with m_ID as the [Key] that find_id uses; a NULL in an
 * int column reads as 0.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TPrinter")]
    public class Ctw_Printer
    {
        [Key]
        public int m_ID { get; set; }
        public string m_Manufacturer { get; set; }
        public string m_Model { get; set; }
        public int m_DeviceKind { get; set; }
        public string m_DeviceName { get; set; }
        public string m_DisplayName { get; set; }
        public int m_Capabilities { get; set; }
    }
}
