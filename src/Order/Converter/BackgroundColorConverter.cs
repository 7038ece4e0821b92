/*
 * Maps an integer code to a resource fetched with Func.GetResource, and the binding's string
 * parameter chooses the mapping. "1" picks a row background brush, "2" a button Style, "4" an
 * alternating brush by parity, and any other parameter a highlight brush. It converts one way
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using I4Framework;
using System.Windows;
using FilledReportModule;

namespace Order.Converter
{
    internal class BackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws. A null parameter passes the cast
            // and falls to the highlight branch.
            int t = (int)value;
            string p = (string)parameter;

            if (p == "1") // Order Grid
            {
                // 3 is compared as a raw literal, matching ReportData's buy color code. Codes
                // other than PAR and 3 fall to SellBG.
                if (t == (Int32)ORDER_TYPES.PAR)
                    return Func.GetResource("OM_BG_Par") as SolidColorBrush;
                else if (t == 3)
                    return Func.GetResource("BuyBG") as SolidColorBrush;
                else
                    return Func.GetResource("SellBG") as SolidColorBrush;
            }
            else if (p == "2")
            {
                // Returns a Style rather than a brush, and unknown codes fall back to the Par
                // style.
                if (t == (Int32)ORDER_TYPES.PAR)
                    return Func.GetResource("OrderManager_ButtonStyle_Par") as Style;
                else if (t == (Int32)ORDER_TYPES.UP)
                    return Func.GetResource("OrderManager_ButtonStyle_Up") as Style;
                else if (t == (Int32)ORDER_TYPES.DOWN)
                    return Func.GetResource("OrderManager_ButtonStyle_Down") as Style;
                else if (t == (Int32)ORDER_TYPES.UPPER_LIMIT)
                    return Func.GetResource("OrderManager_ButtonStyle_UpperLimit") as Style;
                else if (t == (Int32)ORDER_TYPES.LOWER_LIMIT)
                    return Func.GetResource("OrderManager_ButtonStyle_LowerLimit") as Style;
                else
                    return Func.GetResource("OrderManager_ButtonStyle_Par") as Style;
            }
            else if (p == "4")
            {
                // Even codes such as 0 or 2 get Background1, and odd codes get Background2. A
                // negative odd code such as -1 has remainder -1, so it also gets Background2.
                if (t % 2 == 0)
                    return Func.GetResource("Detail.Background1") as SolidColorBrush;
                return Func.GetResource("Detail.Background2") as SolidColorBrush;
            }
            else
            {
                if (t == (Int32)ORDER_TYPES.UPPER_LIMIT)
                    return Func.GetResource("OM_BG_UpperLimit_Highlight") as SolidColorBrush;
                else if (t == (Int32)ORDER_TYPES.LOWER_LIMIT)
                    return Func.GetResource("OM_BG_LowerLimit_Highlight") as SolidColorBrush;
                else
                    return Func.GetResource("OM_BG_Highlight") as SolidColorBrush;
            }
        }

        /// <summary>
        /// Bindings that use this converter must be one-way, since converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
