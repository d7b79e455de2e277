/*
 * Builds a maximized MDI container window, opens frmUpdate inside it as the first child, and runs
 * the message loop.
 */
using System;
using System.Windows.Forms;

namespace StreamTest
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form main = new Form() { IsMdiContainer = true, WindowState = FormWindowState.Maximized, Text = "Configurator URL Tester" };
            (new frmUpdate() { MdiParent = main }).Show();
            Application.Run(main);
        }
    }
}
