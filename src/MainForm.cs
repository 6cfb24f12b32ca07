/*
 * Lays out five captioned text boxes, seven buttons and a progress bar in code, and sends each
 * button to one call on a single ReportBuilder. Every button except Cancel first runs Prepare,
 * which loads the data file, names the template, rebinds the data set and resets the bar, so each
 * run starts from the current box contents. Progress events from the builder clamp the bar and
 * pump window messages, which is how a Cancel click can reach the builder while a run is still
 * going.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The program's window. It holds one ReportBuilder and runs it on a template and a DataSet
/// saved as XML with its schema.
/// </summary>
public sealed class MainForm : Form
{
    private IContainer components;
    private ReportBuilder _builder;
    private TextBox _templateText;
    private TextBox _dataText;
    private TextBox _aliasText;
    private TextBox _rangeText;
    private TextBox _outputText;
    private ProgressBar _progress;

    public MainForm()
    {
        // Adding the builder to this container means that disposing the form also disposes the
        // builder.
        this.components = new Container();
        this._builder = new ReportBuilder();
        this.components.Add(this._builder);
        this._builder.AddProgressHandler(this.OnProgress);

        this.Text = "Report";
        this.ClientSize = new Size(584, 236);
        // Rows sit 30 pixels apart, with each label 3 pixels lower than its box; row 4 puts the
        // label at 135 and the box at 132, above the buttons at 166.
        this._templateText = this.AddInput("templateText", "Template file", 0);
        this._dataText = this.AddInput("dataText", "Data file", 1);
        this._aliasText = this.AddInput("aliasText", "Alias", 2);
        this._rangeText = this.AddInput("rangeText", "Range name", 3);
        this._outputText = this.AddInput("outputText", "Output file", 4);
        this.AddButton("designButton", "Design", 0, delegate { this.Prepare(); this._builder.PreviewReport(); });
        this.AddButton("showButton", "Show", 1, delegate { this.Prepare(); this._builder.ShowReport(); });
        this.AddButton("saveButton", "Save", 2, delegate { this.Prepare(); this._builder.SaveReport(this._outputText.Text); });
        this.AddButton("pdfButton", "PDF", 3, delegate { this.Prepare(); this._builder.PrintReportTo(this._outputText.Text); });
        // Here the Print button runs ExportReport and the Preview button runs PrintReport, while
        // Design at column 0 runs PreviewReport.
        this.AddButton("printButton", "Print", 4, delegate { this.Prepare(); this._builder.ExportReport(); });
        this.AddButton("previewButton", "Preview", 5, delegate { this.Prepare(); this._builder.PrintReport(); });
        this.AddButton("cancelButton", "Cancel", 6, delegate { this._builder.Cancel(); });
        this._progress = new ProgressBar();
        this._progress.Name = "progress";
        this._progress.SetBounds(12, 204, 560, 20);
        this.Controls.Add(this._progress);
    }

    private TextBox AddInput(string name, string caption, int row)
    {
        Label label = new Label();
        label.Text = caption;
        label.SetBounds(12, 15 + row * 30, 90, 20);
        TextBox input = new TextBox();
        input.Name = name;
        input.SetBounds(110, 12 + row * 30, 462, 20);
        this.Controls.Add(label);
        this.Controls.Add(input);
        return input;
    }

    private void AddButton(string name, string caption, int column, EventHandler click)
    {
        Button button = new Button();
        button.Name = name;
        button.Text = caption;
        // Column 6 starts at x 492 and ends at 567, inside the 584-pixel client width.
        button.SetBounds(12 + column * 80, 166, 75, 26);
        button.Click += click;
        this.Controls.Add(button);
    }

    /// <summary>
    /// Runs before each report: the template is named and the data file is bound anew.
    /// </summary>
    private void Prepare()
    {
        DataSet data = new DataSet();
        // A data path that cannot be read throws here, before any builder call, so the builder is
        // left exactly as the last click left it.
        data.ReadXml(this._dataText.Text);
        this._builder.SetReportName(this._templateText.Text);
        this._builder.ClearDataSources();
        this._builder.BindDataSet(this._aliasText.Text, this._rangeText.Text, data);
        this._progress.Value = 0;
    }

    /// <summary>
    /// The builder does not keep the index within 0 to 100. Letting the window take input here is
    /// what makes Cancel work during a run.
    /// </summary>
    private void OnProgress(ReportBuilder sender, int nIndex)
    {
        this._progress.Value = Math.Max(0, Math.Min(100, nIndex));
        // Every button of the window, not only Cancel, can fire inside this call.
        Application.DoEvents();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
}
