/*
 * Maps the combined state of all download tasks to the Windows taskbar progress state for one-way
 * WPF bindings: Working shows normal progress, Paused and Error use their matching states, and
 * Free hides the indicator.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Shell;
using VideoDownloader.Model.Enums;

namespace VideoDownloader.Converters
{
    [ValueConversion(typeof(AllTasksState), typeof(TaskbarItemProgressState))]
    public class AllTaskStateToTaskbarProgressStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            // Anything that is not an AllTasksState gives null instead of throwing.
            if (!(value is AllTasksState)) return null;

            switch ((AllTasksState)value)
            {
                case AllTasksState.Working:
                    return TaskbarItemProgressState.Normal;
                case AllTasksState.Paused:
                    return TaskbarItemProgressState.Paused;
                case AllTasksState.Free:
                    return TaskbarItemProgressState.None;
                case AllTasksState.Error:
                    return TaskbarItemProgressState.Error;
            }
            // Reached only for enum values outside the four listed cases, which also give null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back throws.
            throw new NotImplementedException();
        }
    }
}
