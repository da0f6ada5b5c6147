/*
 * Negates a boolean binding, with a separate branch for targets whose type is named Visibility.
 */
namespace GartaTix.MVVM.View.DataConverter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This matches by type name, not by type. In this branch the value is not inverted:
            // true gives "Visible" and false gives "Hidden".
            if (targetType.Name.Equals("Visibility"))
            {
                return !(bool)value ? "Hidden" : "Visible";
            }

            // Every other non-bool target is refused.
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
