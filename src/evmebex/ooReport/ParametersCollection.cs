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
                string formula = cell.Formula().ToLower();
                foreach (DataColumn parameter in this.List)
                {
                    if (formula == ("<@" + parameter.ColumnName + ">").ToLower())
                    {
                        DataCellItem dataCell = new DataCellItem();
                        ConditionInfo address = cell.GetInfo();
                        dataCell.SetColumn(address.StartColumn);
                        dataCell.SetRow(address.StartRow);
                        dataCell.SetFieldName(parameter.ColumnName);
                        dataCell.SetIndexSheet(address.Sheet);
                        _dataCellsCollection.Add(dataCell);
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
                DataCellItem dataCell = _dataCellsCollection.GetItem(i);
                foreach (DataColumn parameter in this.List)
                {
                    if (parameter.ColumnName == dataCell.GetFieldName())
                    {
                        ComRange cell = _calc.GetHolder().GetWorkbook(dataCell.GetIndexSheet()).GetRange(dataCell.GetColumn(), dataCell.GetRow());
                        MeldavelData.WriteValue(cell, parameter.Table.Rows[0], parameter.ColumnName);
                    }
                }
            }
        }
    }
}
