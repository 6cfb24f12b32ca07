/*
 * Gives the cell list typed access: each member passes straight to this.List, so items reached
 * here and through the class's other members share one index order.
 */
namespace evmebex.ooReport
{
    public sealed partial class DataCellCollection
    {
        public DataCellItem this[int index]
        {
            get {
                // An entry that is not a DataCellItem makes this cast throw.
                return (DataCellItem)(this.List[index]);
            }
            set {
                this.List[index] = value;
            }
        }

        public int AddCell( DataCellItem value)
        {
            return this.List.Add(value);
        }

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
}
