using System;
using System.Data;

namespace evmebex.ooReport
{
    /// <summary>
    /// The typed parameters of one ReportBuilder. Each parameter is the one column of its own
    /// one-row DataTable, and is written into the cells whose whole text is &lt;@Name&gt;.
    /// </summary>
    public sealed class ParametersCollection : System.Collections.CollectionBase
    {
        private ExcelSession _calc;
        private DataCellCollection _dataCellsCollection = new DataCellCollection();

        public ParametersCollection(ReportBuilder report, ExcelSession calc)
        {
            _calc = calc;
        }

        public int Add(string name, Type type, object value)
        {
            DataTable table = new DataTable();
            table.Columns.Add(name, type);
            table.Rows.Add(value);
            return this.List.Add(table.Columns[0]);
        }

        /// <summary>
        /// Collects the cells of the loaded document whose text is &lt;@Name&gt; for a parameter's
        /// name, in any letter case.
        /// </summary>
        public void Fill()
        {
            _dataCellsCollection.Clear();
            MeldavelData.ForEachTextCell(_calc, delegate(ComRange cell)
            {
                string s = cell.Formula().ToLower();
                foreach (DataColumn parameter in this.List)
                {
                    if (s == ("<@" + parameter.ColumnName + ">").ToLower())
                    {
                        DataCellItem dataCellItem1 = new DataCellItem();
                        ConditionInfo adrItem = cell.GetInfo();
                        dataCellItem1.SetColumn(adrItem.StartColumn);
                        dataCellItem1.SetRow(adrItem.StartRow);
                        dataCellItem1.SetFieldName(parameter.ColumnName);
                        dataCellItem1.SetIndexSheet(adrItem.Sheet);
                        _dataCellsCollection.Add(dataCellItem1);
                    }
                }
            });
        }

        /// <summary>
        /// Writes each parameter's value into the cells that Fill found for it.
        /// </summary>
        public void Write()
        {
            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                DataCellItem wd = _dataCellsCollection.GetItem(i);
                foreach (DataColumn parameter in this.List)
                {
                    if (parameter.ColumnName == wd.GetFieldName())
                    {
                        ComRange cell = _calc.GetHolder().GetWorkbook(wd.GetIndexSheet()).GetRange(wd.GetColumn(), wd.GetRow());
                        MeldavelData.WriteValue(cell, parameter.Table.Rows[0], parameter.ColumnName);
                    }
                }
            }
        }
    }
}
