/*
 * Holds one print object realm row of table TCPPrintObjectRealm, identified by name, kind and
 * proof supplier name and scoped by a global flag, a dealer, a user group or a user. Each scope
 * column leads its own composite index (PONameGbl, PONameDlr, PONameGrp, PONameUsr) that continues
 * with kind, name and proof supplier name in that order.
 */
namespace Dorvotro.Certification
{
    using Dorvotro.DB_interface;

      [Table("TCPPrintObjectRealm")]
      public class NDLG_CPPrintObjectRealm
      {
        [Key]
        public int m_ID { get; set; }

        /// <summary>
        /// Index "Name" orders its columns as name, then proof supplier name, then kind, while
        /// every scope index puts kind before name.
        /// </summary>
        [Index("Name", 1)]
        [Index("PONameGbl", 3)]
        [Index("PONameDlr", 3)]
        [Index("PONameGrp", 3)]
        [Index("PONameUsr", 3)]
        [Required]
        [StringLength(120)]
        public string m_Name { get; set; }

        [Index("Name", 3)]
        [Index("PONameGbl", 2)]
        [Index("PONameDlr", 2)]
        [Index("PONameGrp", 2)]
        [Index("PONameUsr", 2)]
        public Db_kind m_Kind { get; set; }

        [Index("Name", 2)]
        [Index("PONameGbl", 4)]
        [Index("PONameDlr", 4)]
        [Index("PONameGrp", 4)]
        [Index("PONameUsr", 4)]
        [Required]
        [StringLength(80)]
        public string m_ProofSupplierName { get; set; }

        [StringLength(255)]
        public string m_RuleParameter { get; set; }

        [DefaultValue("CURRENT_TIMESTAMP")]
        public System.DateTime m_ModifyTime { get; set; }

        public int? m_ModifyUserID { get; set; }

        [Timestamp]
        public System.DateTime m_CreateTime { get; set; }

        public int? m_CreateUserID { get; set; }

        /// <summary>
        /// Each scope index carries is_unique only on its first, scope column.
        /// </summary>
        [Index("PONameGbl", 1, is_unique=true)]
        [BoolIsEnum]
        public bool m_IsGlobal { get; set; }

        [Index("PONameDlr", 1, is_unique = true)]
        [ForeignKey("TCPPrintObjectRealmDealer1", Fk_constraint.k_cascade, Fk_constraint.k_cascade, table="TDealer", column="ID")]
        public int? m_DealerID { get; set; }

        [Index("PONameGrp", 1, is_unique = true)]
        public int? m_UserGroupID { get; set; }

        [Index("PONameUsr", 1, is_unique = true)] 
        [ForeignKey("TCPPrintObjectRealmUser1", Fk_constraint.k_cascade, Fk_constraint.k_cascade, table="TUser", column="ID")]
        public int? m_UserID { get; set; }
      }
}
