/*
 * Multi-binding converter that picks a ColorScheme from a task's State and its TaskAction. It
 * returns DependencyProperty.UnsetValue when the inputs are missing, malformed or match no rule,
 * so the binding falls back to its default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VideoDownloader.CustomControls;
using VideoDownloader.Model;
using VideoDownloader.Model.Enums;

namespace VideoDownloader.Converters
{
    public class StateAndActionToColorSchemeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // Exactly two values are required, in this order: the State first, then the
            // TaskAction.
            if (values.Length != 2)
            {
                return DependencyProperty.UnsetValue;
            }

            if (values[0] is State && values[1] is TaskAction)
            {
                // The as cast means State is a reference type; it is compared with == against the
                // State.Working, Waiting, Paused and Error members below.
                var state = values[0] as State;

                var action = (TaskAction) values[1];

                if (state == State.Working)
                {
                    // Example: a Working task with TaskAction.None gets Red, and a Working task
                    // with any other action gets Standard.
                    switch (action)
                    {
                        case TaskAction.None:
                            return ColorScheme.Red;

                        default:
                            return ColorScheme.Standard;
                    }
                }

                if (state == State.Waiting)
                {
                    return ColorScheme.Orange;
                }

                if (state == State.Paused)
                {
                    return ColorScheme.Orange;
                }

                if (state == State.Error)
                {
                    return ColorScheme.Standard;
                }
            }

            // Also reached for any state not listed above, and for values of the wrong types.
            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
