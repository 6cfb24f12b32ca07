using System;
using System.Windows.Forms;

static class Program
{
    // ///////////////////////////////////////////////////////////////////////
    // BeginSub Main
        [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        // Must run before any window is created, or it throws InvalidOperationException.
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new MainForm());
    }
    // EndSub Main
    // ///////////////////////////////////////////////////////////////////////
}
