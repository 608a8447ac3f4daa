/*
 * Turns several bools into one "collapse" flag for a layout group: the group collapses only when
 * every bound value is true. AlgoMultiSplitter.xaml uses it on its groups' IsCollapsed, with the
 * values negated in the XAML where a group must collapse on false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlgoPlugin
{
    public class ABtCConverter : IMultiValueConverter
    {
        /// <summary>
        /// True when every value is the bool true; a value that is not a bool (such as an unset
        /// binding) counts as false, so the group stays shown.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return false;

            foreach (object value in values)
            {
                if (!(value is bool) || (bool)value == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
