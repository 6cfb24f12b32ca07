/*
 * Checks that the cell collection's typed and general members act on one list. Also checks that
 * the wrappers reached from a fresh ExcelSession answer zero, empty or null when no document is
 * open.
 */
using evmebex.ooReport;
using Xunit;

public class CollectionAndWrapperTests
{
    [Fact]
    public void BothPartsOfTheCellCollectionShareOneList()
    {
        DataCellCollection cells = new DataCellCollection();
        DataCellItem first = new DataCellItem();
        first.SetRow(3);
        DataCellItem second = new DataCellItem();
        // Column sets the value that GetColumn later reads back as 7.
        second.Column(7);
        DataCellItem third = new DataCellItem();

        Assert.Equal(0, cells.Add(first));
        Assert.Equal(1, cells.AddCell(second));
        // Inserting at Count appends, so third takes index 2.
        cells.InsertCell(cells.Count, third);

        Assert.Same(first, cells[0]);
        Assert.Equal(3, cells[0].Row());
        Assert.Equal(7, cells.GetItem(1).GetColumn());
        Assert.Equal(2, cells.IndexOf(third));
        Assert.Equal(-1, cells.IndexOfCell(new DataCellItem()));

        cells.Remove(first);
        cells.RemoveData(second);
        Assert.Same(third, Assert.Single(cells));
    }

    [Fact]
    public void WrappersAnswerEmptyWhenNoDocumentIsBound()
    {
        ComApplication application = new ExcelSession().GetHolder();
        short index = 5;
        ComWorksheet sheet = new ComWorksheet();

        Assert.Equal(0, application.Count());
        Assert.Equal(string.Empty, application.GetName(0));
        Assert.Equal(0, application.IndexOfActive());
        // On a miss both ref arguments are reset: index goes from 5 to 0, and the worksheet goes
        // from a new object to null.
        Assert.False(application.TryFind("range", ref index, ref sheet));
        Assert.Equal(0, index);
        Assert.Null(sheet);
        Assert.False(application.Contains("range"));

        // GetWorkbook still returns an object here, and its sheet lookup, items and pages are all
        // empty.
        ComWorkbook workbook = application.GetWorkbook(0);
        Assert.Null(workbook.TryGetWorksheet("range"));
        Assert.Equal(0, workbook.GetItems().Count());
        Assert.Null(workbook.GetItems().LoadSettings(0));
        Assert.Equal(0, workbook.GetPages().Count());
        Assert.Null(workbook.GetPages().LoadSettings(0));
    }
}
