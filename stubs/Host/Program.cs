// Stand-in for the Silverlight browser plug-in: starts App, shows its grid as text and hands it the keys read from the input.
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace SilverlightApplication14.Host
{
    public static class Program
    {
        public static void Main()
        {
            Run(new App(), Console.In, Console.Out);
        }

        // Each input line is "row column key", such as "3 Active Space".
        public static void Run(App app, TextReader input, TextWriter output)
        {
            app.Start();
            RadGridView grid = (RadGridView)((Grid)((UserControl)app.RootVisual).Content).Children[0];
            output.WriteLine(string.Join(" | ", grid.Columns.Select(column => column.Header)));
            grid.Rows.ForEach(row => output.WriteLine(Show(row)));
            string line;
            while ((line = input.ReadLine()) != null)
            {
                app.Run(delegate
                {
                    string[] words = line.Split(' ');
                    GridViewCell[] row = grid.Rows[int.Parse(words[0])];
                    grid.CurrentCell = row.Single(cell => words[1].Equals(cell.Column.Header));
                    // The browser plug-in raises KeyDown on the focused element and bubbles it up;
                    // here it goes straight to the grid, whose current cell the host sets.
                    grid.RaiseKeyDown(new KeyEventArgs { Key = Enum.Parse<Key>(words[2]), OriginalSource = grid.CurrentCell });
                    output.WriteLine(Show(row));
                });
            }
        }

        static string Show(GridViewCell[] row)
        {
            return string.Join(" | ", row.Select(cell => cell.Content is TextBlock text ? text.Text
                : cell.Content is CheckBox editing ? (editing.IsChecked == true ? "<x>" : "< >")
                : ((GridViewCheckBox)cell.Content).IsChecked == true ? "[x]" : "[ ]"));
        }
    }
}
