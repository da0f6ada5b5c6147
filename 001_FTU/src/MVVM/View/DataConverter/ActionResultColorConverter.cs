/*
 * Translates an ActionResult into a display color and back. NotRun and any unlisted value give
 * transparent, Fail gives indian red, and Success gives forest green.
 */
namespace GartaTix.MVVM.View.DataConverter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using GartaTix.FTU.FunctionGroup;

    [ValueConversion(typeof(ActionResult), typeof(Color))]
    public class ActionResultColorConverter : IValueConverter
    {
        /// <summary>
        /// Returns the color's string form, not a Color object, so the binding target must accept
        /// that text. The value must be an ActionResult or the cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = Colors.Transparent;
            switch ((ActionResult)value)
            {
                case ActionResult.NotRun:
                    result = Colors.Transparent;
                    break;
                case ActionResult.Fail:
                    result = Colors.IndianRed;
                    break;
                case ActionResult.Success:
                    result = Colors.ForestGreen;
                    break;
                default:
                    result = Colors.Transparent;
                    break;
            }

            return result.ToString();
        }

        /// <summary>
        /// Matches the incoming Color against the three colors that Convert uses. Any other color
        /// falls back to NotRun, and a value that is not a Color makes the cast throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var chosenColor = (Color)value;
            var actionResult = ActionResult.NotRun;
            if (chosenColor.Equals(Colors.IndianRed))
            {
                actionResult = ActionResult.Fail;
            }
            else if (chosenColor.Equals(Colors.ForestGreen))
            {
                actionResult = ActionResult.Success;
            }
            else if (chosenColor.Equals(Colors.Transparent))
            {
                actionResult = ActionResult.NotRun;
            }

            return actionResult;
        }
    }
}
