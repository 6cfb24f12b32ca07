/*
 * Turns on visual styles and GDI text rendering before any window exists, then runs MainForm on an
 * STA thread until it closes.
 */
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new MainForm());
    }
}
