using evmebex.Report;
using System;
using System.Collections.Generic;

namespace evmebex.ooReport
{
    [Serializable()]
    [System.Reflection.DefaultMember("Item")]
    public sealed class DataCellCollection : System.Collections.CollectionBase
    {
      public DataCellCollection() { }
      /// <summary>
      /// Throws ArgumentOutOfRangeException when index is outside 0 to Count-1.
      /// </summary>
      public DataCellItem GetItem(int index) { return (DataCellItem)this.List[index]; }
      public void SetItem(int index, DataCellItem value) { this.List[index] = value; }
      public int Add(DataCellItem value) { return this.List.Add(value); }
      public int IndexOf(DataCellItem value) { return this.List.IndexOf(value); }
      /// <summary>
      /// An index equal to Count appends at the end.
      /// </summary>
      public void Insert(int index, DataCellItem value) { this.List.Insert(index, value); }
      /// <summary>
      /// CollectionBase throws ArgumentException when the value is not in the list.
      /// </summary>
      public void Remove(MeldavelData value) { this.List.Remove(value); }
    }
}
