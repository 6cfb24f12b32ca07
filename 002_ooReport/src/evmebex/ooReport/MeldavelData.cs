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
             object sheetObject = null;
             object contentCells = null;
             object cells = null;
             object cellsEnu = null;
             object cellAll = null;
             Cell gsoCell1 = new Cell();
             string s = string.Empty;

             for (short si = 0; si < _calc.GetHolder().kg(); si++)
             {
                 sheetObject = _calc.GetHolder().kk(si).cc();
                 contentCells = sheetObject.GetType().InvokeMember(StringTable.GetString(1283709118), BindingFlags.InvokeMethod, null, sheetObject, new object[] { 16 });
                 cells = contentCells.GetType().InvokeMember(StringTable.GetString(1283709142), BindingFlags.InvokeMethod, null, contentCells, null);
                 cellsEnu = cells.GetType().InvokeMember("createEnumeration", BindingFlags.InvokeMethod, null, cells, null);
                 while ((bool)cellsEnu.GetType().InvokeMember("hasMoreElements", BindingFlags.InvokeMethod, null, cellsEnu, null))
                 {
                     cellAll = cellsEnu.GetType().InvokeMember("nextElement", BindingFlags.InvokeMethod, null, cellsEnu, null);
                     gsoCell1.bt(cellAll);
                     gsoCell1.br(sheetObject);
                     gsoCell1.bq(_calc.GetHolder().kk(si).cb());

                     s = gsoCell1.bk().ToLower();
                     if (s.IndexOf("<" + _aliasName.ToLower()) != -1)
                     {
                         DataCellItem dataCellItem1 = new DataCellItem();
                         Bounds adrItem = gsoCell1.jw();
                         dataCellItem1.SetColumn(adrItem.ah);
                         dataCellItem1.SetRow(adrItem.ai);
                         dataCellItem1.SetFormula(s);
                         dataCellItem1.SetFieldName(s.Substring(s.IndexOf('_') + 1));
                         dataCellItem1.SetIndexSheet(adrItem.ag);
                         _dataCellsCollection.Add(dataCellItem1);
                     }
                 }
             }
         }


         //Collects the cells of the named range (DataSet with range)
         public void LoadRangeCells()
         {
             Range gsoRange1 = new Range();
             if (_calc.GetHolder().cf(_rangeName, ref _indexSheet, ref gsoRange1))
             {
                 int indexY  = gsoRange1.jw().ai;
                 int indexY2 = gsoRange1.jw().ak;
                 int indexX  = gsoRange1.jw().ah;
                 int indexX2 = gsoRange1.jw().aj;

                 _rangeLevels = indexY2 - indexY + 1; //кількість рядків з даними

                 for (int iy = indexY; iy <= indexY2; iy++)
                 {
                     for (int ix = indexX; ix <= indexX2; ix++)
                     {
                         Cell cell = _calc.GetHolder().kk(_indexSheet).cb(ix, iy);
                         if (cell != null)
                         {
                             if (cell.jr() != string.Empty || cell.bk() != string.Empty)
                             {
                                 DataCellItem dataCellItem1 = new DataCellItem();
                                 dataCellItem1.SetRow(iy);
                                 dataCellItem1.SetColumn(ix);
                                 dataCellItem1.SetFormat(cell.jx());
                                 string s1 = string.Empty;
                                 string sV = cell.jr();
                                 string sF = string.Empty;
                                 if (cell.bk().ToUpper().IndexOf("<" + _aliasName.ToUpper()) != -1)
                                 {
                                     s1 = cell.bk().Substring(cell.bk().IndexOf('_') + 1);
                                     sV = string.Empty;
                                     sF = cell.bk();
                                 }
                                 else if (cell.bk().IndexOf("<") != -1)
                                 {
                                     s1 = string.Empty;
                                     sV = string.Empty;
                                     sF = cell.bk();
                                 }
                                 else if (IsRangeMarker(cell.jr().ToUpper()))
                                 {
                                     s1 = string.Empty;
                                     sV = string.Empty;
                                     sF = cell.jr().ToUpper();
                                 }

                                 dataCellItem1.SetText(sV);
                                 dataCellItem1.SetFormula(sF);
                                 dataCellItem1.SetFieldName(s1);
                                 dataCellItem1.SetRangeLevel(indexY - indexY2 + 1);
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
            if (formula == "<FORMULA>") return "=";
            return null;
        }


        private void SetGroupFormulas (short indSheet, int start_in_row, int startX, int finishX, int finishY, int indexOffset)
        /*
         * It is used to create formulas in ranges like <sum>, <avg>, <max>, <count> 
         * */
        {
             Sheet gsoSheet1 = null;
             DataCellItem wd = null;
             gsoSheet1 = _calc.GetHolder().kk(indSheet);

             for (int i = 0; i < _dataCellsCollection.Count; i++)
             {
                 wd = _dataCellsCollection.GetItem(i);
                 if (wd.GetRangeBasement())  //step 2 - is it for setting Formula - subtotal at last level and at level
                 {
                     Cell  gsoCell2;
                     Cell k2, k3, k4, k5, k6, k7, k8, k9, k10, k11, k12;
                    
                     if (wd.GetFormula() == "<SUM>")
                     {
                         gsoCell2 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = gsoCell2;
                         string[] nnxz35 = new string[7];
                         nnxz35[0] = "=SUM(";
                         nnxz35[1] = GetColumnLetter(wd.GetColumn());
                         nnxz35[2] = (startX + 1).ToString();
                         nnxz35[3] = ":";
                         nnxz35[4] = GetColumnLetter(wd.GetColumn());
                         nnxz35[5] = (finishY + 1).ToString();
                         nnxz35[6] = ")";
                         nn.bk(string.Concat(nnxz35));
                     }
                     else if (wd.GetFormula() == "<AVG>")
                     {
                         k2 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k2;
                         string[] nnxz36 = new string[7];
                         nnxz36[0] = "=AVERAGE(";
                         nnxz36[1] = GetColumnLetter(wd.GetColumn());
                         nnxz36[2] = (startX + 1).ToString();
                         nnxz36[3] = ":";
                         nnxz36[4] = GetColumnLetter(wd.GetColumn());
                         nnxz36[5] = (finishY + 1).ToString();
                         nnxz36[6] = ")";
                         nn.bk(string.Concat(nnxz36));
                     }
                     else if (wd.GetFormula() == "<MAX>")
                     {
                         k3 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k3;
                         string[] nnxz37 = new string[7];
                         nnxz37[0] = "=MAX(";
                         nnxz37[1] = GetColumnLetter(wd.GetColumn());
                         nnxz37[2] = (startX + 1).ToString();
                         nnxz37[3] = ":";
                         nnxz37[4] = GetColumnLetter(wd.GetColumn());
                         nnxz37[5] = (finishY + 1).ToString();
                         nnxz37[6] = ")";
                         nn.bk(string.Concat(nnxz37));
                     }
                     else if (wd.GetFormula() == "<MIN>")
                     {
                         k4 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k4;
                         string[] nnxz38 = new string[7];
                         nnxz38[0] = "=MIN(";
                         nnxz38[1] = GetColumnLetter(wd.GetColumn());
                         nnxz38[2] = (startX + 1).ToString();
                         nnxz38[3] = ":";
                         nnxz38[4] = GetColumnLetter(wd.GetColumn());
                         nnxz38[5] = (finishY + 1).ToString();
                         nnxz38[6] = ")";
                         nn.bk(string.Concat(nnxz38));
                     }
                     else if (wd.GetFormula() == "<COUNT>")
                     {
                         k5 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k5;
                         string[] nnxz39 = new string[7];
                         nnxz39[0] = "=COUNT(";
                         nnxz39[1] = GetColumnLetter(wd.GetColumn());
                         nnxz39[2] = (startX + 1).ToString();
                         nnxz39[3] = ":";
                         nnxz39[4] = GetColumnLetter(wd.GetColumn());
                         nnxz39[5] = (finishY + 1).ToString();
                         nnxz39[6] = ")";
                         nn.bk(string.Concat(nnxz39));
                     }
                     else if (wd.GetFormula() == "<START_SUM>")
                     {
                         k6 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k6;
                         string[] nnxz40 = new string[7];
                         nnxz40[0] = "=SUM(";
                         nnxz40[1] = GetColumnLetter(wd.GetColumn());
                         nnxz40[2] = (startX + 1).ToString();
                         nnxz40[3] = ":";
                         nnxz40[4] = GetColumnLetter(wd.GetColumn());
                         nnxz40[5] = (finishY + 1).ToString();
                         nnxz40[6] = ")";
                         nn.bk(string.Concat(nnxz40));
                     }
                     else if (wd.GetFormula() == "<START_AVG>")
                     {
                         k7 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k7;
                         string[] nnxz41 = new string[7];
                         nnxz41[0] = "=AVERAGE(";
                         nnxz41[1] = GetColumnLetter(wd.GetColumn());
                         nnxz41[2] = (startX + 1).ToString();
                         nnxz41[3] = ":";
                         nnxz41[4] = GetColumnLetter(wd.GetColumn());
                         nnxz41[5] = (finishY + 1).ToString();
                         nnxz41[6] = ")";
                         nn.bk(string.Concat(nnxz41));
                     }
                     else if (wd.GetFormula() == "<START_MAX>")
                     {
                         k8 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k8;
                         string[] nnxz42 = new string[7];
                         nnxz42[0] = "=MAX(";
                         nnxz42[1] = GetColumnLetter(wd.GetColumn());
                         nnxz42[2] = (startX + 1).ToString();
                         nnxz42[3] = ":";
                         nnxz42[4] = GetColumnLetter(wd.GetColumn());
                         nnxz42[5] = (finishY + 1).ToString();
                         nnxz42[6] = ")";
                         nn.bk(string.Concat(nnxz42));
                     }
                     else if (wd.GetFormula() == "<START_MIN>")
                     {
                         k9 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k9;
                         string[] nnxz43 = new string[7];
                         nnxz43[0] = "=MIN(";
                         nnxz43[1] = GetColumnLetter(wd.GetColumn());
                         nnxz43[2] = (startX + 1).ToString();
                         nnxz43[3] = ":";
                         nnxz43[4] = GetColumnLetter(wd.GetColumn());
                         nnxz43[5] = (finishY + 1).ToString();
                         nnxz43[6] = ")";
                         nn.bk(string.Concat(nnxz43));
                     }
                     else if (wd.GetFormula() == "<START_COUNT>")
                     {
                         k10 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k10;
                         string[] nnxz44 = new string[7];
                         nnxz44[0] = "=COUNT(";
                         nnxz44[1] = GetColumnLetter(wd.GetColumn());
                         nnxz44[2] = (startX + 1).ToString();
                         nnxz44[3] = ":";
                         nnxz44[4] = GetColumnLetter(wd.GetColumn());
                         nnxz44[5] = (finishY + 1).ToString();
                         nnxz44[6] = ")";
                         nn.bk(string.Concat(nnxz44));
                     }
                     else if (wd.GetFormula() == "<FORMULA>")
                     {
                         k11 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         Cell nn = k11;
                         string[] nnxz45 = new string[7];
                         nnxz45[0] = "=";
                         nnxz45[1] = GetColumnLetter(wd.GetColumn());
                         nnxz45[2] = (startX + 1).ToString();
                         nnxz45[3] = ":";
                         nnxz45[4] = GetColumnLetter(wd.GetColumn());
                         nnxz45[5] = (finishY + 1).ToString();
                         nnxz45[6] = ")";
                         nn.bk(string.Concat(nnxz45));
                     }
                     else if (wd.GetFormula() == StringTable.GetString(1283708969) || wd.GetFormula() == StringTable.GetString(1283708980))
                     {
                         k12 = gsoSheet1.cb(wd.GetColumn(), indexOffset);
                         k12.bk(string.Empty);
                     }
                 }
             }
         }


         private void InsertGroupRows (short indSheet, int start_in_row, int startX, int finishX, int finishY, int indexGroup)
         {
             Sheet gsoSheet1 = null;
             Range gsoRange1 = null;

             string gName = string.Empty;
             int indY = 0, indYend = 0, count = 0;

             gsoSheet1 = _calc.GetHolder().kk(indSheet);
             gName = gsoSheet1.cb(indexGroup, startX).jr ();

             indY = startX;
             indYend = startX;
             count = 0;
             for (; indY <= finishY + count; indY++)
             {               
                 
                 if (gName != gsoSheet1.cb(indexGroup, indY).jr())
                 {                 
                     gsoSheet1.kb().bh (indY, 1);
                     count = count + 1;
                     //новий рядок з розрахунками - <onc> для групи
                     gsoRange1 = gsoSheet1.cb(start_in_row, finishY + count, finishX, finishY + count);
                     gsoRange1.bq(indSheet, start_in_row, indY);
                     gsoSheet1.cb(0, indY).bj ("x");
                     gsoSheet1.ke(start_in_row, indYend, finishX, indY - 1);
                     
                     string ss = gsoSheet1.cb(indexGroup, indY-1).jr () +" Group" ;
                     gsoSheet1.cb(indexGroup, indY).bj (ss);

                     SetGroupFormulas(indSheet, start_in_row, indYend, finishX, indY-1, indY );
                     

                     //очищаємо всі <onc> в групі
                     for (int i = start_in_row; i <= finishX; i++)
                     {
                         if (gsoSheet1.cb(i, indY).bk().ToUpper() == "<ONC>") { gsoSheet1.cb(i, indY).bj (""); }
                     }

                     for (; gsoSheet1.cb(0, indY).jr() == "x"; indY++)
                     {
                     }
                     gName = gsoSheet1.cb(indexGroup, indY).jr();
                     indYend = indY;
                 }                 
             }
         }


        private void WriteValue(Cell cell, DataRow dr, string fieldName)
        {
            if (GetColumnType(fieldName) == System.Type.GetType("System.Decimal"))
            {
                cell.bj((decimal)dr[fieldName]);
            }
            else if (GetColumnType(fieldName) == System.Type.GetType("System.Int32"))
            {
                cell.bj((decimal)((System.Int32)dr[fieldName]));
            }
            else if (GetColumnType(fieldName) == System.Type.GetType("System.DateTime"))
            {
                cell.bj((DateTime)dr[fieldName]);
            }
            else if (GetColumnType(fieldName) == System.Type.GetType("System.String"))
            {
                cell.bj(dr[fieldName].ToString());
            }
        }


        private void WriteTotals(Sheet sheet, int startRow, int totalRow, int lastRow)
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
                    sheet.cc(wd.GetColumn(), totalRow).bk(string.Empty);
                    sheet.cc(wd.GetColumn(), totalRow).bj(string.Empty);
                }
                else if (prefix != null)
                {
                    string letter = GetColumnLetter(wd.GetColumn());
                    sheet.cc(wd.GetColumn(), totalRow).bk(prefix + letter + (startRow + 1).ToString() + ":" + letter + lastRow.ToString() + ")");
                }
            }
        }


        private void WriteRangeData()
        {
            DataCellItem wd = null;
            Cell cell = null;
            DataRow dr = null;
            float progress = 0;

            Sheet sheet = _calc.GetHolder().kk(_indexSheet);
            Range range = _calc.GetHolder().kk(_indexSheet).kc(_rangeName);
            int startRow = range.jw().ai;
            int endRow = range.jw().ak;
            int startColumn = range.jw().ah;
            int endColumn = range.jw().aj;

            sheet.kb().bh(endRow, (GetRowCount() - 1) * (endRow - startRow));

            for (int rowIndex = 0; rowIndex < GetRowCount(); rowIndex++)
            {
                int offset = (_rangeLevels - 1) * rowIndex;
                if (rowIndex != GetRowCount() - 1)
                {
                    range = sheet.cb(startColumn, startRow + offset, endColumn, endRow + offset - 1);
                    range.bq(_indexSheet, startColumn, startRow + offset + (_rangeLevels - 1));
                }

                for (int i = 0; i < _dataCellsCollection.Count; i++)
                {
                    wd = _dataCellsCollection.GetItem(i);
                    if (!wd.GetRangeBasement())
                    {
                        cell = sheet.cb(wd.GetColumn(), wd.GetRow() + offset);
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
                    range = _calc.GetHolder().kk(_indexSheet).kc(_rangeName);
                    startRow = range.jw().ai;
                    endRow = range.jw().ak;
                    startColumn = range.jw().ah;
                    endColumn = range.jw().aj;
                    InsertGroupRows(_indexSheet, startColumn, startRow, endColumn, endRow, wd.GetColumn());
                    grouped = true;
                }
            }

            if (grouped)
            {
                range = _calc.GetHolder().kk(_indexSheet).kc(_rangeName);
                startRow = range.jw().ai;
                endRow = range.jw().ak;
                startColumn = range.jw().ah;
                endColumn = range.jw().aj;

                WriteTotals(sheet, startRow, endRow, endRow - 1);

                sheet.ke(startColumn, startRow, endColumn, endRow - 1);
                sheet.cb(startColumn, endRow).bj(StringTable.GetString(1283708441));
                for (int row = startRow; row <= endRow; row++)
                {
                    sheet.cb(0, row).bj(string.Empty);
                }
            }
            else
            {
                _calc.GetHolder().cf(_rangeName, ref _indexSheet, ref range);
                startRow = range.jw().ai;
                endRow = range.jw().ak;
                startColumn = range.jw().ah;
                endColumn = range.jw().aj;

                WriteTotals(sheet, startRow, endRow, endRow);
            }
        }


        private void WriteSingleRow()
        {
            short gsoIndexSheet = 0;
            
	        DataCellItem wd = null;
            Cell gsoCell2 = null;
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
                    gsoCell2 = _calc.GetHolder().kk(gsoIndexSheet).cb(iwd, ivd);
                    if (GetColumnType(wd.GetFieldName()) == System.Type.GetType("System.Decimal"))
                    {
                        gsoCell2.bj((decimal)dr[wd.GetFieldName()]);
                    }
                    else if (GetColumnType(wd.GetFieldName()) == System.Type.GetType("System.Int32"))
                    {
                        gsoCell2.bj((decimal)((System.Int32)dr[wd.GetFieldName()]));
                    }
                    else if (GetColumnType(wd.GetFieldName()) == System.Type.GetType("System.DateTime"))
                    {
                        gsoCell2.bj((DateTime)dr[wd.GetFieldName()]);
                    }
                    else if (GetColumnType(wd.GetFieldName()) == System.Type.GetType("System.String"))                                          
                    {
                        gsoCell2.bj(dr[wd.GetFieldName()].ToString ());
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
