/*
 * Five public Add overloads, one per kind of source and argument set, each build a MeldavelData
 * and pass it to the private Add. That method sets the builder and session before the item enters
 * the list, and returns its list index. UserAbort walks the list in index order and calls Stop on
 * each item.
 */
using System;
using System.Data;

namespace evmebex.ooReport
{
    /// <summary>
    /// The data sources of one ReportBuilder. Each source is handed the builder and its session
    /// when it is added.
    /// </summary>
    public sealed class MeldavelDataCollection : System.Collections.CollectionBase
    {
        private ReportBuilder _report;
        /// <summary>
        /// Both are taken once in the constructor and shared by every source added later; neither
        /// is checked for null.
        /// </summary>
        private ExcelSession _calc;

        public MeldavelDataCollection(ReportBuilder report, ExcelSession calc)
        {
            _report = report;
            _calc = calc;
        }

        public MeldavelData GetItem(int index)
        {
            return (MeldavelData)this.List[index];
        }

        public int Add(string aliasName, string rangeName, DataSet value)
        {
            return Add(new MeldavelData(aliasName, rangeName, value));
        }

        public int Add(string aliasName, string rangeName, DataTable value)
        {
            return Add(new MeldavelData(aliasName, rangeName, value));
        }

        public int Add(string aliasName, string rangeName, DataView value)
        {
            return Add(new MeldavelData(aliasName, rangeName, value));
        }

        /// <summary>
        /// When no range name is given, the source stores string.Empty as its range name.
        /// </summary>
        public int Add(string aliasName, DataView value)
        {
            return Add(new MeldavelData(aliasName, string.Empty, value));
        }

        public int Add(string aliasName, DataTable value, int position)
        {
            return Add(new MeldavelData(aliasName, value, position));
        }

        private int Add(MeldavelData data)
        {
            data.SetReport(_report);
            data.SetCalculator(_calc);
            return this.List.Add(data);
        }

        /// <summary>
        /// Tells every source to stop writing rows.
        /// </summary>
        public void UserAbort()
        {
            // An empty list does nothing, and Count is read again on each pass.
            for (int i = 0; i < this.Count; i++)
            {
                GetItem(i).Stop();
            }
        }
    }
}
