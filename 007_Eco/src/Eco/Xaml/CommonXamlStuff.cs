/*
 * Builds WPF DataGrid columns from view model columns, picking one of three column kinds for each.
 * Bindings reach a row through its indexer, as in [Name].Value, and the binding mode depends on
 * whether the column's expression result is immutable. Pick-list cell templates are written as
 * XAML text and parsed, so their bindings are first turned into markup-extension strings. Callers
 * pass in delegates that add string formats and validations.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.Silverlight;

namespace Eco.Xaml {
    public class CommonXamlStuff {
        /// <summary>
        /// The path from a pick-list row (a VMClass) to its value: the row's object as the model's
        /// .NET object, which is what a column of that object's class holds as its Value.
        /// </summary>
        public const string PickListValuePath = "Content.AsObject";

        /// <summary>
        /// An immutable result is read once and never written back, so it gets OneTime; every other
        /// column is TwoWay.
        /// </summary>
        public static BindingMode DeduceModeFromType(ViewModelColumn vcol) {
            if (vcol.ExpressionResultIsImmutable)
                return BindingMode.OneTime;
            else
                return BindingMode.TwoWay;
        }

        public static DataGridColumn HandleDifferentColumnTypes(ViewModelColumn vc, DataGrid dgv, UpdateSourceTrigger updst,
                  Action<BindingBase, ViewModelColumn> AddStringFormat, Action<BindingBase, ViewModelColumn> AddValidations) {
            DataGridColumn dgc;
            // A pick-list column becomes a template column. While editing, a ComboBox lists the
            // rows of the pick-list column, displays the first column of its detail association,
            // and stores the chosen row's Content.AsObject as this column's value.
            if (vc.ColumnForPickList != null) {
                // Möglichen Wert der Auswahlliste holen
                var dgtc = new DataGridTemplateColumn();
                dgc = dgtc;
                String nameOfComboDisplay = vc.Name + "_NonEditComboDisplay";
                var other = vc.ColumnForPickList;
                var bidc = new Binding("[" + other.Name + "]");
                var bic = new Binding(WrapBindingNameCollectionItem(vc.Name)) { Mode = DeduceModeFromType(vc), UpdateSourceTrigger = updst };
                AddStringFormat(bic, vc);
                AddValidations(bic, vc);

                // Suppose vc is named Owner, the pick list is Owner_PL and the first detail column
                // is Name. ItemsSource becomes {Binding Path=[Owner_PL],Mode=Default} and
                // DisplayMemberPath becomes [Name].Value, which is empty when there are no detail
                // columns. For a mutable column, SelectedValue becomes {Binding
                // Path=[Owner].Value,Mode=TwoWay}.
                var dgtced = XamlReader.Parse("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><ComboBox ItemsSource='{" +
                    BindingAsText(bidc) + "}' SelectedValuePath='" + PickListValuePath + "' DisplayMemberPath='" +
                    (other.DetailAssociation != null && other.DetailAssociation.Columns.Count > 0 ? WrapBindingNameCollectionItem(other.DetailAssociation.Columns[0].Name) : "") +
                    "' SelectedValue='{" + BindingAsText(bic) + "}'/></DataTemplate>") as DataTemplate;
                dgtc.CellEditingTemplate = dgtced;
                // Outside editing, a TextBlock shows the display column through the row's
                // Owner_NonEditComboDisplay entry, which gives
                // [Owner_NonEditComboDisplay].[Name].Value in the example.
                var bi5 = new Binding(WrapBindingNameCollectionItem(nameOfComboDisplay) + ".["
                    + (other.DetailAssociation != null && other.DetailAssociation.Columns.Count > 0 ? other.DetailAssociation.Columns[0].Name : "") + "].Value");
                AddStringFormat(bi5, vc);
                AddValidations(bi5, vc);
                var dgtcd = XamlReader.Parse("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><TextBlock Text='{" + BindingAsText(bi5) + "}'/></DataTemplate>")
                    as DataTemplate;
                dgtc.CellTemplate = dgtcd;
            }
            else if (vc.GetNonNullableResultType() == typeof(bool)) {
                var bi3 = new Binding(WrapBindingNameCollectionItem(vc.Name)) { UpdateSourceTrigger = updst, Mode = DeduceModeFromType(vc) };
                dgc = new DataGridCheckBoxColumn() { Binding = bi3 };
                // The column is read-only exactly when the binding is OneTime, so the grid cannot
                // edit immutable results.
                dgc.IsReadOnly = bi3.Mode == BindingMode.OneTime;
                AddStringFormat(bi3, vc);
                AddValidations((dgc as DataGridCheckBoxColumn).Binding, vc);
            }
            else {
                var bi2 = new Binding(WrapBindingNameCollectionItem(vc.Name)) { UpdateSourceTrigger = updst, Mode = DeduceModeFromType(vc) };
                AddStringFormat(bi2, vc);
                dgc = new DataGridTextColumn() { Binding = bi2 };
                dgc.IsReadOnly = bi2.Mode == BindingMode.OneTime;
                AddValidations((dgc as DataGridTextColumn).Binding, vc);

            }
            dgc.Header = vc.PresentationString;
            return dgc;
        }

        /// <summary>
        /// Turns a column name into an indexer path on the row item; for example, Price becomes
        /// [Price].Value.
        /// </summary>
        static String WrapBindingNameCollectionItem(String p) {
            return "[" + p + "].Value";
        }

        // does not write all valid binding properties!
        static string BindingAsText(Binding b) {
            // Mode is always written, so the text always ends in a comma, which the last step
            // removes. For example, path [Price].Value with TwoWay and format N2 gives Binding
            // Path=[Price].Value,Mode=TwoWay,StringFormat=N2.
            String res = "Binding ";
            if (b.Path != null && !String.IsNullOrEmpty(b.Path.Path))
                res += "Path=" + b.Path.Path + ",";
            res += "Mode=" + b.Mode + ",";
            if (!String.IsNullOrEmpty(b.StringFormat))
                res += "StringFormat=" + b.StringFormat + ",";
            if (res.Length > 0 && res[res.Length - 1] == ',')
                res = res.Substring(0, res.Length - 1);
            return res;
        }

    }
}
