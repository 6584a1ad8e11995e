/*
 * Sorts a column spec into a formula (leading "="), literal text (leading quote or longer than two
 * characters) or a column reference turned into Index.
 */
namespace PriceMatrix {
  public class ColumnExtractorInfo {
    public string Column;
    public int Index;
    public bool IsFormula;
    public bool IsText;

    public ColumnExtractorInfo() {}
    public ColumnExtractorInfo(string column) {
      Column = column;
      if (!string.IsNullOrWhiteSpace(Column)) {
        if (Column.StartsWith("=")) {
          IsFormula = true;
        } else if (Column.StartsWith("\"") || Column.Length > 2) {
          IsText = true;
        }
      }

      if (!IsFormula && !IsText) {
        Index = Utils.GetColumnNumber(column);
      }
    }
  }
}
