/*
 * Fills a spreadsheet template from a DataSet, a DataTable or a DataView. Fill first gathers the
 * template cells into a DataCellCollection. With a range name it reads every non-empty cell of
 * that named range; without one it scans the text cells of all sheets for formulas containing "<"
 * plus the alias. Write then either puts one data row into the gathered alias cells, or repeats
 * the range's data rows once per record, writes the values and finishes the range's last row with
 * subtotal formulas, optional group rows and totals. SetCalculator must be called before Fill,
 * SetReport before Write, and Stop raises a flag that the range loop checks after each record.
 */
using System;
using System.Text;

using System.Resources;
using System.Windows.Forms;

using System.Data;

using System.Reflection;

namespace evmebex.ooReport
{
    /// <summary>
   /// This class contains all MeldavelData info
   /// </summary>    

    [Serializable()]
    public sealed class MeldavelData
    {
        /// <summary>
        /// Receives the processed-count and progress updates; both write paths read it, so
        /// SetReport must be called before Write.
        /// </summary>
        private ReportBuilder _report;
        /// <summary>
        /// Gives access to the sheets; both loaders and both write paths read it, so SetCalculator
        /// must be called before Fill.
        /// </summary>
        private ExcelSession  _calc;
        private string   _rangeName = string.Empty; //range name
        /// <summary>
        /// TryFind in LoadRangeCells fills this by ref with the sheet that holds the named range,
        /// and WriteRangeData then works on that sheet.
        /// </summary>
        private short    _indexSheet = 0; //index sheet

        /// <summary>
        /// Set only by LoadRangeCells; WriteRangeData uses _rangeLevels - 1 as the number of rows
        /// one record takes, because the last range row is kept for totals.
        /// </summary>
        private int      _rangeLevels = 0;//levels of range with data cells

        private string   _aliasName = string.Empty;	/*some alias name*/

        /// <summary>
        /// Fill clears and refills this, and Write reads it, so a Write without a prior Fill sees
        /// whatever the last Fill left here.
        /// </summary>
        DataCellCollection _dataCellsCollection = null;

        /// <summary>
        /// Row index read only in single-row mode, through GetDataRow(_position).
        /// </summary>
        private int _position = 0;
        /// <summary>
        /// Set by Stop and cleared by Fill, so a stop request applies only to the current
        /// Fill/Write cycle.
        /// </summary>
        private bool _stop    = false;

        /// <summary>
        /// Each constructor sets exactly one of these three sources; helpers that check several of
        /// them look at the DataSet first, then the DataTable, then the DataView.
        /// </summary>
        private DataSet   _dataSet  = null;
        private DataTable _dataTable= null;
        private DataView  _dataView = null;

          /// <summary>
         /// Initiate MeldavelData with alias name, range name and DataSet
        /// </summary>
        /// <param name="aliasName">alias name in OO - <name></param>
        /// <param name="rangeName">range name of range with cell to input data from SelectCommand</param>
        /// <param name="dt">DataSet</param>
        public MeldavelData(string aliasName, string rangeName, DataSet dt)
        {
            // A non-empty range name selects range mode in Fill and Write; only the first table of
            // the DataSet is ever read.
            _aliasName = aliasName; _rangeName = rangeName;
            _dataSet = dt;
            _position = 0;
            _dataCellsCollection = new DataCellCollection();
        }

        /// <summary>
       /// Initiate MeldavelData with alias name, range name and DataTable
        /// </summary>
        /// <param name="aliasName">alias name in OO - <name></param>
        /// <param name="rangeName">range name of range with cell to input data from SelectCommand</param>
        /// <param name="dt">DataTable</param>
        public MeldavelData(string aliasName, string rangeName, DataTable dt)
        {
            // With a non-empty range name every table row becomes one repetition of the range;
            // with an empty one GetRowCount reports 1 and row _position is used.
            _aliasName = aliasName; _rangeName = rangeName;
            _dataTable = dt;
            _position = 0;
            _dataCellsCollection = new DataCellCollection();
        }

        /// <summary>
       /// Initiate MeldavelData with alias name, range name and DataView
        /// </summary>
        /// <param name="aliasName">alias name in OO - <name></param>
        /// <param name="rangeName">range name of range with cell to input data from SelectCommand</param>
        /// <param name="dt">DataView</param>
        public MeldavelData(string aliasName, string rangeName, DataView dt)
        {
            // Rows are read through the view, so its sort order and filter decide which records
            // are written and in what order.
            _aliasName = aliasName; _rangeName = rangeName;
            _dataView = dt;
            _position = 0;
            _dataCellsCollection = new DataCellCollection();
        }
        
        /// <summary>
        /// Initiate MeldavelData with alias name, DataTable and position in DataTable
        /// </summary>
        /// <param name="aliasName">alias name in OO - <name></param>
        /// <param name="dt">DataTable</param>
        /// <param name="position">position in DataTable</param>
         public MeldavelData(string aliasName, DataTable dt, int position)
        {
            // The range name is left empty, so Fill and Write take the alias path and write only
            // the row at position.
            _aliasName = aliasName; _rangeName = string.Empty;
            _dataTable = dt;
            _position  = position;
            _dataCellsCollection = new DataCellCollection();
        }



         //Collects the cells with the alias from all sheets (DataSet without range)
         public void LoadAliasCells()
         {
             // The callback gets a ComRange that is rebound for every cell, so its values are
             // copied into a new DataCellItem here instead of keeping the cell.
             ForEachTextCell(_calc, delegate(ComRange cell)
             {
                 // The formula is lowercased before matching and storing, so the stored formula
                 // and field name are lowercase; column lookups in DataColumnCollection by name
                 // fall back to case-insensitive matching.
                 string formula = cell.Formula().ToLower();
                 // A prefix match: with alias "ord", a cell "<orders_total>" also matches.
                 if (formula.IndexOf("<" + _aliasName.ToLower()) != -1)
                 {
                     DataCellItem dataCell = new DataCellItem();
                     ConditionInfo address = cell.GetInfo();
                     dataCell.SetColumn(address.StartColumn);
                     dataCell.SetRow(address.StartRow);
                     dataCell.SetFormula(formula);
                     // The field name is the text after the first '_' with trailing '>' removed,
                     // e.g. "<orders_total>" gives "total"; with no '_', IndexOf gives -1, so the
                     // whole formula is kept minus its trailing '>', e.g. "<orders".
                     dataCell.SetFieldName(formula.Substring(formula.IndexOf('_') + 1).TrimEnd('>'));
                     // The sheet index is stored per cell because alias cells can lie on any
                     // sheet, and WriteSingleRow writes each cell back to its own sheet.
                     dataCell.SetIndexSheet(address.Sheet);
                     _dataCellsCollection.Add(dataCell);
                 }
             });
         }


         //Hands each text cell of all sheets, bound to its sheet, to found
         internal static void ForEachTextCell(ExcelSession calc, Action<ComRange> found)
         {
             object sheetObject = null;
             object contentCells = null;
             object cells = null;
             object cellEnumeration = null;
             object nextCell = null;
             // One ComRange object serves every cell: before each callback it is rebound to the
             // current cell, its sheet and the workbook handle, so found must read what it needs
             // before it returns.
             ComRange cell = new ComRange();

             // Walks the sheets by index from 0 to Count() - 1, and Count() is read again on each
             // pass.
             for (short si = 0; si < calc.GetHolder().Count(); si++)
             {
                 sheetObject = calc.GetHolder().GetWorkbook(si).Target();
                 // Late-bound calls: the sheet is asked for a cell set with argument 16, which
                 // then yields a cell collection that is walked with createEnumeration,
                 // hasMoreElements and nextElement.
                 contentCells = sheetObject.GetType().InvokeMember(StringTable.GetString(1283709118), BindingFlags.InvokeMethod, null, sheetObject, new object[] { 16 });
                 cells = contentCells.GetType().InvokeMember(StringTable.GetString(1283709142), BindingFlags.InvokeMethod, null, contentCells, null);
                 cellEnumeration = cells.GetType().InvokeMember("createEnumeration", BindingFlags.InvokeMethod, null, cells, null);
                 while ((bool)cellEnumeration.GetType().InvokeMember("hasMoreElements", BindingFlags.InvokeMethod, null, cellEnumeration, null))
                 {
                     nextCell = cellEnumeration.GetType().InvokeMember("nextElement", BindingFlags.InvokeMethod, null, cellEnumeration, null);
                     cell.Host(nextCell);
                     cell.Application(sheetObject);
                     cell.Handle(calc.GetHolder().GetWorkbook(si).Handle());
                     found(cell);
                 }
             }
         }


         //Collects the cells of the named range (DataSet with range)
         public void LoadRangeCells()
         {
             ComWorksheet range = null;
             // If the range name is not found nothing is gathered and the collection stays empty;
             // when found, _indexSheet and range are filled by ref.
             if (_calc.GetHolder().TryFind(_rangeName, ref _indexSheet, ref range))
             {
                 int indexY  = range.GetInfo().StartRow;
                 int indexY2 = range.GetInfo().EndRow;
                 int indexX  = range.GetInfo().StartColumn;
                 int indexX2 = range.GetInfo().EndColumn;

                 // E.g. a range over rows 4 to 6 gives 3 levels: two rows per record plus the last
                 // row for totals.
                 _rangeLevels = indexY2 - indexY + 1; //кількість рядків з даними

                 for (int iy = indexY; iy <= indexY2; iy++)
                 {
                     for (int ix = indexX; ix <= indexX2; ix++)
                     {
                         // Visits every cell of the range row by row; null cells and cells with
                         // neither text nor formula are skipped and never reach the collection.
                         ComRange cell = _calc.GetHolder().GetWorkbook(_indexSheet).GetRange(ix, iy);
                         if (cell != null)
                         {
                             if (cell.Text() != string.Empty || cell.Formula() != string.Empty)
                             {
                                 DataCellItem dataCell = new DataCellItem();
                                 dataCell.SetRow(iy);
                                 dataCell.SetColumn(ix);
                                 dataCell.SetFormat(cell.Status());
                                 string fieldName = string.Empty;
                                 string text = cell.Text();
                                 string formula = string.Empty;
                                 // First case, matched without regard to case: a "<alias_field>"
                                 // cell becomes a field cell; the field name is cut from the
                                 // formula in its own case, and the text is blanked so only the
                                 // data value lands there.
                                 if (cell.Formula().ToUpper().IndexOf("<" + _aliasName.ToUpper()) != -1)
                                 {
                                     fieldName = cell.Formula().Substring(cell.Formula().IndexOf('_') + 1).TrimEnd('>');
                                     text = string.Empty;
                                     formula = cell.Formula();
                                 }
                                 else if (cell.Formula().IndexOf("<") != -1)
                                 {
                                     // Second case: another "<...>" formula that is not for this
                                     // alias is kept as a formula with no field name, so
                                     // WriteRangeData writes no value into it.
                                     fieldName = string.Empty;
                                     text = string.Empty;
                                     formula = cell.Formula();
                                 }
                                 else if (IsRangeMarker(cell.Text().ToUpper()))
                                 {
                                     // Third case: plain text that matches a range tag is stored
                                     // uppercased as the formula, which is the form
                                     // SetGroupFormulas, WriteTotals and the grouping scan compare
                                     // against; any other text is kept as text.
                                     fieldName = string.Empty;
                                     text = string.Empty;
                                     formula = cell.Text().ToUpper();
                                 }

                                 dataCell.SetText(text);
                                 dataCell.SetFormula(formula);
                                 dataCell.SetFieldName(fieldName);
                                 // Every cell gets the same level count, equal to _rangeLevels.
                                 dataCell.SetRangeLevel(indexY2 - indexY + 1);
                                 // Only cells of the range's last row are flagged as basement:
                                 // WriteRangeData fills only non-basement cells with data and
                                 // reads tags only from basement cells.
                                 if (iy == indexY2)
                                 {
                                     dataCell.SetRangeBasement(true);
                                 }
                                 else
                                 {
                                     dataCell.SetRangeBasement(false);
                                 }
                                 _dataCellsCollection.Add(dataCell);
                             }
                         }
                     }
                 }
             }
         }



         /// <summary>
        /// Filling all <name> and <name_Field> cells for _dataTable (only <name>)
         /// </summary>
         public void  Fill()
         {
             // Clearing the flag and the collection first makes each Fill start fresh, so calling
             // it twice does not add the cells twice.
             _stop = false;
             _dataCellsCollection.Clear();
             // With no data source the collection is left empty, which also makes Write do
             // nothing.
             if (_dataSet == null && _dataTable == null && _dataView == null)
             {
                 return;
             }
             // The range name decides the mode and must agree with Write, which makes the same
             // test.
             if (_rangeName != string.Empty)
             {
                 LoadRangeCells();
             }
             else
             {
                 LoadAliasCells();
             }
         }

       private  bool HasColumn(string fieldName)
         //checking column fieldName for DataSet, DataTable, DataView
         {
             // Checks the first DataSet table, then the DataTable, then the view's underlying
             // table; with several sources set, any one holding the column gives true.
             if ((_dataSet != null) && _dataSet.Tables[0].Columns[fieldName] != null) return true;
             if ((_dataTable != null) && _dataTable.Columns[fieldName] != null) return true;
             if ((_dataView != null) && _dataView.Table.Columns[fieldName] != null) return true;

             return false;
         }

        private DataRow GetDataRow (int indexRow)
        {
            // Same source order as HasColumn; a DataView row is taken by view index, so it follows
            // the view's sort and filter, and the DataRow beneath it is returned.
            if (_dataSet  != null) return _dataSet.Tables [0].Rows [indexRow];
            if (_dataTable!= null) return _dataTable.Rows[indexRow];
            if (_dataView != null) return _dataView[indexRow].Row;
            return null;
            
        }

        Type GetColumnType (string fieldName)
        {
            // Used only by WriteSingleRow to pick how a value is written; returns null when no
            // source is set.
            if (_dataSet != null) return _dataSet.Tables [0].Columns [fieldName].DataType;
           	if (_dataTable!=null) return _dataTable.Columns [fieldName].DataType;
            if (_dataView != null) return _dataView.Table.Columns[fieldName].DataType;
            
            return null;
        }


        string GetColumnLetter(int index)
        {
            // Zero-based index to column letters: 0 gives "A", 25 gives "Z", 26 gives "AA" (26/26
            // + 64 = 'A', 26%26 + 65 = 'A'), 27 gives "AB", 52 gives "BA".
            if (index > 25)
            {
                char c = Convert.ToChar(index / 26 + 65 - 1);
                return c.ToString() + Convert.ToChar(index % 26 + 65);
            }
            return Convert.ToChar(index % 26 + 65).ToString();
        }


        private bool IsRangeMarker(string value)
        {
            // True for the two tags read from StringTable, for "<ONC>" and for every tag
            // GetFormulaPrefix knows; compared exactly, so callers pass uppercased text.
            return value == StringTable.GetString(1283708969) || value == StringTable.GetString(1283708980) ||
                value == "<ONC>" || GetFormulaPrefix(value) != null;
        }


        private string GetFormulaPrefix(string formula)
        {
            // Maps an exact uppercase tag to the opening of a spreadsheet formula; each START_ tag
            // maps to the same function as its plain form, and unknown text gives null, which
            // IsRangeMarker and WriteTotals use as "not a formula tag".
            if (formula == "<SUM>") return "=SUM(";
            if (formula == "<AVG>") return "=AVERAGE(";
            if (formula == "<MAX>") return "=MAX(";
            if (formula == "<MIN>") return "=MIN(";
            if (formula == "<COUNT>") return "=COUNT(";
            if (formula == "<START_SUM>") return "=SUM(";
            if (formula == "<START_AVG>") return "=AVERAGE(";
            if (formula == "<START_MAX>") return "=MAX(";
            if (formula == "<START_MIN>") return "=MIN(";
            if (formula == "<START_COUNT>") return "=COUNT(";
            if (formula == "<FORMULA>") return "=(";
            return null;
        }


        private void SetGroupFormulas (short indexSheet, int startColumn, int startRow, int endColumn, int endRow, int totalRow)
        /*
         * It is used to create formulas in ranges like <sum>, <avg>, <max>, <count> 
         * */
        {
             // Called from InsertGroupRows for one group: startRow and endRow bound the group's
             // data rows, and totalRow is the subtotal row just added beneath them.
             ComWorkbook sheet = _calc.GetHolder().GetWorkbook(indexSheet);
             DataCellItem dataCell = null;

             for (int i = 0; i < _dataCellsCollection.Count; i++)
             {
                 dataCell = _dataCellsCollection.GetItem(i);
                 // The tag is compared exactly, so only basement cells whose stored formula is an
                 // uppercase tag are handled; "<ONC>" cells are not handled here and are cleared
                 // by InsertGroupRows afterwards.
                 if (dataCell.GetRangeBasement())  //the cells of the last level take the subtotal formulas
                 {
                     if (dataCell.GetFormula() == "<SUM>")
                     {
                         // Each branch writes into the basement cell's column at totalRow a
                         // formula over that column from startRow to endRow; both rows go from
                         // zero-based to one-based, e.g. column 3, rows 5 to 7 gives
                         // "=SUM(D6:D8)".
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=SUM(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<AVG>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=AVERAGE(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<MAX>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=MAX(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<MIN>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=MIN(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<COUNT>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=COUNT(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<START_SUM>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=SUM(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<START_AVG>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=AVERAGE(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<START_MAX>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=MAX(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<START_MIN>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=MIN(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<START_COUNT>")
                     {
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=COUNT(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == "<FORMULA>")
                     {
                         // "<FORMULA>" wraps only the column reference in parentheses, e.g.
                         // "=(D6:D8)", with no function name.
                         ComRange cell = sheet.GetRange(dataCell.GetColumn(), totalRow);
                         string[] parts = new string[7];
                         parts[0] = "=(";
                         parts[1] = GetColumnLetter(dataCell.GetColumn());
                         parts[2] = (startRow + 1).ToString();
                         parts[3] = ":";
                         parts[4] = GetColumnLetter(dataCell.GetColumn());
                         parts[5] = (endRow + 1).ToString();
                         parts[6] = ")";
                         cell.Formula(string.Concat(parts));
                     }
                     else if (dataCell.GetFormula() == StringTable.GetString(1283708969) || dataCell.GetFormula() == StringTable.GetString(1283708980))
                     {
                         // The two StringTable tags only have their subtotal-row cell cleared; no
                         // formula is written for them.
                         sheet.GetRange(dataCell.GetColumn(), totalRow).Formula(string.Empty);
                     }
                 }
             }
         }


         private void InsertGroupRows (short indexSheet, int startColumn, int startRow, int endColumn, int endRow, int groupColumn)
         {
             // Scans the data rows and, wherever the text in groupColumn changes, adds a subtotal
             // row below the finished group, titles it and fills its formulas through
             // SetGroupFormulas.
             ComWorkbook sheet = null;
             ComWorksheet range = null;

             string groupName = string.Empty;
             int row = 0, groupStartRow = 0, count = 0;

             sheet = _calc.GetHolder().GetWorkbook(indexSheet);
             // The group under way starts with the text of the first row's group column.
             groupName = sheet.GetRange(groupColumn, startRow).Text ();

             row = startRow;
             groupStartRow = startRow;
             count = 0;
             // count holds how many subtotal rows have been added so far; the scan's end row moves
             // down by the same amount so that rows pushed down are still visited.
             for (; row <= endRow + count; row++)
             {               
                 
                 // A change in the group column text marks the end of the group that began at
                 // groupStartRow.
                 if (groupName != sheet.GetRange(groupColumn, row).Text())
                 {                 
                     sheet.GetPages().SetItem (row, 1);
                     // count is raised before AddWorksheet, whose target rows are endRow + count.
                     count = count + 1;
                     //новий рядок з розрахунками - <onc> для групи
                     range = sheet.AddWorksheet(startColumn, endRow + count, endColumn, endRow + count);
                     range.Create(indexSheet, startColumn, row);
                     // An "x" in column 0 tags the added subtotal row so the scan below can step
                     // over it; WriteRangeData clears column 0 once grouping ends.
                     sheet.GetRange(0, row).Value ("x");
                     sheet.Insert(startColumn, groupStartRow, endColumn, row - 1);
                     
                     // The title is the group text of the last row in the group plus " Group",
                     // e.g. "North" becomes "North Group".
                     string groupTitle = sheet.GetRange(groupColumn, row-1).Text () +" Group" ;
                     sheet.GetRange(groupColumn, row).Value (groupTitle);

                     // The subtotal formulas cover the group's rows groupStartRow to row - 1 and
                     // are written into row.
                     SetGroupFormulas(indexSheet, startColumn, groupStartRow, endColumn, row-1, row );
                     

                     //очищаємо всі <onc> в групі
                     for (int i = startColumn; i <= endColumn; i++)
                     {
                         // "<ONC>" cells carried into the subtotal row are blanked, so the tag
                         // text is not left in the output.
                         if (sheet.GetRange(i, row).Formula().ToUpper() == "<ONC>") { sheet.GetRange(i, row).Value (""); }
                     }

                     // Steps past every row tagged "x", so the next group starts at the first data
                     // row after the subtotal row.
                     for (; sheet.GetRange(0, row).Text() == "x"; row++)
                     {
                     }
                     // The new group's text and first row are taken from the row where the scan
                     // now stands.
                     groupName = sheet.GetRange(groupColumn, row).Text();
                     groupStartRow = row;
                 }                 
             }
         }


        internal static void WriteValue(ComRange cell, DataRow dr, string fieldName)
        {
            // A null field value gives an empty cell.
            if (dr.IsNull(fieldName))
            {
                cell.Value(string.Empty);
                return;
            }
            // Only decimal, int, DateTime and string columns are written; a column of any other
            // type leaves the cell as it is.
            if (dr.Table.Columns[fieldName].DataType == System.Type.GetType("System.Decimal"))
            {
                cell.Value((decimal)dr[fieldName]);
            }
            else if (dr.Table.Columns[fieldName].DataType == System.Type.GetType("System.Int32"))
            {
                // An int is widened to decimal, so it is written through the same numeric path as
                // decimal values.
                cell.Value((decimal)((System.Int32)dr[fieldName]));
            }
            else if (dr.Table.Columns[fieldName].DataType == System.Type.GetType("System.DateTime"))
            {
                cell.Value((DateTime)dr[fieldName]);
            }
            else if (dr.Table.Columns[fieldName].DataType == System.Type.GetType("System.String"))
            {
                // Strings are written as text, so a numeric-looking string stays text in the cell.
                cell.Value(dr[fieldName].ToString());
            }
        }


        private void WriteTotals(ComWorkbook sheet, int startRow, int totalRow, int lastRow)
        {
            // The two StringTable tags are loaded once for comparison inside the loop.
            string groupMarker1 = StringTable.GetString(1283708969);
            string groupMarker2 = StringTable.GetString(1283708980);

            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                DataCellItem dataCell = _dataCellsCollection.GetItem(i);
                // Only cells of the range's last row carry total tags.
                if (!dataCell.GetRangeBasement())
                {
                    continue;
                }

                string formula = dataCell.GetFormula();
                string prefix = GetFormulaPrefix(formula);
                // Grouping tags ("<ONC>" and the two StringTable tags) have both their formula and
                // their value cleared in the total row, so no tag text is left there.
                if (formula == "<ONC>" || formula == groupMarker1 || formula == groupMarker2)
                {
                    sheet.GetRangeByIndex(dataCell.GetColumn(), totalRow).Formula(string.Empty);
                    sheet.GetRangeByIndex(dataCell.GetColumn(), totalRow).Value(string.Empty);
                }
                else if (prefix != null)
                {
                    string letter = GetColumnLetter(dataCell.GetColumn());
                    // Builds the column formula from startRow + 1 to lastRow, where lastRow is
                    // used as given; e.g. column 2, startRow 4, lastRow 9, "<SUM>" gives
                    // "=SUM(C5:C9)".
                    sheet.GetRangeByIndex(dataCell.GetColumn(), totalRow).Formula(prefix + letter + (startRow + 1).ToString() + ":" + letter + lastRow.ToString() + ")");
                }
            }
        }


        private void WriteRangeData()
        {
            DataCellItem dataCell = null;
            ComRange cell = null;
            DataRow dr = null;
            float progress = 0;

            // Needs LoadRangeCells to have run first, since it relies on _indexSheet, _rangeLevels
            // and the gathered cells.
            ComWorkbook sheet = _calc.GetHolder().GetWorkbook(_indexSheet);
            ComWorksheet range = _calc.GetHolder().GetWorkbook(_indexSheet).TryGetWorksheet(_rangeName);
            int startRow = range.GetInfo().StartRow;
            int endRow = range.GetInfo().EndRow;
            int startColumn = range.GetInfo().StartColumn;
            int endColumn = range.GetInfo().EndColumn;

            // The second argument is the number of rows that the records after the first one take:
            // with 5 records and a range of rows 4 to 6, (5 - 1) * (6 - 4) = 8.
            sheet.GetPages().SetItem(endRow, (GetRowCount() - 1) * (endRow - startRow));

            // One pass per record; GetRowCount is read again on each pass.
            for (int rowIndex = 0; rowIndex < GetRowCount(); rowIndex++)
            {
                // Each record moves down by the data rows of one level block; with 3 levels,
                // record 2 is placed 4 rows below the template.
                int offset = (_rangeLevels - 1) * rowIndex;
                // For every record except the last, the data rows of the current block (without
                // the basement row) are copied directly below it, so the next record has a
                // template; the last record reuses the block already there.
                if (rowIndex != GetRowCount() - 1)
                {
                    range = sheet.AddWorksheet(startColumn, startRow + offset, endColumn, endRow + offset - 1);
                    range.Create(_indexSheet, startColumn, startRow + offset + (_rangeLevels - 1));
                }

                for (int i = 0; i < _dataCellsCollection.Count; i++)
                {
                    dataCell = _dataCellsCollection.GetItem(i);
                    if (!dataCell.GetRangeBasement())
                    {
                        cell = sheet.GetRange(dataCell.GetColumn(), dataCell.GetRow() + offset);
                        // Only non-basement cells with a field name present in the source get a
                        // value; they are written at their template row shifted by the record
                        // offset.
                        if (dataCell.GetFieldName() != string.Empty && HasColumn(dataCell.GetFieldName()))
                        {
                            dr = GetDataRow(rowIndex);
                            WriteValue(cell, dr, dataCell.GetFieldName());
                        }
                    }
                }

                // Progress is counted once per record: percent = processed / total * 100, cut to
                // an int, e.g. 3 of 8 gives 37.
                _report.SetProcessedCount(_report.GetProcessedCount() + 1);
                progress = ((float)_report.GetProcessedCount()) / ((float)_report.GetTotalCount()) * 100;
                _report.RaiseProgress((int)progress);
                // The stop flag is checked after a record is written, so the current record is
                // always finished.
                if (_stop)
                {
                    break;
                }
            }
            // A stop skips grouping and totals entirely.
            if (_stop)
            {
                return;
            }

            string groupMarker1 = StringTable.GetString(1283708969);
            string groupMarker2 = StringTable.GetString(1283708980);
            // Up to three grouping columns are taken from basement cells in collection order; 0
            // means "not set", so a grouping tag in column 0 is never taken.
            int groupColumn1 = 0, groupColumn2 = 0, groupColumn3 = 0;
            bool groupFlag1 = true, groupFlag2 = true, groupFlag3 = true;

            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                dataCell = _dataCellsCollection.GetItem(i);
                string formula = dataCell.GetFormula();
                if (dataCell.GetRangeBasement() && (formula == "<ONC>" || formula == groupMarker1 || formula == groupMarker2))
                {
                    if (groupColumn1 == 0)
                    {
                        groupColumn1 = dataCell.GetColumn();
                        // The second StringTable tag sets that level's flag to false; the first
                        // tag and "<ONC>" leave it true.
                        if (formula == groupMarker2) groupFlag1 = false;
                    }
                    else if (groupColumn2 == 0)
                    {
                        groupColumn2 = dataCell.GetColumn();
                        if (formula == groupMarker2) groupFlag2 = false;
                    }
                    else if (groupColumn3 == 0)
                    {
                        groupColumn3 = dataCell.GetColumn();
                        if (formula == groupMarker2) groupFlag3 = false;
                    }
                }
            }

            // Grouping is passed on only when at least one grouping column was found.
            if (groupColumn1 != 0)
            {
                // The end row passed is startRow + (_rangeLevels - 1) * (records - 1); e.g. start
                // 4, 2 levels, 5 records gives 8.
                _calc.WriteRange(_indexSheet, startColumn, startRow, endColumn, startRow + (_rangeLevels - 1) * (GetRowCount() - 1),
                    groupColumn1, groupFlag1, groupColumn2, groupFlag2, groupColumn3, groupFlag3);
            }

            bool grouped = false;
            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                dataCell = _dataCellsCollection.GetItem(i);
                if (dataCell.GetRangeBasement() && dataCell.GetFormula() == "<ONC>")
                {
                    // Range bounds are read again before each InsertGroupRows call, because the
                    // range grew while records were written and grows with each earlier call.
                    range = _calc.GetHolder().GetWorkbook(_indexSheet).TryGetWorksheet(_rangeName);
                    startRow = range.GetInfo().StartRow;
                    endRow = range.GetInfo().EndRow;
                    startColumn = range.GetInfo().StartColumn;
                    endColumn = range.GetInfo().EndColumn;
                    InsertGroupRows(_indexSheet, startColumn, startRow, endColumn, endRow, dataCell.GetColumn());
                    grouped = true;
                }
            }

            // After grouping, the last range row holds the grand totals, so they are taken up to
            // the row just above it.
            if (grouped)
            {
                range = _calc.GetHolder().GetWorkbook(_indexSheet).TryGetWorksheet(_rangeName);
                startRow = range.GetInfo().StartRow;
                endRow = range.GetInfo().EndRow;
                startColumn = range.GetInfo().StartColumn;
                endColumn = range.GetInfo().EndColumn;

                // Totals are written into endRow and cover rows from startRow + 1 up to endRow - 1
                // as written.
                WriteTotals(sheet, startRow, endRow, endRow - 1);

                sheet.Insert(startColumn, startRow, endColumn, endRow - 1);
                // The first column of the total row gets a caption from StringTable.
                sheet.GetRange(startColumn, endRow).Value(StringTable.GetString(1283708441));
                // Removes the "x" tags that InsertGroupRows left in column 0 over the whole range.
                for (int row = startRow; row <= endRow; row++)
                {
                    sheet.GetRange(0, row).Value(string.Empty);
                }
            }
            else
            {
                // Without grouping, TryFind looks up the range again and refills _indexSheet, then
                // totals cover the range down to its end row.
                _calc.GetHolder().TryFind(_rangeName, ref _indexSheet, ref range);
                startRow = range.GetInfo().StartRow;
                endRow = range.GetInfo().EndRow;
                startColumn = range.GetInfo().StartColumn;
                endColumn = range.GetInfo().EndColumn;

                WriteTotals(sheet, startRow, endRow, endRow);
            }
        }


        private void WriteSingleRow()
        {
            short indexSheet = 0;
            
	        DataCellItem dataCell = null;
            ComRange cell = null;
            System.Data.DataRow dr = null;

            float progress = 0;
            
            // Each cell is written to the sheet stored with it, since alias cells can lie on
            // different sheets.
            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                dataCell = _dataCellsCollection.GetItem(i);
                indexSheet = dataCell.GetIndexSheet();
                
                int column = dataCell.GetColumn();
                int row = dataCell.GetRow();
                string fieldName = dataCell.GetFieldName();
                // Cells whose field name is empty or not a column of the source are skipped.
                if (fieldName != "" && HasColumn(fieldName))
                {
                    // Every cell takes its value from the same row, _position; an index outside
                    // the rows makes the row lookup throw.
                    dr = GetDataRow(_position);
                    cell = _calc.GetHolder().GetWorkbook(indexSheet).GetRange(column, row);
                    // A null value gives an empty cell, and continue moves on to the next cell.
                    if (dr.IsNull(dataCell.GetFieldName()))
                    {
                        cell.Value(string.Empty);
                        continue;
                    }
                    // The value is written by the column type found through GetColumnType: the
                    // same four types as WriteValue, int widened to decimal, and any other type
                    // leaves the cell as it is.
                    if (GetColumnType(dataCell.GetFieldName()) == System.Type.GetType("System.Decimal"))
                    {
                        cell.Value((decimal)dr[dataCell.GetFieldName()]);
                    }
                    else if (GetColumnType(dataCell.GetFieldName()) == System.Type.GetType("System.Int32"))
                    {
                        cell.Value((decimal)((System.Int32)dr[dataCell.GetFieldName()]));
                    }
                    else if (GetColumnType(dataCell.GetFieldName()) == System.Type.GetType("System.DateTime"))
                    {
                        cell.Value((DateTime)dr[dataCell.GetFieldName()]);
                    }
                    else if (GetColumnType(dataCell.GetFieldName()) == System.Type.GetType("System.String"))                                          
                    {
                        cell.Value(dr[dataCell.GetFieldName()].ToString ());
                    }
                    
                }
            }
            // Progress is counted once per call, not once per cell.
            _report.SetProcessedCount ( _report.GetProcessedCount () + 1 );
            progress = ((float)(_report.GetProcessedCount())) / ((float)(_report.GetTotalCount())) * 100;
            _report.RaiseProgress ((int)progress);
        }
        /// <summary>
         /// Writes the data into the document
         /// </summary>
        public void  Write ()
        {
            // With no data source nothing is written and progress is not counted.
            if (_dataSet == null && _dataTable == null && _dataView == null) {return;}
            // Takes the same mode as Fill, which must have run with the same range name so the
            // gathered cells fit the mode.
            if (_rangeName != string.Empty)
            {
                WriteRangeData();
            }
            else
            {
                WriteSingleRow();
            }
        }


        /// <summary>
       /// Assign "stop" for forming report
        /// </summary>
        public void Stop()
        {
            // Only WriteRangeData reads the flag, after each record, so a stop while one row is
            // written has no effect.
            _stop = true;
        }

        /// <summary>
       /// AliasName - alias name in OO doc: <Name>
        /// </summary>
         public string  GetAliasName()
        {
            return _aliasName;
        }
        public void  SetAliasName(string Value)
        {
            _aliasName = Value;
        }

        /// <summary>
       /// RangeName - name of the range from OO doc that will take values from DataSet creating _dataTable method
        /// </summary>
        public string GetRangeName()
        {
            return _rangeName;
        }
        /// <summary>
       /// RangeName - name of the range from OO doc that will take values from DataSet creating _dataTable method
        /// </summary>        
        public void SetRangeName(string Value)
        {
            _rangeName = Value;
        }
        /// <summary>
       /// Value for visualization progress
        /// </summary>
        public ReportBuilder GetReport()
        {
            return _report;
        }
        public void SetReport(ReportBuilder Value)
        {
            _report = Value;
        }
        /// <summary>
       /// Class for calculations
        /// </summary>

        public ExcelSession GetCalculator()
        {
            return _calc;
        }
        public void SetCalculator(ExcelSession Value)
        {
            _calc = Value;
        }


        /// <summary>
        /// Gives the number of records to write: the rows of the first DataSet table, the rows or
        /// view entries in range mode, 0 with no source.
        /// </summary>
        public int GetRowCount()
        {
            if (_dataSet != null)
            {
                return _dataSet.Tables[0].Rows.Count;
            }
            else if (_dataTable != null)
            {
                if (_rangeName != string.Empty)
                {
                    return _dataTable.Rows.Count;
                }
                else
                {
                    // A DataTable without a range name counts as one record, the row at _position.
                    return 1;
                }
            }
            else if (_dataView != null)
            {
                // A view gives its visible count, so filtered-out rows are not written.
                return _dataView.Count;
            }
            else
            {
                return 0;
            }
        }
    }
} 
