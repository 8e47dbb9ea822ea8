using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LDDC.GUI.Converters
{
    /// <summary>
    /// One way converter that returns true only if all boolean parameters are true. Otherwise returns false.
    /// </summary>
    public class BooleanAndConverter : IMultiValueConverter
    {
        /// <summary>
        /// Non-boolean inputs, such as unset bindings, are skipped; with no booleans at all the
        /// result is true.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.OfType<bool>().All(value => value);
        }

        /// <summary>
        /// Writing back through this converter always throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException($"{nameof(BooleanAndConverter)} is a OneWay converter.");
        }
    }
}
