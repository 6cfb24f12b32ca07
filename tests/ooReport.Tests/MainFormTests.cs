/*
 * Writes a one-table data set to a temporary file, fills the data and alias boxes of a shown
 * MainForm, clicks Show and checks that the window is still open. The template, range and output
 * boxes stay empty.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

public class MainFormTests
{
    [Fact]
    public void ShowWithADataFileAndAliasCompletesAndLeavesTheWindowOpen()
    {
        DataSet data = new DataSet();
        data.Tables.Add("Orders").Columns.Add("Name", typeof(string));
        data.Tables[0].Rows.Add("first");
        string path = Path.GetTempFileName();
        // The schema is written so that ReadXml in Prepare rebuilds the Orders table with its
        // string column.
        data.WriteXml(path, XmlWriteMode.WriteSchema);

        using (MainForm form = new MainForm())
        {
            // Showing the form matters because PerformClick raises Click only when the button can
            // be selected, which needs it to be visible.
            form.Show();
            foreach (string name in new[] { "templateText", "dataText", "aliasText", "rangeText", "outputText" })
            {
                Assert.IsType<TextBox>(form.Controls[name]);
            }
            foreach (string name in new[] { "designButton", "showButton", "saveButton", "pdfButton", "printButton", "previewButton", "cancelButton" })
            {
                Assert.IsType<Button>(form.Controls[name]);
            }

            form.Controls["dataText"].Text = path;
            form.Controls["aliasText"].Text = "Orders";
            ((Button)form.Controls["showButton"]).PerformClick();
            Application.DoEvents();

            Assert.True(form.Visible);
            Assert.False(form.IsDisposed);
        }
        File.Delete(path);
    }
}
