/*
 * Holds one table for the combinations grid, and every column is a string. The DataSet constructor
 * registers the table, and the table constructor creates its seven columns. Rows are added through
 * AddCombinationDataTableRow, whose argument order must match the column order. The overrides make
 * NewRow, Clone and similar DataTable calls produce the typed row and table classes instead of
 * plain ones.
 */
using System;
using System.Data;

namespace CyteBex.DataSets
{
    /// <summary>
    /// Typed DataSet of the combinations grid of the product views: one row per combination.
    /// </summary>
    [Serializable]
    public class CombinationDataSet : DataSet
    {
        /// <summary>
        /// The field initializer creates the table before the constructor adds it to Tables, and
        /// the CombinationDataTable property returns this same instance.
        /// </summary>
        private readonly CombinationDataTableDataTable tableCombinationDataTable = new CombinationDataTableDataTable();

        public CombinationDataSet()
        {
            DataSetName = "CombinationDataSet";
            Tables.Add(tableCombinationDataTable);
        }

        public CombinationDataTableDataTable CombinationDataTable { get { return tableCombinationDataTable; } }

        public class CombinationDataTableDataTable : TypedTableBase<CombinationDataTableRow>
        {
            // Column order = parameter order of AddCombinationDataTableRow.
            private static readonly string[] ColumnNames = { "RecId", "Reference", "Options", "Button", "Qty", "Price", "Images" };

            public CombinationDataTableDataTable()
            {
                TableName = "CombinationDataTable";
                foreach (var name in ColumnNames)
                {
                    Columns.Add(name, typeof(string));
                }
            }

            /// <summary>
            /// RecId = SKU, Reference = name, Options = "name=value|..." text of the combination,
            /// Button = text of the "open as product" button, Images = number of images.
            /// </summary>
            public CombinationDataTableRow AddCombinationDataTableRow(string RecId, string Reference, string Options, string Button, string Qty, string Price, string Images)
            {
                var row = (CombinationDataTableRow)NewRow();
                // ItemArray assigns values by position, so reordering ColumnNames without changing
                // this array would put each value in the wrong column.
                row.ItemArray = new object[] { RecId, Reference, Options, Button, Qty, Price, Images };
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType()
            {
                return typeof(CombinationDataTableRow);
            }

            /// <summary>
            /// NewRow creates its rows through this builder, which is why the cast in
            /// AddCombinationDataTableRow succeeds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CombinationDataTableRow(builder);
            }

            protected override DataTable CreateInstance()
            {
                return new CombinationDataTableDataTable();
            }
        }

        public class CombinationDataTableRow : DataRow
        {
            internal CombinationDataTableRow(DataRowBuilder rb) : base(rb)
            {
            }
        }
    }
}
