/*
 * Chooses a foreground brush from a bound value, and the string parameter selects the mapping. "5"
 * colors by the sign of a numeric value, "1" by order type, "3" by order side and "4" by a fixed
 * table of integer codes. Any other parameter colors by a highlight code. Every brush except one
 * comes from Func.GetResource.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using I4Framework;
using FilledReportModule;

namespace Order.Converter
{
    public class ForegroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var p = (string)parameter;

            // This branch runs before the null check. A null or non-numeric value fails to parse,
            // leaves val at 0 and gets the Par brush.
            if (p == "5") //  Filled Data
            {
                var val = default(decimal);
                decimal.TryParse(value?.ToString(), out val);

                // The exact value long.MinValue gets the Par color instead of the Down color its
                // sign would give.
                if (val == long.MinValue)
                    return Func.GetResource("OM_FG_Par") as SolidColorBrush;

                if (val > 0)
                    return Func.GetResource("OM_FG_Up") as SolidColorBrush;

                if (val < 0)
                    return Func.GetResource("OM_FG_Down") as SolidColorBrush;

                return Func.GetResource("OM_FG_Par") as SolidColorBrush;
            }

            // Every other mapping needs a boxed int. Null yields no brush, and a value of another
            // type makes the cast throw.
            if (value == null) return null;
            var i = (int)value;

            if (p == "1")
            {
                if (i == (Int32)ORDER_TYPES.PAR) return Func.GetResource("OM_FG_Par") as SolidColorBrush;
                if (i == (Int32)ORDER_TYPES.UP) return Func.GetResource("OM_FG_Up") as SolidColorBrush;
                if (i == (Int32)ORDER_TYPES.DOWN) return Func.GetResource("OM_FG_Down") as SolidColorBrush;
                if (i == (Int32)ORDER_TYPES.UPPER_LIMIT) return Func.GetResource("OM_FG_UpperLimit") as SolidColorBrush;
                if (i == (Int32)ORDER_TYPES.LOWER_LIMIT) return Func.GetResource("OM_FG_LowerLimit") as SolidColorBrush;

                return Func.GetResource("OM_FG_Par") as SolidColorBrush;
            }

            if (p == "3")
            {
                if (i == (Int32)ORDER_SIDE.PAR) return Func.GetResource("OM_FG_Par") as SolidColorBrush;
                if (i == (Int32)ORDER_SIDE.DEAL_BUY) return Func.GetResource("OM_FG_Buy") as SolidColorBrush;
                if (i == (Int32)ORDER_SIDE.DEAL_SELL) return Func.GetResource("OM_FG_Sell") as SolidColorBrush;

                return Func.GetResource("OM_FG_Par") as SolidColorBrush;
            }

            if (p == "4")
            {
                // Codes 2, 7, 10 and 12 map to Up, 0 to Down, 3 to a fixed color literal and
                // everything else to DataGridFG. For example, i = 7 gives cell 0 and the Up brush.
                // 13 gets cell 4, but no branch handles 4, so it ends at DataGridFG like the
                // default 3.
                var cell = 3;

                switch (i)
                {
                    case 2:
                    case 7:
                    case 10:
                    case 12:
                        cell = 0;
                        break;
                    default:
                        cell =
                            i == 0 ? 1 :
                            i == 3 ? 2 :
                            i == 13 ? 4 :
                            3;
                        break;
                }

                if (cell == 0) return Func.GetResource("OM_FG_Up") as SolidColorBrush;
                if (cell == 1) return Func.GetResource("OM_FG_Down") as SolidColorBrush;

                // This brush is built from a literal on each call rather than fetched from
                // resources, so changes to resources do not affect it.
                if (cell == 2)
                    return new BrushConverter().
                        ConvertFromString("#ff1E90FF") as SolidColorBrush;


                return Func.GetResource("DataGridFG") as SolidColorBrush;
            }

            // Remaining parameters, including null, map 1 to the up highlight, 2 to the down
            // highlight and any other code to the plain highlight.
            if (i == 1) return Func.GetResource("OM_FG_Up_Highlight") as SolidColorBrush;
            if (i == 2) return Func.GetResource("OM_FG_Down_Highlight") as SolidColorBrush;
            return Func.GetResource("OM_FG_Highlight") as SolidColorBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
