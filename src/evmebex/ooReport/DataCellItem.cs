using System;
namespace evmebex.ooReport
{

  /// <summary>
  /// Represents a data cell whose value is calculated when the report is generated
  /// </summary>
  [Serializable]
  // ReSharper disable once InconsistentNaming
  public sealed partial class DataCellItem
  {
    /// <summary>
    /// The class is [Serializable], so renaming or retyping these fields changes the form that
    /// binary serialization writes and reads back.
    /// </summary>
    private int _row;
    private int _column;
    /// <summary>
    /// The sheet index is a short, unlike row and column, which are int.
    /// </summary>
    private short _indexSheet;
    /// <summary>
    /// Strings start empty rather than null, so the getters return a non-null value before any
    /// setter has run.
    /// </summary>
    private string _formula = string.Empty;
    private string _text = string.Empty;
    private int _format;
    private string _fieldName = string.Empty;
    private int _rangeLevel;
    private bool _rangeBasement;

    /// <summary>
    /// Semplice costruttore vuoto
    /// </summary>
    public DataCellItem()
    {

    }

    /// <summary>
    /// Ottiene un valore intero che indica la riga della cella dati
    /// </summary>
    public int GetRow()
    {
      return _row;
    }

    /// <summary>
    /// Imposta un valore intero che indica la riga della cella dati
    /// </summary>
    /// <param name="value"></param>
    public void SetRow(int value)
    {
      _row = value;
    }

    /// <summary>
    /// Ottiene un valore intero che indica la colonna della cella dati
    /// </summary>
    public int GetColumn()
    {
      return _column;
    }

    /// <summary>
    /// Imposta un valore intero che indica la colonna della cella dati
    /// </summary>
    /// <param name="value"></param>
    public void SetColumn(int value)
    {
      _column = value;
    }


    /// <summary>
    /// Ottiene la formula che genera il valore per la cella dati
    /// </summary>
    public string GetFormula()
    {
      return _formula;
    }

    /// <summary>
    /// Imposta la formula necessaria a determinare il valore per la cella dati.
    /// </summary>
    /// <param name="value"></param>
    public void SetFormula(string value)
    {
      // Setting a formula always clears the bound field name. SetFieldName does not clear the
      // formula, so the order of the two calls matters.
      _fieldName = string.Empty;

      // Matching upper-cases the caller's value with the current culture, so keywords match
      // whatever their case, and a match returns at once with the table's spelling. A null value
      // throws here before anything is stored.
      if (LookupStrings.GetString(626086493) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086493);
        return;
      }

      if (LookupStrings.GetString(626086487) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086487);
        return;
      }
      
	  if (LookupStrings.GetString(626086467) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086467);
        return;
      }
      
	  if (LookupStrings.GetString(626086451) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086451);
        return;
      }
      
	  if (LookupStrings.GetString(626086445) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086445);
        return;
      }
      
	  if (LookupStrings.GetString(626086439) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086439);
        return;
      }
      
	  if (LookupStrings.GetString(626086417) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086417);
        return;
      }
      
	  if (LookupStrings.GetString(626086415) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086415);
        return;
      }
      
	  if (LookupStrings.GetString(626086651) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086651);
        return;
      }
      
	  if (LookupStrings.GetString(626086646) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086646);
        return;
      }
      
	  if (LookupStrings.GetString(626086624) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086624);
        return;
      }
      
	  if (LookupStrings.GetString(626086497) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086497);
        return;
      }
      
	  if (LookupStrings.GetString(626086788) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086788);
        return;
      }
      
	  if (LookupStrings.GetString(626086513) == value.ToUpper())
      {
        _formula = LookupStrings.GetString(626086513);
        return;
      }

      // Any value that matches no keyword is stored exactly as given, including its case and any
      // surrounding spaces.
      _formula = value;
    }

    /// <summary>
    /// Ottiene un valore intero che rappresenta l'indice del foglio in cui si trova la cella dati
    /// </summary>
    public short GetIndexSheet()
    {
      return _indexSheet;
    }

    /// <summary>
    /// Imposta un valore intero che rappresenta l'indice del foglio in cui si trova la cella dati
    /// </summary>
    /// <param name="value"></param>
    public void SetIndexSheet(short value)
    {
      _indexSheet = value;
    }

    /// <summary>
    /// ottiene una stringa contenente il valore iniziale di testo della cella dati
    /// </summary>
    public string GetText()
    {
      return _text;
    }

    /// <summary>
    /// Imposta una strnga contenente il valore iniziale di testo della cella datil
    /// </summary>
    /// <param name="value"></param>
    public void SetText(string value)
    {
      _text = value;
    }

    /// <summary>
    /// Ottiene un intero contenente il formato della ella dati
    /// </summary>
    public int GetFormat()
    {
      return _format;
    }

    /// <summary>
    /// Imposta un intero contenente il formato della cella dati
    /// </summary>
    /// <param name="value"></param>
    public void SetFormat(int value)
    {
      _format = value;
    }

    /// <summary>
    /// Ottiene la stringa contenente il nome del campo associato alla cella dati
    /// </summary>
    public string GetFieldName()
    {
      return _fieldName;
    }

    /// <summary>
    /// Imposta la stringa contenente il nome del campo associato alla cella dati
    /// </summary>
    /// <param name="value"></param>
    public void SetFieldName(string value)
    {
      _fieldName = value;
    }

    /// <summary>
    /// Ottiene il livello di estensione della cella dati
    /// </summary>
    /// <returns></returns>
    public int GetRangeLevel()
    {
      return _rangeLevel;
    }

    /// <summary>
    /// Imposta il livello di estensione della cella dati
    /// </summary>
    /// <param name="value"></param>
    public void SetRangeLevel(int value)
    {
      // The value is stored as given, with no range check, so zero and negative levels are
      // accepted.
      _rangeLevel = value;
    }

    /// <summary>
    /// Ottiene un valore booleano che indica se la cella può estendere la sua riga
    /// </summary>
    /// <returns></returns>
    public bool GetRangeBasement()
    {
      return _rangeBasement;
    }

    /// <summary>
    /// Imposta un valore booleno che indica se la cella può estendere la sua riga
    /// </summary>
    /// <param name="value"></param>
    public void SetRangeBasement(bool value)
    {
      _rangeBasement = value;
    }
  }
}
