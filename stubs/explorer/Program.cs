// Stand-in for Windows Explorer (explorer.exe "<folder>"), used where Explorer isn't available,
// e.g. under Mono on Linux. It writes the folder it was asked to open and the folder's entries to
// stdout, and shows the same in a small window.
using System;
using System.IO;
using System.Windows.Forms;

namespace Explorer
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string folder = string.Join(" ", args);
            ListBox entries = new ListBox();
            entries.Dock = DockStyle.Fill;

            Console.WriteLine("explorer: " + folder);
            if (Directory.Exists(folder))
            {
                string[] paths = Directory.GetFileSystemEntries(folder);
                Array.Sort(paths, StringComparer.Ordinal);
                foreach (string entry in paths)
                {
                    string name = Path.GetFileName(entry) + (Directory.Exists(entry) ? "/" : "");
                    Console.WriteLine("  " + name);
                    entries.Items.Add(name);
                }
            }
            else
            {
                Console.WriteLine("  (folder not found)");
                entries.Items.Add("(folder not found)");
            }

            Label path = new Label();
            path.Dock = DockStyle.Top;
            path.Text = folder;

            Form form = new Form();
            form.Text = "Explorer - " + folder;
            form.Width = 600;
            form.Height = 400;
            form.Controls.Add(entries);
            form.Controls.Add(path);
            Application.Run(form);
        }
    }
}
