using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Eco.ViewModel.Silverlight
{
    /// <summary>
    /// Sits between a combo box and its sources. A combo box whose items are replaced reports no
    /// selection for a moment; that null must not reach the bound value, so the selected value is
    /// held while the items change and given back to the combo box once the new items are in.
    /// </summary>
    public class EcoComboboxBugFixer : DependencyObject
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(object), typeof(EcoComboboxBugFixer),
            new PropertyMetadata(null, new PropertyChangedCallback(ItemsSourceChanged)));

        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register("SelectedValue", typeof(object), typeof(EcoComboboxBugFixer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, new CoerceValueCallback(CoerceSelectedValue)));

        private ComboBox m_comboBox;
        private bool m_itemsChanging;

        public EcoComboboxBugFixer(ComboBox comboBox)
        {
            m_comboBox = comboBox;
        }

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        static void ItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EcoComboboxBugFixer fix = d as EcoComboboxBugFixer;
            fix.m_itemsChanging = true;
            fix.m_comboBox.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
            {
                fix.m_itemsChanging = false;
                fix.m_comboBox.SetCurrentValue(Selector.SelectedValueProperty, fix.SelectedValue);
            }));
        }

        static object CoerceSelectedValue(DependencyObject d, object value)
        {
            EcoComboboxBugFixer fix = d as EcoComboboxBugFixer;
            return fix.m_itemsChanging ? fix.GetValue(SelectedValueProperty) : value;
        }
    }
}
