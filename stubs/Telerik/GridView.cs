// Stand-in for Telerik's RadGridView (Telerik.Windows.Controls.GridView.dll): a small working grid with only the members that SilverlightApplication14 calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public class RadGridView : GridViewDataControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(RadGridView), null);

        List<GridViewCell[]> rows;

        /// <summary>
        /// ItemsSource has no setter here, unlike Telerik's RadGridView.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
        }

        public List<GridViewBoundColumnBase> Columns { get; } = new List<GridViewBoundColumnBase>();

        // A row of cells for each item, one a column, laid out when first asked for.
        public List<GridViewCell[]> Rows
        {
            get
            {
                // Rows are built once and never rebuilt when the items or columns change, unlike
                // Telerik's grid.
                if (this.rows == null)
                {
                    this.Columns.ForEach(column => column.DataControl = this);
                    this.rows = this.ItemsSource.Cast<object>()
                        .Select(item => this.Columns.Select(column => new GridViewCell(column, item)).ToArray())
                        .ToList();
                }
                return this.rows;
            }
        }

        /// <summary>
        /// Only F2 and Enter are handled here; Telerik's grid also handles keys such as Escape, Tab
        /// and the arrows, and can start an edit on text input.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            GridViewCell cell = this.CurrentCell;
            if (e.Key == Key.F2 && (cell.Column.EditTriggers & GridViewEditTriggers.F2) != 0)
            {
                cell.BeginEdit();
            }
            else if (e.Key == Key.Enter && cell.IsInEditMode)
            {
                cell.CommitEdit();
            }
        }
    }

    public class GridViewBoundColumnBase : DependencyObject
    {
        public object Header { get; set; }

        public Binding DataMemberBinding { get; set; }

        public DependencyProperty BindingTarget { get; set; }

        public Style EditorStyle { get; set; }

        public GridViewEditTriggers EditTriggers { get; set; }

        public GridViewDataControl DataControl { get; internal set; }

        public object GetCellContent(object item)
        {
            return this.DataMemberBinding.Read(item);
        }

        // A plain text column.
        public virtual FrameworkElement CreateCellElement(GridViewCell cell, object dataItem)
        {
            return new TextBlock { Text = this.GetCellContent(dataItem)?.ToString() };
        }

        /// <summary>
        /// No editor is made here; Telerik's GridViewDataColumn gives a TextBox editor.
        /// </summary>
        public virtual FrameworkElement CreateCellEditElement(GridViewCell cell, object dataItem)
        {
            return null;
        }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase
    {
    }

    public static class StyleManager
    {
        static readonly DependencyProperty ThemeProperty = DependencyProperty.Register("Theme", typeof(object), typeof(StyleManager), null);

        public static object GetTheme(DependencyObject element)
        {
            return element.GetValue(ThemeProperty);
        }

        public static void SetTheme(DependencyObject element, object value)
        {
            element.SetValue(ThemeProperty, value);
        }
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>
        /// Only the chain of Content is searched here, not Grid children or templates as Telerik's
        /// visual-tree walk does.
        /// </summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element)
        {
            DependencyObject child = (element as ContentControl)?.Content as DependencyObject;
            if (child != null)
            {
                if (child is T match)
                {
                    yield return match;
                }
                foreach (T descendant in child.ChildrenOfType<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewDataControl : FrameworkElement
    {
        public GridViewCell CurrentCell { get; set; }
    }

    public class GridViewCell : ContentControl
    {
        internal GridViewCell(GridViewBoundColumnBase column, object item)
        {
            this.Column = column;
            this.DataContext = item;
            this.Content = column.CreateCellElement(this, item);
        }

        public GridViewBoundColumnBase Column { get; }

        public bool IsInEditMode { get; private set; }

        public void BeginEdit()
        {
            this.Content = this.Column.CreateCellEditElement(this, this.DataContext);
            this.IsInEditMode = true;
        }

        // Writes the editor's value to the item, then shows the cell again.
        internal void CommitEdit()
        {
            ((FrameworkElement)this.Content).GetBindingExpression(this.Column.BindingTarget).UpdateSource();
            this.IsInEditMode = false;
            this.Content = this.Column.CreateCellElement(this, this.DataContext);
        }
    }

    public class GridViewCheckBox : FrameworkElement
    {
        public bool? IsChecked { get; set; }
    }

    public enum GridViewEditTriggers
    {
        F2 = 1,
        TextInput = 2,
    }
}
