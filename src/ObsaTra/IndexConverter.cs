/*
 * Turns a ListViewItem into its zero-based row number as text, for one-way bindings that display a
 * row index.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace ObsaTra
{
    public class IndexConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type TargetType, object parameter, CultureInfo culture)
        {

            // The value must be a ListViewItem hosted in a ListView; the item in the third row
            // yields "2".
            var item = (ListViewItem)value;
            var listView = ItemsControl.ItemsControlFromItemContainer(item) as ListView;
            var index = listView.ItemContainerGenerator.IndexFromContainer(item);
            return index.ToString();

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
