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
        private ReportBuilder _report;
        private ExcelSession  _calc;
        private string   _rangeName = string.Empty; //range name
        private short    _indexSheet = 0; //index sheet

        private int      _rangeLevels = 0;//levels of range with data cells

        private string   _aliasName = string.Empty;	/*some alias name*/

        DataCellCollection _dataCellsCollection = null;

        private int _position = 0;
        private bool _stop    = false;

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
            _aliasName = aliasName; _rangeName = string.Empty;
            _dataTable = dt;
            _position  = position;
            _dataCellsCollection = new DataCellCollection();
        }



         //Collects the cells with the alias from all sheets (DataSet without range)
         public void LoadAliasCells()
         {
             ForEachTextCell(_calc, delegate(ComRange gsoCell1)
             {
                 string s = gsoCell1.Formula().ToLower();
                 if (s.IndexOf("<" + _aliasName.ToLower()) != -1)
                 {
                     DataCellItem dataCellItem1 = new DataCellItem();
                     ConditionInfo adrItem = gsoCell1.GetInfo();
                     dataCellItem1.SetColumn(adrItem.StartColumn);
                     dataCellItem1.SetRow(adrItem.StartRow);
                     dataCellItem1.SetFormula(s);
                     dataCellItem1.SetFieldName(s.Substring(s.IndexOf('_') + 1).TrimEnd('>'));
                     dataCellItem1.SetIndexSheet(adrItem.Sheet);
                     _dataCellsCollection.Add(dataCellItem1);
                 }
             });
         }


         //Hands each text cell of all sheets, bound to its sheet, to found
         internal static void ForEachTextCell(ExcelSession calc, Action<ComRange> found)
         {
             object sheetObject = null;
             object contentCells = null;
             object cells = null;
             object cellsEnu = null;
             object cellAll = null;
             ComRange gsoCell1 = new ComRange();

             for (short si = 0; si < calc.GetHolder().Count(); si++)
             {
                 sheetObject = calc.GetHolder().GetWorkbook(si).Target();
                 contentCells = sheetObject.GetType().InvokeMember(StringTable.GetString(1283709118), BindingFlags.InvokeMethod, null, sheetObject, new object[] { 16 });
                 cells = contentCells.GetType().InvokeMember(StringTable.GetString(1283709142), BindingFlags.InvokeMethod, null, contentCells, null);
                 cellsEnu = cells.GetType().InvokeMember("createEnumeration", BindingFlags.InvokeMethod, null, cells, null);
                 while ((bool)cellsEnu.GetType().InvokeMember("hasMoreElements", BindingFlags.InvokeMethod, null, cellsEnu, null))
                 {
                     cellAll = cellsEnu.GetType().InvokeMember("nextElement", BindingFlags.InvokeMethod, null, cellsEnu, null);
                     gsoCell1.Host(cellAll);
                     gsoCell1.Application(sheetObject);
                     gsoCell1.Handle(calc.GetHolder().GetWorkbook(si).Handle());
                     found(gsoCell1);
                 }
             }
         }


         //Collects the cells of the named range (DataSet with range)
         public void LoadRangeCells()
         {
             ComWorksheet gsoRange1 = new ComWorksheet();
             if (_calc.GetHolder().TryFind(_rangeName, ref _indexSheet, ref gsoRange1))
             {
                 int indexY  = gsoRange1.GetInfo().StartRow;
                 int indexY2 = gsoRange1.GetInfo().EndRow;
                 int indexX  = gsoRange1.GetInfo().StartColumn;
                 int indexX2 = gsoRange1.GetInfo().EndColumn;

                 _rangeLevels = indexY2 - indexY + 1; //кількість рядків з даними

                 for (int iy = indexY; iy <= indexY2; iy++)
                 {
                     for (int ix = indexX; ix <= indexX2; ix++)
                     {
                         ComRange cell = _calc.GetHolder().GetWorkbook(_indexSheet).GetRange(ix, iy);
                         if (cell != null)
                         {
                             if (cell.Text() != string.Empty || cell.Formula() != string.Empty)
                             {
                                 DataCellItem dataCellItem1 = new DataCellItem();
                                 dataCellItem1.SetRow(iy);
                                 dataCellItem1.SetColumn(ix);
                                 dataCellItem1.SetFormat(cell.Status());
                                 string s1 = string.Empty;
                                 string sV = cell.Text();
                                 string sF = string.Empty;
                                 if (cell.Formula().ToUpper().IndexOf("<" + _aliasName.ToUpper()) != -1)
                                 {
                                     s1 = cell.Formula().Substring(cell.Formula().IndexOf('_') + 1).TrimEnd('>');
                                     sV = string.Empty;
                                     sF = cell.Formula();
                                 }
                                 else if (cell.Formula().IndexOf("<") != -1)
                                 {
                                     s1 = string.Empty;
                                     sV = string.Empty;
                                     sF = cell.Formula();
                                 }
                                 else if (IsRangeMarker(cell.Text().ToUpper()))
                                 {
                                     s1 = string.Empty;
                                     sV = string.Empty;
                                     sF = cell.Text().ToUpper();
                                 }

                                 dataCellItem1.SetText(sV);
                                 dataCellItem1.SetFormula(sF);
                                 dataCellItem1.SetFieldName(s1);
                                 dataCellItem1.SetRangeLevel(indexY2 - indexY + 1);
                                 if (iy == indexY2)
                                 {
                                     dataCellItem1.SetRangeBasement(true);
                                 }
                                 else
                                 {
                                     dataCellItem1.SetRangeBasement(false);
                                 }
                                 _dataCellsCollection.Add(dataCellItem1);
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
             _stop = false;
             _dataCellsCollection.Clear();
             if (_dataSet == null && _dataTable == null && _dataView == null)
             {
                 return;
             }
             if (_rangeName != string.Empty)
             {
                 LoadRangeCells();
             }
             else
             {
                 LoadAliasCells();
             }
         }

       private  bool HasColumn(string s)
         //cjhecking column s for DataSet, DataTable, DataView
         {
             if ((_dataSet != null) && _dataSet.Tables[0].Columns[s] != null) return true;
             if ((_dataTable != null) && _dataTable.Columns[s] != null) return true;
             if ((_dataView != null) && _dataView.Table.Columns[s] != null) return true;

             return false;
         }

        private DataRow GetDataRow (int indexRow)
        {
            if (_dataSet  != null) return _dataSet.Tables [0].Rows [indexRow];
            if (_dataTable!= null) return _dataTable.Rows[indexRow];
            if (_dataView != null) return _dataView[indexRow].Row;
            return null;
            
        }

        Type GetColumnType (string s)
        {
            if (_dataSet != null) return _dataSet.Tables [0].Columns [s].DataType;
           	if (_dataTable!=null) return _dataTable.Columns [s].DataType;
            if (_dataView != null) return _dataView.Table.Columns[s].DataType;
            
            return null;
        }


        string GetColumnLetter(int index)
        {
            if (index > 25)
            {
                char c = Convert.ToChar(index / 26 + 65 - 1);
                return c.ToString() + Convert.ToChar(index % 26 + 65);
            }
            return Convert.ToChar(index % 26 + 65).ToString();
        }


        private bool IsRangeMarker(string value)
        {
            return value == StringTable.GetString(1283708969) || value == StringTable.GetString(1283708980) ||
                value == "<ONC>" || GetFormulaPrefix(value) != null;
        }


        private string GetFormulaPrefix(string formula)
        {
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


        private void SetGroupFormulas (short indSheet, int start_in_row, int startX, int finishX, int finishY, int indexOffset)
        /*
         * It is used to create formulas in ranges like <sum>, <avg>, <max>, <count> 
         * */
        {
             ComWorkbook gsoSheet1 = null;
             DataCellItem wd = null;
             gsoSheet1 = _calc.GetHolder().GetWorkbook(indSheet);

             for (int i = 0; i < _dataCellsCollection.Count; i++)
             {
                 wd = _dataCellsCollection.GetItem(i);
                 if (wd.GetRangeBasement())  //step 2 - is it for setting Formula - subtotal at last level and at level
                 {
                     ComRange  gsoCell2;
                     ComRange k2, k3, k4, k5, k6, k7, k8, k9, k10, k11, k12;
                    
                     if (wd.GetFormula() == "<SUM>")
                     {
                         gsoCell2 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = gsoCell2;
                         string[] nnxz35 = new string[7];
                         nnxz35[0] = "=SUM(";
                         nnxz35[1] = GetColumnLetter(wd.GetColumn());
                         nnxz35[2] = (startX + 1).ToString();
                         nnxz35[3] = ":";
                         nnxz35[4] = GetColumnLetter(wd.GetColumn());
                         nnxz35[5] = (finishY + 1).ToString();
                         nnxz35[6] = ")";
                         nn.Formula(string.Concat(nnxz35));
                     }
                     else if (wd.GetFormula() == "<AVG>")
                     {
                         k2 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k2;
                         string[] nnxz36 = new string[7];
                         nnxz36[0] = "=AVERAGE(";
                         nnxz36[1] = GetColumnLetter(wd.GetColumn());
                         nnxz36[2] = (startX + 1).ToString();
                         nnxz36[3] = ":";
                         nnxz36[4] = GetColumnLetter(wd.GetColumn());
                         nnxz36[5] = (finishY + 1).ToString();
                         nnxz36[6] = ")";
                         nn.Formula(string.Concat(nnxz36));
                     }
                     else if (wd.GetFormula() == "<MAX>")
                     {
                         k3 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k3;
                         string[] nnxz37 = new string[7];
                         nnxz37[0] = "=MAX(";
                         nnxz37[1] = GetColumnLetter(wd.GetColumn());
                         nnxz37[2] = (startX + 1).ToString();
                         nnxz37[3] = ":";
                         nnxz37[4] = GetColumnLetter(wd.GetColumn());
                         nnxz37[5] = (finishY + 1).ToString();
                         nnxz37[6] = ")";
                         nn.Formula(string.Concat(nnxz37));
                     }
                     else if (wd.GetFormula() == "<MIN>")
                     {
                         k4 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k4;
                         string[] nnxz38 = new string[7];
                         nnxz38[0] = "=MIN(";
                         nnxz38[1] = GetColumnLetter(wd.GetColumn());
                         nnxz38[2] = (startX + 1).ToString();
                         nnxz38[3] = ":";
                         nnxz38[4] = GetColumnLetter(wd.GetColumn());
                         nnxz38[5] = (finishY + 1).ToString();
                         nnxz38[6] = ")";
                         nn.Formula(string.Concat(nnxz38));
                     }
                     else if (wd.GetFormula() == "<COUNT>")
                     {
                         k5 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k5;
                         string[] nnxz39 = new string[7];
                         nnxz39[0] = "=COUNT(";
                         nnxz39[1] = GetColumnLetter(wd.GetColumn());
                         nnxz39[2] = (startX + 1).ToString();
                         nnxz39[3] = ":";
                         nnxz39[4] = GetColumnLetter(wd.GetColumn());
                         nnxz39[5] = (finishY + 1).ToString();
                         nnxz39[6] = ")";
                         nn.Formula(string.Concat(nnxz39));
                     }
                     else if (wd.GetFormula() == "<START_SUM>")
                     {
                         k6 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k6;
                         string[] nnxz40 = new string[7];
                         nnxz40[0] = "=SUM(";
                         nnxz40[1] = GetColumnLetter(wd.GetColumn());
                         nnxz40[2] = (startX + 1).ToString();
                         nnxz40[3] = ":";
                         nnxz40[4] = GetColumnLetter(wd.GetColumn());
                         nnxz40[5] = (finishY + 1).ToString();
                         nnxz40[6] = ")";
                         nn.Formula(string.Concat(nnxz40));
                     }
                     else if (wd.GetFormula() == "<START_AVG>")
                     {
                         k7 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k7;
                         string[] nnxz41 = new string[7];
                         nnxz41[0] = "=AVERAGE(";
                         nnxz41[1] = GetColumnLetter(wd.GetColumn());
                         nnxz41[2] = (startX + 1).ToString();
                         nnxz41[3] = ":";
                         nnxz41[4] = GetColumnLetter(wd.GetColumn());
                         nnxz41[5] = (finishY + 1).ToString();
                         nnxz41[6] = ")";
                         nn.Formula(string.Concat(nnxz41));
                     }
                     else if (wd.GetFormula() == "<START_MAX>")
                     {
                         k8 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k8;
                         string[] nnxz42 = new string[7];
                         nnxz42[0] = "=MAX(";
                         nnxz42[1] = GetColumnLetter(wd.GetColumn());
                         nnxz42[2] = (startX + 1).ToString();
                         nnxz42[3] = ":";
                         nnxz42[4] = GetColumnLetter(wd.GetColumn());
                         nnxz42[5] = (finishY + 1).ToString();
                         nnxz42[6] = ")";
                         nn.Formula(string.Concat(nnxz42));
                     }
                     else if (wd.GetFormula() == "<START_MIN>")
                     {
                         k9 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k9;
                         string[] nnxz43 = new string[7];
                         nnxz43[0] = "=MIN(";
                         nnxz43[1] = GetColumnLetter(wd.GetColumn());
                         nnxz43[2] = (startX + 1).ToString();
                         nnxz43[3] = ":";
                         nnxz43[4] = GetColumnLetter(wd.GetColumn());
                         nnxz43[5] = (finishY + 1).ToString();
                         nnxz43[6] = ")";
                         nn.Formula(string.Concat(nnxz43));
                     }
                     else if (wd.GetFormula() == "<START_COUNT>")
                     {
                         k10 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k10;
                         string[] nnxz44 = new string[7];
                         nnxz44[0] = "=COUNT(";
                         nnxz44[1] = GetColumnLetter(wd.GetColumn());
                         nnxz44[2] = (startX + 1).ToString();
                         nnxz44[3] = ":";
                         nnxz44[4] = GetColumnLetter(wd.GetColumn());
                         nnxz44[5] = (finishY + 1).ToString();
                         nnxz44[6] = ")";
                         nn.Formula(string.Concat(nnxz44));
                     }
                     else if (wd.GetFormula() == "<FORMULA>")
                     {
                         k11 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         ComRange nn = k11;
                         string[] nnxz45 = new string[7];
                         nnxz45[0] = "=(";
                         nnxz45[1] = GetColumnLetter(wd.GetColumn());
                         nnxz45[2] = (startX + 1).ToString();
                         nnxz45[3] = ":";
                         nnxz45[4] = GetColumnLetter(wd.GetColumn());
                         nnxz45[5] = (finishY + 1).ToString();
                         nnxz45[6] = ")";
                         nn.Formula(string.Concat(nnxz45));
                     }
                     else if (wd.GetFormula() == StringTable.GetString(1283708969) || wd.GetFormula() == StringTable.GetString(1283708980))
                     {
                         k12 = gsoSheet1.GetRange(wd.GetColumn(), indexOffset);
                         k12.Formula(string.Empty);
                     }
                 }
             }
         }


         private void InsertGroupRows (short indSheet, int start_in_row, int startX, int finishX, int finishY, int indexGroup)
         {
             ComWorkbook gsoSheet1 = null;
             ComWorksheet gsoRange1 = null;

             string gName = string.Empty;
             int indY = 0, indYend = 0, count = 0;

             gsoSheet1 = _calc.GetHolder().GetWorkbook(indSheet);
             gName = gsoSheet1.GetRange(indexGroup, startX).Text ();

             indY = startX;
             indYend = startX;
             count = 0;
             for (; indY <= finishY + count; indY++)
             {               
                 
                 if (gName != gsoSheet1.GetRange(indexGroup, indY).Text())
                 {                 
                     gsoSheet1.GetPages().SetItem (indY, 1);
                     count = count + 1;
                     //новий рядок з розрахунками - <onc> для групи
                     gsoRange1 = gsoSheet1.AddWorksheet(start_in_row, finishY + count, finishX, finishY + count);
                     gsoRange1.Create(indSheet, start_in_row, indY);
                     gsoSheet1.GetRange(0, indY).Value ("x");
                     gsoSheet1.Insert(start_in_row, indYend, finishX, indY - 1);
                     
                     string ss = gsoSheet1.GetRange(indexGroup, indY-1).Text () +" Group" ;
                     gsoSheet1.GetRange(indexGroup, indY).Value (ss);

                     SetGroupFormulas(indSheet, start_in_row, indYend, finishX, indY-1, indY );
                     

                     //очищаємо всі <onc> в групі
                     for (int i = start_in_row; i <= finishX; i++)
                     {
                         if (gsoSheet1.GetRange(i, indY).Formula().ToUpper() == "<ONC>") { gsoSheet1.GetRange(i, indY).Value (""); }
                     }

                     for (; gsoSheet1.GetRange(0, indY).Text() == "x"; indY++)
                     {
                     }
                     gName = gsoSheet1.GetRange(indexGroup, indY).Text();
                     indYend = indY;
                 }                 
             }
         }


        internal static void WriteValue(ComRange cell, DataRow dr, string fieldName)
        {
            if (dr.IsNull(fieldName))
            {
                cell.Value(string.Empty);
                return;
            }
            if (dr.Table.Columns[fieldName].DataType == System.Type.GetType("System.Decimal"))
            {
                cell.Value((decimal)dr[fieldName]);
            }
            else if (dr.Table.Columns[fieldName].DataType == System.Type.GetType("System.Int32"))
            {
                cell.Value((decimal)((System.Int32)dr[fieldName]));
            }
            else if (dr.Table.Columns[fieldName].DataType == System.Type.GetType("System.DateTime"))
            {
                cell.Value((DateTime)dr[fieldName]);
            }
            else if (dr.Table.Columns[fieldName].DataType == System.Type.GetType("System.String"))
            {
                cell.Value(dr[fieldName].ToString());
            }
        }


        private void WriteTotals(ComWorkbook sheet, int startRow, int totalRow, int lastRow)
        {
            string groupMarker1 = StringTable.GetString(1283708969);
            string groupMarker2 = StringTable.GetString(1283708980);

            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                DataCellItem wd = _dataCellsCollection.GetItem(i);
                if (!wd.GetRangeBasement())
                {
                    continue;
                }

                string formula = wd.GetFormula();
                string prefix = GetFormulaPrefix(formula);
                if (formula == "<ONC>" || formula == groupMarker1 || formula == groupMarker2)
                {
                    sheet.GetRangeByIndex(wd.GetColumn(), totalRow).Formula(string.Empty);
                    sheet.GetRangeByIndex(wd.GetColumn(), totalRow).Value(string.Empty);
                }
                else if (prefix != null)
                {
                    string letter = GetColumnLetter(wd.GetColumn());
                    sheet.GetRangeByIndex(wd.GetColumn(), totalRow).Formula(prefix + letter + (startRow + 1).ToString() + ":" + letter + lastRow.ToString() + ")");
                }
            }
        }


        private void WriteRangeData()
        {
            DataCellItem wd = null;
            ComRange cell = null;
            DataRow dr = null;
            float progress = 0;

            ComWorkbook sheet = _calc.GetHolder().GetWorkbook(_indexSheet);
            ComWorksheet range = _calc.GetHolder().GetWorkbook(_indexSheet).TryGetWorksheet(_rangeName);
            int startRow = range.GetInfo().StartRow;
            int endRow = range.GetInfo().EndRow;
            int startColumn = range.GetInfo().StartColumn;
            int endColumn = range.GetInfo().EndColumn;

            sheet.GetPages().SetItem(endRow, (GetRowCount() - 1) * (endRow - startRow));

            for (int rowIndex = 0; rowIndex < GetRowCount(); rowIndex++)
            {
                int offset = (_rangeLevels - 1) * rowIndex;
                if (rowIndex != GetRowCount() - 1)
                {
                    range = sheet.AddWorksheet(startColumn, startRow + offset, endColumn, endRow + offset - 1);
                    range.Create(_indexSheet, startColumn, startRow + offset + (_rangeLevels - 1));
                }

                for (int i = 0; i < _dataCellsCollection.Count; i++)
                {
                    wd = _dataCellsCollection.GetItem(i);
                    if (!wd.GetRangeBasement())
                    {
                        cell = sheet.GetRange(wd.GetColumn(), wd.GetRow() + offset);
                        if (wd.GetFieldName() != string.Empty && HasColumn(wd.GetFieldName()))
                        {
                            dr = GetDataRow(rowIndex);
                            WriteValue(cell, dr, wd.GetFieldName());
                        }
                    }
                }

                _report.SetProcessedCount(_report.GetProcessedCount() + 1);
                progress = ((float)_report.GetProcessedCount()) / ((float)_report.GetTotalCount()) * 100;
                _report.RaiseProgress((int)progress);
                if (_stop)
                {
                    break;
                }
            }
            if (_stop)
            {
                return;
            }

            string groupMarker1 = StringTable.GetString(1283708969);
            string groupMarker2 = StringTable.GetString(1283708980);
            int groupColumn1 = 0, groupColumn2 = 0, groupColumn3 = 0;
            bool groupFlag1 = true, groupFlag2 = true, groupFlag3 = true;

            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                wd = _dataCellsCollection.GetItem(i);
                string formula = wd.GetFormula();
                if (wd.GetRangeBasement() && (formula == "<ONC>" || formula == groupMarker1 || formula == groupMarker2))
                {
                    if (groupColumn1 == 0)
                    {
                        groupColumn1 = wd.GetColumn();
                        if (formula == groupMarker2) groupFlag1 = false;
                    }
                    else if (groupColumn2 == 0)
                    {
                        groupColumn2 = wd.GetColumn();
                        if (formula == groupMarker2) groupFlag2 = false;
                    }
                    else if (groupColumn3 == 0)
                    {
                        groupColumn3 = wd.GetColumn();
                        if (formula == groupMarker2) groupFlag3 = false;
                    }
                }
            }

            if (groupColumn1 != 0)
            {
                _calc.WriteRange(_indexSheet, startColumn, startRow, endColumn, startRow + (_rangeLevels - 1) * (GetRowCount() - 1),
                    groupColumn1, groupFlag1, groupColumn2, groupFlag2, groupColumn3, groupFlag3);
            }

            bool grouped = false;
            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                wd = _dataCellsCollection.GetItem(i);
                if (wd.GetRangeBasement() && wd.GetFormula() == "<ONC>")
                {
                    range = _calc.GetHolder().GetWorkbook(_indexSheet).TryGetWorksheet(_rangeName);
                    startRow = range.GetInfo().StartRow;
                    endRow = range.GetInfo().EndRow;
                    startColumn = range.GetInfo().StartColumn;
                    endColumn = range.GetInfo().EndColumn;
                    InsertGroupRows(_indexSheet, startColumn, startRow, endColumn, endRow, wd.GetColumn());
                    grouped = true;
                }
            }

            if (grouped)
            {
                range = _calc.GetHolder().GetWorkbook(_indexSheet).TryGetWorksheet(_rangeName);
                startRow = range.GetInfo().StartRow;
                endRow = range.GetInfo().EndRow;
                startColumn = range.GetInfo().StartColumn;
                endColumn = range.GetInfo().EndColumn;

                WriteTotals(sheet, startRow, endRow, endRow - 1);

                sheet.Insert(startColumn, startRow, endColumn, endRow - 1);
                sheet.GetRange(startColumn, endRow).Value(StringTable.GetString(1283708441));
                for (int row = startRow; row <= endRow; row++)
                {
                    sheet.GetRange(0, row).Value(string.Empty);
                }
            }
            else
            {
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
            short gsoIndexSheet = 0;
            
	        DataCellItem wd = null;
            ComRange gsoCell2 = null;
            System.Data.DataRow dr = null;

            float XXX = 0;
            
            for (int i = 0; i < _dataCellsCollection.Count; i++)
            {
                wd = _dataCellsCollection.GetItem(i);
                gsoIndexSheet = wd.GetIndexSheet();
                
                int iwd = wd.GetColumn();
                int ivd = wd.GetRow();
                string skd = wd.GetFieldName();
                if (skd != "" && HasColumn(skd))
                {
                    dr = GetDataRow(_position);
                    gsoCell2 = _calc.GetHolder().GetWorkbook(gsoIndexSheet).GetRange(iwd, ivd);
                    if (dr.IsNull(wd.GetFieldName()))
                    {
                        gsoCell2.Value(string.Empty);
                        continue;
                    }
                    if (GetColumnType(wd.GetFieldName()) == System.Type.GetType("System.Decimal"))
                    {
                        gsoCell2.Value((decimal)dr[wd.GetFieldName()]);
                    }
                    else if (GetColumnType(wd.GetFieldName()) == System.Type.GetType("System.Int32"))
                    {
                        gsoCell2.Value((decimal)((System.Int32)dr[wd.GetFieldName()]));
                    }
                    else if (GetColumnType(wd.GetFieldName()) == System.Type.GetType("System.DateTime"))
                    {
                        gsoCell2.Value((DateTime)dr[wd.GetFieldName()]);
                    }
                    else if (GetColumnType(wd.GetFieldName()) == System.Type.GetType("System.String"))                                          
                    {
                        gsoCell2.Value(dr[wd.GetFieldName()].ToString ());
                    }
                    
                }
            }
            _report.SetProcessedCount ( _report.GetProcessedCount () + 1 );
            XXX = ((float)(_report.GetProcessedCount())) / ((float)(_report.GetTotalCount())) * 100;
            _report.RaiseProgress ((int)XXX);
        }
        /// <summary>
         /// Writes the data into the document
         /// </summary>
        public void  Write ()
        {
            if (_dataSet == null && _dataTable == null && _dataView == null) {return;}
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
       /// Assign "stop" for formering report
        /// </summary>
        public void Stop()
        {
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
                    return 1;
                }
            }
            else if (_dataView != null)
            {
                return _dataView.Count;
            }
            else
            {
                return 0;
            }
        }
    }
} 
