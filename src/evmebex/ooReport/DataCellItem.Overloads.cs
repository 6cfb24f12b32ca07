/*
 * Exposes a report cell's position, formula, sheet index, text, format, field name, range level
 * and basement flag as pairs of overloads. The parameterless overload reads a private field and
 * the one-argument overload overwrites it. Only the Formula setter does more: it clears the field
 * name and stores recognized keywords in their upper-case form. A caller who wants both a formula
 * and a field name must therefore set FieldName after Formula.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace evmebex.ooReport
{
    public sealed partial class DataCellItem
    {
        public int Row()
        {
            return _row;
        }
        /// <summary>
        /// Like every setter here except Formula, it stores the value with no range check.
        /// </summary>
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
            // Runs before any comparison, so every call wipes the field name, keyword or not. Even
            // a null FormulaVal, which throws at the first ToUpper, has already cleared it.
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
            // Unlike the others, this keyword comes from LookupStrings, not Constants, and is
            // fetched again for the stored value.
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

            // Function-style keywords are matched with their parentheses, so "user_name()" is
            // stored as "USER_NAME()", but "user_name" falls through unchanged.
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
            // Anything unrecognized keeps its original casing.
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
