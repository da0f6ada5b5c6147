/*
 * Decides whether a result indicator is shown by turning an ActionResult into a visibility name.
 * NotRun gives "Hidden", and an action that has run gives "Visible", whether it failed or
 * succeeded.
 */
namespace GartaTix.MVVM.View.DataConverter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using GartaTix.FTU.FunctionGroup;

    [ValueConversion(typeof(ActionResult), typeof(string))]
    public class ActionResultShowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isShown = "Hidden";
            switch ((ActionResult)value)
            {
                case ActionResult.NotRun:
                    isShown = "Hidden";
                    break;
                case ActionResult.Success:
                    isShown = "Visible";
                    break;
                case ActionResult.Fail:
                    isShown = "Visible";
                    break;
                default:
                    isShown = "Hidden";
                    break;
            }

            return isShown;
        }

        /// <summary>
        /// "Visible" covers both Success and Fail, so the reverse mapping cannot tell them apart
        /// and returns Fail. "Hidden", null and any other string give NotRun, and a non-string
        /// value makes the cast throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var actionSelection = ActionResult.NotRun;
            switch ((string)value)
            {
                case "Hidden":
                    actionSelection = ActionResult.NotRun;
                    break;
                case "Visible":
                    actionSelection = ActionResult.Fail;
                    break;
                default:
                    actionSelection = ActionResult.NotRun;
                    break;
            }

            return actionSelection;
        }
    }
}
