namespace evmebex.ooReport
{
	/// <summary>
	/// A single cell of the template: its sheet, position, text, format, bound field, formula and
	/// grouping level.
	/// </summary>
	[System.Serializable]
	public sealed class DataCellItem
	{
		private int _row;

		private int _column;

		private string _formula = string.Empty;

		private short _indexSheet;

		private string _text = string.Empty;

		private int _format;

		private string _fieldName = string.Empty;

		private int _rangeLevel;

		private bool _rangeBasement;

		public DataCellItem()
		{
		}

		public int GetRow()
		{
			return this._row;
		}

		public void SetRow(int value)
		{
			this._row = value;
		}

		public int GetColumn()
		{
			return this._column;
		}

		public void SetColumn(int value)
		{
			this._column = value;
		}

		public string GetFormula()
		{
			return this._formula;
		}

		/// <summary>
		/// Setting a formula always clears the field binding, so a cell holds either a formula or a
		/// field name, not both. Throws if value is null.
		/// </summary>
		public void SetFormula(string value)
		{
			this._fieldName = string.Empty;
			// The comparison upper-cases the input, so any letter case of a known name is stored
			// in its table spelling.
			if (StringTable.GetString(1283709008) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283709008);
			}
			if (StringTable.GetString(1283709022) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283709022);
			}
			if (StringTable.GetString(1283709034) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283709034);
			}
			if (StringTable.GetString(1283709050) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283709050);
			}
			// The first ten checks do not return. If several table entries were equal, the last
			// match would win.
			if (StringTable.GetString(1283708800) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708800);
			}
			if (StringTable.GetString(1283708814) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708814);
			}
			if (StringTable.GetString(1283708820) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708820);
			}
			if (StringTable.GetString(1283708838) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708838);
			}
			if (StringTable.GetString(1283708850) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708850);
			}
			if (StringTable.GetString(1283708863) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708863);
			}
			// From here on, a match returns at once, so later checks are skipped.
			if (StringTable.GetString(1283708869) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708869);
				return;
			}
			if (StringTable.GetString(1283708996) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708996);
				return;
			}
			if (StringTable.GetString(1283708969) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708969);
				return;
			}
			if (StringTable.GetString(1283708980) == value.ToUpper())
			{
				this._formula = StringTable.GetString(1283708980);
				return;
			}
			// Reached when none of the last four names match. It also overwrites any earlier match
			// from the first ten checks with the raw value.
			this._formula = value;
		}

		public short GetIndexSheet()
		{
			return this._indexSheet;
		}

		public void SetIndexSheet(short value)
		{
			this._indexSheet = value;
		}

		public string GetText()
		{
			return this._text;
		}

		public void SetText(string value)
		{
			this._text = value;
		}

		public int GetFormat()
		{
			return this._format;
		}

		public void SetFormat(int value)
		{
			this._format = value;
		}

		public string GetFieldName()
		{
			return this._fieldName;
		}

		public void SetFieldName(string value)
		{
			this._fieldName = value;
		}

		public int GetRangeLevel()
		{
			return this._rangeLevel;
		}

		public void SetRangeLevel(int value)
		{
			this._rangeLevel = value;
		}

		public bool GetRangeBasement()
		{
			return this._rangeBasement;
		}

		public void SetRangeBasement(bool value)
		{
			this._rangeBasement = value;
		}
	}
}
