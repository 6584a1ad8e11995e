/*
 * Holds one Params table of string Key/Value pairs, built in the constructor. Rows are created
 * through the typed table so that every row in it is a ParamsRow with named accessors.
 */
using System;
using System.Data;

namespace CyteBex
{
    /// <summary>
    /// Typed DataSet (written by hand in the style of the generated ones) with the table Params
    /// (Key, Value) edited in DataStudio.UserParametersDlg.
    /// </summary>
    [Serializable]
    public class CyteBexDataSet : DataSet
    {
        private ParamsDataTable tableParams;

        public CyteBexDataSet()
        {
            DataSetName = "CyteBexDataSet";
            // The table is created once with the set and returned by Params, so callers and
            // bindings share this instance.
            tableParams = new ParamsDataTable();
            Tables.Add(tableParams);
        }

        public ParamsDataTable Params
        {
            get { return tableParams; }
        }

        [Serializable]
        public class ParamsDataTable : TypedTableBase<ParamsRow>
        {
            public ParamsDataTable()
            {
                TableName = "Params";
                Columns.Add("Key", typeof(string));
                Columns.Add("Value", typeof(string));
            }

            public ParamsRow NewParamsRow()
            {
                return (ParamsRow)NewRow();
            }

            public ParamsRow AddParamsRow(string Key, string Value)
            {
                ParamsRow row = NewParamsRow();
                // Values are assigned by position, so Key and Value must stay in the column order
                // set in the constructor.
                row.ItemArray = new object[] { Key, Value };
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// NewRow calls this builder hook, which is why the cast in NewParamsRow succeeds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ParamsRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(ParamsRow);
            }
        }

        public class ParamsRow : DataRow
        {
            internal ParamsRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            /// <summary>
            /// An empty cell (DBNull) reads as null.
            /// </summary>
            public string Key
            {
                get { return this["Key"] as string; }
                set { this["Key"] = value; }
            }

            public string Value
            {
                // Like Key, a DBNull cell reads as null rather than throwing.
                get { return this["Value"] as string; }
                set { this["Value"] = value; }
            }
        }
    }
}
