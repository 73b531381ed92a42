using System;

namespace Dorvotro.DB_interface
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string m_name { get; private set; }

        public TableAttribute(string p_name)
        {
            m_name = p_name;
        }
    }

    /// <summary>
    /// The auto-increment primary key; find_id looks rows up by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }

    /// <summary>
    /// One column of the named index, at position p_order. The index is unique when any of its
    /// columns says so.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class IndexAttribute : Attribute
    {
        public string m_name { get; private set; }
        public int m_order { get; private set; }
        public bool is_unique { get; set; }

        public IndexAttribute(string p_name, int p_order)
        {
            m_name = p_name;
            m_order = p_order;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class StringLengthAttribute : Attribute
    {
        public int m_length { get; private set; }

        public StringLengthAttribute(int p_length)
        {
            m_length = p_length;
        }
    }

    /// <summary>
    /// The column's DEFAULT, as SQL.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultValueAttribute : Attribute
    {
        public string m_sql { get; private set; }

        public DefaultValueAttribute(string p_sql)
        {
            m_sql = p_sql;
        }
    }

    /// <summary>
    /// A TIMESTAMP column that the database fills when the row is inserted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TimestampAttribute : Attribute
    {
    }

    /// <summary>
    /// The bool is stored as a one-value ENUM: that value for true, NULL for false. A unique
    /// index then binds only the rows where it is true, as NULLs never collide.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BoolIsEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public string m_name { get; private set; }
        public Fk_constraint m_on_delete { get; private set; }
        public Fk_constraint m_on_update { get; private set; }
        public string table { get; set; }
        public string column { get; set; }

        public ForeignKeyAttribute(string p_name, Fk_constraint p_on_delete, Fk_constraint p_on_update)
        {
            m_name = p_name;
            m_on_delete = p_on_delete;
            m_on_update = p_on_update;
        }
    }

    /// <summary>
    /// A referential action; the member's name after k_ is its SQL.
    /// </summary>
    public enum Fk_constraint
    {
        k_cascade
    }

    /// <summary>
    /// The kind of a proof print object, stored as its number. The host product defines the kinds.
    /// </summary>
    public enum Db_kind
    {
    }
}
