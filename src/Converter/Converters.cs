using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using PositionMonitor.ViewModels;

namespace PositionMonitor.Converter
{
    /// <summary>
    /// A number with parameter "1" goes through PositionMonitorViewModel.DecimalToDisplay, so the
    /// display settings apply each time NotifyUpdate re-raises it; other numbers are shown with
    /// ToString(). A value that is no number, such as a formatted string or "-", passes unchanged.
    /// </summary>
    public class NumToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal || value is int || value is double)
            {
                if (parameter as string == "1")
                {
                    return PositionMonitorViewModel.DecimalToDisplay(System.Convert.ToDecimal(value));
                }
                return value.ToString();
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// TotalQty and TodayFillQty to the width of a month column: 1* when either is nonzero, else 0.
    /// </summary>
    public class IsEnableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Any(v => v is int && (int)v != 0) ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// TodayFillQty to the width of a day column: 1* when nonzero, else 0.
    /// </summary>
    public class ValueToWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int && (int)value != 0 ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
