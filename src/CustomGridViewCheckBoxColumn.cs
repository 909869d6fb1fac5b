/*
 * Shows a bound value in a Telerik grid column as a read-only GridViewCheckBox and edits it with a
 * plain CheckBox. CreateCellElement builds or reuses the display box and stores the grid in
 * OwnerGrid, which hooks the grid's KeyDown so Space can toggle an editing cell or start editing
 * one. CreateCellEditElement binds the editor through ConfigureCheckBox and CloneBinding, which
 * copy the column's DataMemberBinding as a two-way binding that writes back only on an explicit
 * update. The grid reference is shared state: display creation sets it, and the key handler and
 * editor styling read it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace SilverlightApplication14
{
    public class CustomGridViewCheckBoxColumn : GridViewBoundColumnBase
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to true; AutoSelectOnEdit below defaults to false, so Space only starts editing
        /// when that property is turned on.
        /// </summary>
        public static readonly DependencyProperty IsThreeStateProperty =
            DependencyProperty.Register("IsThreeState", typeof(bool), typeof(CustomGridViewCheckBoxColumn), new PropertyMetadata(true));
        public static readonly DependencyProperty AutoSelectOnEditProperty =
         DependencyProperty.Register("AutoSelectOnEdit", typeof(bool), typeof(CustomGridViewCheckBoxColumn), new PropertyMetadata(false));

        #endregion
        #region Data members

        /// <summary>
        /// Set to true when Space starts editing through AutoSelectOnEdit.
        /// </summary>
        bool beginEditWithKeyboard = false;

        GridViewDataControl ownerGrid;

        #endregion
        #region Public Properties

        public bool IsThreeState
        {
            get
            {
                return (bool)this.GetValue(IsThreeStateProperty);
            }
            set
            {
                this.SetValue(IsThreeStateProperty, value);
            }
        }

        public bool AutoSelectOnEdit
        {
            get
            {
                return (bool)this.GetValue(AutoSelectOnEditProperty);
            }
            set
            {
                this.SetValue(AutoSelectOnEditProperty, value);
            }
        }
        #endregion

        #region Initialization
        public CustomGridViewCheckBoxColumn()
        {
            // Editing starts from F2 or typed text; Space is handled separately in
            // ownerGrid_KeyDown.
            this.EditTriggers = GridViewEditTriggers.F2 | GridViewEditTriggers.TextInput;
        }

        #endregion
        #region Overrides

        public override FrameworkElement CreateCellElement(GridViewCell cell, object dataItem)
        {
            GridViewCheckBox displayElement = null;
            // Reuses the existing GridViewCheckBox when the grid recycles a cell, so only a new
            // box is created and made hit-test invisible.
            if (cell.Content != null)
            {
                displayElement = cell.Content as GridViewCheckBox;
            }
            if (displayElement == null)
            {
                displayElement = new GridViewCheckBox();
                // Clicks pass through the display box, so the shown value can't be toggled outside
                // edit mode.
                displayElement.IsHitTestVisible = false;
            }

            if (this.DataMemberBinding != null)
            {
                object cellContent = this.GetCellContent(dataItem);
                // The cast needs the cell value to be a bool or null; any other type throws here.
                displayElement.IsChecked = (bool?)cellContent;
            }

            // Each display cell passes the grid along, and the setter ignores repeats, so the
            // KeyDown hook is attached when the first cell appears.
            this.OwnerGrid = this.DataControl;

            return displayElement;
        }

        public override FrameworkElement CreateCellEditElement(GridViewCell cell, object dataItem)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Margin = new Thickness(3, 0, 3, 0);

            // Without a binding path the editor gets no binding and BindingTarget stays unchanged.
            if (this.DataMemberBinding != null && this.DataMemberBinding.Path != null && this.DataMemberBinding.Path.Path != null)
            {
                CustomGridViewCheckBoxColumn.ConfigureCheckBox(checkBox, this, true);
                // Tells the column which editor property holds the edited value.
                this.BindingTarget = ToggleButton.IsCheckedProperty;
            }

            if (this.OwnerGrid != null)
            {
                if (this.EditorStyle != null)
                {
                    checkBox.Style = this.EditorStyle;
                }
                else
                {
                    // Without an EditorStyle, the editor takes the grid's Telerik theme so it
                    // matches the other cells.
                    StyleManager.SetTheme(checkBox, StyleManager.GetTheme(this.OwnerGrid));
                }
            }

            return checkBox;
        }

        #endregion
        #region Private Methods

        private static void ConfigureCheckBox(CheckBox checkBox, GridViewBoundColumnBase dataColumn, bool isEditable)
        {
            checkBox.IsTabStop = false;

            checkBox.SetBinding(ToggleButton.IsCheckedProperty, CustomGridViewCheckBoxColumn.CreateValueBinding(dataColumn.DataMemberBinding, isEditable));
        }

        public GridViewDataControl OwnerGrid
        {
            get
            {
                return this.ownerGrid;
            }
            set
            {
                // A null value is ignored, and the previous grid is kept.
                if (this.ownerGrid != value)
                {
                    if (value != null)
                    {
                        this.ownerGrid = value;
                        // Removing the handler before adding it keeps a single subscription even
                        // if the same grid is assigned again.
                        this.ownerGrid.KeyDown -= ownerGrid_KeyDown;
                        this.ownerGrid.KeyDown += ownerGrid_KeyDown;
                    }
                }
            }
        }

        private void ownerGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Reacts only when the current cell belongs to this column, so other columns' Space
            // presses pass through.
            if (e.Key == Key.Space && this.OwnerGrid.CurrentCell != null && this.OwnerGrid.CurrentCell.Column == this)
            {
                GridViewCell cell = e.OriginalSource as GridViewCell;
                if (cell != null)
                {
                    if (cell.IsInEditMode)
                    {
                        CheckBox innerCheckBox = cell.ChildrenOfType<CheckBox>().FirstOrDefault();
                        if (innerCheckBox != null)
                        {
                            // Maps false to true, and both true and null to false, so a
                            // three-state null leaves as unchecked.
                            innerCheckBox.IsChecked = innerCheckBox.IsChecked == false;
                        }
                    }
                    else
                    {
                        if (this.AutoSelectOnEdit)
                        {
                            this.beginEditWithKeyboard = true;
                            cell.BeginEdit();
                        }
                    }

                    // Marks the key as handled only when the source was a grid cell.
                    e.Handled = true;
                }
            }
        }

        private static Binding CreateValueBinding(Binding dataMemberBinding, bool isEditable)
        {
            return CloneBinding(dataMemberBinding, isEditable);
        }

        /// <summary>
        /// A null source gives an empty Binding with no path.
        /// </summary>
        private static Binding CloneBinding(Binding source, bool forEdit)
        {
            Binding result = new Binding();

            if (source != null)
            {
                result.Converter = source.Converter;
                result.ConverterCulture = source.ConverterCulture;
                result.ConverterParameter = source.ConverterParameter;
                result.Path = source.Path;

                result.TargetNullValue = source.TargetNullValue;
                result.FallbackValue = source.FallbackValue;

                if (forEdit)
                {
                    result.Mode = BindingMode.TwoWay;
                    result.NotifyOnValidationError = true;
                    result.ValidatesOnExceptions = true;
                    // With Explicit, the source only changes when UpdateSource is called on the
                    // binding expression, not on every click.
                    result.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                }
                else
                {
                    result.Mode = BindingMode.OneWay;
                    result.NotifyOnValidationError = source.NotifyOnValidationError;
                    result.ValidatesOnExceptions = source.ValidatesOnExceptions;
                    result.StringFormat = source.StringFormat;
                }

                // A Binding accepts only one of ElementName, RelativeSource and Source, so they
                // are copied in that order of preference and at most one is set.
                if (source.ElementName != null)
                {
                    result.ElementName = source.ElementName;
                }
                else
                {
                    if (source.RelativeSource != null)
                    {
                        result.RelativeSource = source.RelativeSource;
                    }
                    else
                    {
                        if (source.Source != null)
                        {
                            result.Source = source.Source;
                        }
                    }
                }

            }

            return result;
        }
        #endregion
    }
}
