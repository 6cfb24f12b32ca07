/*
 * Exercises ReportBuilder and its collections with no document loaded. The tests cover source
 * binding and row counts, parameter fill and write, and the before-render and after-render events
 * of each output call. They also cover cancelling from a before-render handler and adding and
 * removing progress handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using evmebex.ooReport;
using Xunit;

public class ReportBuilderTests
{
    /// <summary>
    /// Builds a table with one string column, Name; Table(3) holds row0, row1 and row2.
    /// </summary>
    private static DataTable Table(int rows)
    {
        DataTable table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        for (int i = 0; i < rows; i++)
        {
            table.Rows.Add("row" + i);
        }
        return table;
    }

    [Fact]
    public void EachBoundSourceHoldsTheBuilderAndCountsItsRows()
    {
        ReportBuilder builder = new ReportBuilder();
        ExcelSession session = new ExcelSession();
        MeldavelDataCollection sources = new MeldavelDataCollection(builder, session);
        DataSet set = new DataSet();
        set.Tables.Add(Table(4));

        sources.Add("a", "range", set);
        sources.Add("b", "range", Table(3));
        sources.Add("c", "range", new DataView(Table(2)));
        sources.Add("d", new DataView(Table(5)));
        sources.Add("e", Table(6), 2);
        sources.Add("f", "range", (DataSet)null);

        // The counts follow the Add calls in order: the position overload counts one of six rows,
        // and a null data set counts zero.
        int[] expected = { 4, 3, 2, 5, 1, 0 };
        Assert.Equal(expected.Length, sources.Count);
        for (int i = 0; i < expected.Length; i++)
        {
            Assert.Same(builder, sources.GetItem(i).GetReport());
            Assert.Same(session, sources.GetItem(i).GetCalculator());
            Assert.Equal(expected[i], sources.GetItem(i).GetRowCount());
        }
        Assert.Equal(string.Empty, sources.GetItem(3).GetRangeName());
    }

    [Fact]
    public void ParametersAreAddedAndCleared()
    {
        ParametersCollection parameters = new ParametersCollection(new ReportBuilder(), new ExcelSession());
        parameters.Add("From", typeof(DateTime), new DateTime(2026, 1, 1));
        parameters.Add("Total", typeof(decimal), 12.5m);
        Assert.Equal(2, parameters.Count);

        // The test asserts nothing here beyond both calls returning without an exception.
        parameters.Fill();
        parameters.Write();

        parameters.Clear();
        Assert.Empty(parameters);
    }

    [Fact]
    public void OutputRunsWithNoSuiteRaiseTheirNotificationsAndEndQuietly()
    {
        ReportBuilder builder = new ReportBuilder();
        List<string> calls = new List<string>();
        builder.AddBeforeRenderHandler(delegate { calls.Add("before"); });
        builder.AddAfterRenderHandler(delegate { calls.Add("after"); });
        builder.BindDataTable("a", string.Empty, Table(2));

        builder.ShowReport();
        Assert.Equal(new[] { "before", "after" }, calls);

        builder.PreviewReport();
        builder.ExportReport();
        builder.PrintReport();
        // Each of the three later runs adds one before entry and one after entry: 2 + 3 × 2 = 6.
        Assert.Equal(6, calls.Count);
    }

    [Fact]
    public void CancelFromBeforeRenderClosesTheRunAndALaterSaveRunsAgain()
    {
        // A save on a new builder with nothing bound is expected to throw.
        Assert.ThrowsAny<Exception>(delegate { new ReportBuilder().SaveReport("out"); });

        ReportBuilder builder = new ReportBuilder();
        int after = 0;
        ReportBuilder.BeforeRenderHandler cancel = delegate(ReportBuilder sender) { sender.Cancel(); };
        builder.AddBeforeRenderHandler(cancel);
        builder.AddAfterRenderHandler(delegate { after++; });

        // Calling Cancel from inside before-render still lets the run raise after-render exactly
        // once.
        builder.ShowReport();
        Assert.Equal(1, after);

        builder.RemoveBeforeRenderHandler(cancel);
        Assert.ThrowsAny<Exception>(delegate { builder.SaveReport("out"); });
        // The save threw, yet after-render fired again and took the count from 1 to 2.
        Assert.Equal(2, after);
    }

    [Fact]
    public void ProgressReachesAddedHandlersOnly()
    {
        ReportBuilder builder = new ReportBuilder();
        List<int> seen = new List<int>();
        ReportBuilder.ProgressHandler handler = delegate(ReportBuilder sender, int index) { seen.Add(index); };

        builder.AddProgressHandler(handler);
        // RaiseProgress is public, so the handler list can be tested without a run; the 80 sent
        // after removal is not seen.
        builder.RaiseProgress(40);
        builder.RemoveProgressHandler(handler);
        builder.RaiseProgress(80);

        Assert.Equal(new[] { 40 }, seen);
    }
}
