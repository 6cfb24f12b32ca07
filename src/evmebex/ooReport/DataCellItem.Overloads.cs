using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace evmebex.ooReport
{
    /// <summary>
    /// Typed wrapper over CollectionBase. The indexer casts, so an entry that is not a DataCellItem
    /// throws InvalidCastException when read.
    /// </summary>
    public sealed partial class DataCellCollection
    {
        public DataCellItem this[int index]
        {
            get {
                return (DataCellItem)(this.List[index]);
            }
            set {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Returns the position the cell was stored at. Duplicates are kept as separate entries.
        /// </summary>
        public int AddCell( DataCellItem value)
        {
            return this.List.Add(value);
        }

        /// <summary>
        /// Compares with Equals, which DataCellItem does not override, so only the same instance is
        /// found. Returns -1 when it is absent.
        /// </summary>
        public int IndexOfCell(DataCellItem value)
        {
            return this.List.IndexOf(value);
        }

        public void InsertCell(int index, DataCellItem value)
        {
            this.List.Insert(index, value);
        }

        public void RemoveData(DataCellItem value)
        {
            this.List.Remove(value);
        }
    }
    

    /// <summary>
    /// Accessors are paired methods, not properties. The overload with no argument reads and the
    /// overload with one argument writes.
    /// </summary>
    public sealed partial class DataCellItem
    {
        public int Row()
        {
            return _row;
        }
        public void Row(int RowVal)
        {
            _row = RowVal;
        }

        public int Column()
        {
            return _column;
        }
        public void Column(int ColumnVal)
        {
            _column = ColumnVal;
        }

        public string Formula()
        {
            return _formula;
        }
        public void Formula(string FormulaVal)
        {
            // Setting a formula always clears FieldName, so assign FieldName after Formula. A null
            // FormulaVal throws at ToUpper.
            _fieldName = string.Empty;
            // Keywords match whatever casing the caller uses; each match stores the upper-case
            // keyword and returns before the plain assignment at the end.
            if (Constants.vbTop == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbTop;
                return;
            }
            if (Constants.vbRight == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbRight;
                return;
            }
            if (Constants.vbLeft == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbLeft;
                return;
            }
            if (Constants.vbHLine == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbHLine;
                return;
            }
            if (Constants.vbVLine == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbVLine;
                return;
            }
            if (Constants.vbFullBox == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbFullBox;
                return;
            }
            if (Constants.vbBottom == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbBottom;
                return;
            }
            if (Constants.vbframe == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbframe;
                return;
            }
            if (Constants.lfPage == (FormulaVal.ToUpper()))
            {
                _formula = Constants.lfPage;
                return;
            }
            if (LookupStrings.GetString(2039269743) == (FormulaVal.ToUpper()))
            {
                _formula = LookupStrings.GetString(2039269743);
                return;
            }
            if (Constants.lfPageTop == (FormulaVal.ToUpper()))
            {
                _formula = Constants.lfPageTop;
                return;
            }

            if (Constants.vbMask == (FormulaVal.ToUpper()))
            {
                _formula = Constants.vbMask;
                return;
            }

            if ("USER_NAME()" == (FormulaVal.ToUpper()))
            {
                _formula = "USER_NAME()";
                return;
            }

            if ("WORKFLOW_ID()" == (FormulaVal.ToUpper()))
            {
                _formula = "WORKFLOW_ID()";
                return;
            }
            // Text that matches no keyword is stored unchanged.
            _formula = FormulaVal;
        }

        public short IndexSheet()
        {
            return _indexSheet;
        }
        public void IndexSheet(short IndexSheetVal)
        {
            _indexSheet = IndexSheetVal;
        }

        public string Text()
        {
            return _text;
        }
        public void Text(string TextVal)
        {
            _text = TextVal;
        }

        public int Format()
        {
            return _format;
        }
        public void Format(int FormatVal)
        {
            _format = FormatVal;
        }

        public string FieldName()
        {
            return _fieldName;
        }
        public void FieldName(string FieldNameVal)
        {
            _fieldName = FieldNameVal;
        }

        public int RangeLevel()
        {
            return _rangeLevel;
        }
        public void RangeLevel(int RangeLevelVal)
        {
            _rangeLevel = RangeLevelVal;
        }

        public bool RangeBasement()
        {
            return _rangeBasement;
        }
        public void RangeBasement(bool RangeBasementVal)
        {
            _rangeBasement = RangeBasementVal;
        }
    }
}
