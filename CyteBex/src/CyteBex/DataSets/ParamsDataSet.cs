/*
 * Holds two Name/Value tables, AttributeTable and ParamTable, which are created with the set and
 * exposed as properties. A generic base table adds the two string columns and typed row creation,
 * and a base row class gives checked access to them. Each concrete table only supplies its name,
 * its row type and the factory hooks that DataTable calls. Those hooks make NewRow, Clone and Copy
 * produce the typed classes rather than plain DataRow and DataTable.
 */
using System;
using System.Data;

namespace CyteBex.DataSets
{
    /// <summary>
    /// Typed DataSet of the product views: the raw attributes (AttributeTable) and the dynamic
    /// parameters (ParamTable) of a product, both as Name/Value rows.
    /// </summary>
    [Serializable]
    public class ParamsDataSet : DataSet
    {
        /// <summary>
        /// Both tables are created with the set and never replaced, so the properties always return
        /// the same instances.
        /// </summary>
        private readonly AttributeTableDataTable tableAttributeTable = new AttributeTableDataTable();
        private readonly ParamTableDataTable tableParamTable = new ParamTableDataTable();

        public ParamsDataSet()
        {
            DataSetName = "ParamsDataSet";
            Tables.Add(tableAttributeTable);
            Tables.Add(tableParamTable);
        }

        public AttributeTableDataTable AttributeTable { get { return tableAttributeTable; } }

        public ParamTableDataTable ParamTable { get { return tableParamTable; } }

        /// <summary>
        /// Name/Value table; the generated tables differ only in their name and row type.
        /// </summary>
        public abstract class NameValueDataTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            protected NameValueDataTable(string tableName)
            {
                TableName = tableName;
                Columns.Add("Name", typeof(string));
                Columns.Add("Value", typeof(string));
            }

            /// <summary>
            /// The cast to TRow succeeds because NewRow goes through the NewRowFromBuilder override
            /// of the concrete table.
            /// </summary>
            protected TRow AddNameValueRow(string name, string value)
            {
                var row = (TRow)NewRow();
                row["Name"] = name;
                row["Value"] = value;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Tells DataTable which row type this table holds, so typed rows pass its checks.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TRow);
            }
        }

        public abstract class NameValueRow : DataRow
        {
            protected NameValueRow(DataRowBuilder rb) : base(rb)
            {
            }

            /// <summary>
            /// Reading Name or Value on a DBNull cell throws, unlike ParamsRow in CyteBexDataSet,
            /// which returns null.
            /// </summary>
            public string Name
            {
                get { return ValueGet("Name"); }
                set { this["Name"] = value; }
            }

            public string Value
            {
                get { return ValueGet("Value"); }
                set { this["Value"] = value; }
            }

            /// <summary>
            /// The StrongTypingException names the column and table, e.g. "The value for column
            /// 'Value' in table 'ParamTable' is DBNull."
            /// </summary>
            private string ValueGet(string column)
            {
                if (IsNull(column))
                {
                    throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", null);
                }
                return (string)this[column];
            }

            /// <summary>
            /// Callers that may meet empty cells should check IsNameNull or IsValueNull before
            /// reading the property.
            /// </summary>
            public bool IsNameNull()
            {
                return IsNull("Name");
            }

            public bool IsValueNull()
            {
                return IsNull("Value");
            }
        }

        public class AttributeTableDataTable : NameValueDataTable<AttributeTableRow>
        {
            public AttributeTableDataTable() : base("AttributeTable")
            {
            }

            /// <summary>
            /// A thin typed wrapper; the new row is added to Rows before it is returned.
            /// </summary>
            public AttributeTableRow AddAttributeTableRow(string Name, string Value)
            {
                return AddNameValueRow(Name, Value);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new AttributeTableRow(builder);
            }

            /// <summary>
            /// DataTable calls this to make new instances of the table, so Clone and Copy yield an
            /// AttributeTableDataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new AttributeTableDataTable();
            }
        }

        public class AttributeTableRow : NameValueRow
        {
            internal AttributeTableRow(DataRowBuilder rb) : base(rb)
            {
            }
        }

        public class ParamTableDataTable : NameValueDataTable<ParamTableRow>
        {
            public ParamTableDataTable() : base("ParamTable")
            {
            }

            public ParamTableRow AddParamTableRow(string Name, string Value)
            {
                return AddNameValueRow(Name, Value);
            }

            /// <summary>
            /// Makes NewRow on this table produce ParamTableRow instances.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ParamTableRow(builder);
            }

            protected override DataTable CreateInstance()
            {
                // Keeps copies and clones of ParamTable typed as ParamTableDataTable.
                return new ParamTableDataTable();
            }
        }

        public class ParamTableRow : NameValueRow
        {
            internal ParamTableRow(DataRowBuilder rb) : base(rb)
            {
            }
        }
    }
}
