/*
 * Serializable list of DataCellItem built on CollectionBase, with each member forwarding to List,
 * so bounds checks and change hooks come from CollectionBase.
 */
namespace evmebex.ooReport
{
	[System.Serializable]
	public sealed partial class DataCellCollection : System.Collections.CollectionBase
	{
		public DataCellCollection()
		{
		}

		public DataCellItem GetItem(int index)
		{
			// The cast throws if an item of another type was added through the non-generic IList
			// interface.
			return (DataCellItem)this.List[index];
		}

		public void SetItem(int index, DataCellItem item)
		{
			this.List[index] = item;
		}

		public int Add(DataCellItem item)
		{
			return this.List.Add(item);
		}

		public int IndexOf(DataCellItem item)
		{
			return this.List.IndexOf(item);
		}

		public void Insert(int index, DataCellItem item)
		{
			this.List.Insert(index, item);
		}

		public void Remove(DataCellItem item)
		{
			this.List.Remove(item);
		}
	}
}
