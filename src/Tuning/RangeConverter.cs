/*
 * Binding converter that turns an integer count into the indices 0 to count-1, so 3 becomes 0, 1,
 * 2; it works in one direction only.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace Fentetia.Pcee.Dtpc.Tuning
{
    public class RangeConverter : IValueConverter
    {
        public static RangeConverter Instance = new RangeConverter();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int count = (int)value;
            return Enumerable.Range(0, count);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
