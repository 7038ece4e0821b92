/*
 * Checks how ReportData turns one fill into a display row: the colour code for each side, the
 * copied fill fields, the price text taken from the scaled long, and what UpdateData changes and
 * announces.
 */
using System.Collections.Generic;
using Xunit;
using static FilledReportModule.Tests.Fills;

namespace FilledReportModule.Tests
{
    public class ReportDataTests
    {
        [Fact]
        public void A_buy_and_a_sell_fill_become_rows_coloured_by_side()
        {
            ReportData buy = new ReportData(Fill("R1", 1, 1000, 85.5m));
            ReportData sell = new ReportData(Fill("R2", 2, 500, 86m));

            // Side 1, a buy, is expected to give colour 3, and side 2, a sell, colour 4.
            Assert.Equal(3, buy.ColorSide);
            Assert.Equal(4, sell.ColorSide);
            Assert.Equal("OR1", buy.OrderID);
            Assert.Equal(1000, buy.MatchQty);
            Assert.Equal("85.5", buy.MatchPriceString2);
            Assert.Equal("09:00:00", sell.Time);
        }

        [Fact]
        public void A_fill_with_no_price_shows_no_price_text()
        {
            ReportData row = new ReportData(Fill("R1", 1, 1000, 0m));

            // A zero price leaves MatchPriceString as the fill's own text "0", while
            // MatchPriceString2 shows nothing.
            Assert.Equal("0", row.MatchPriceString);
            Assert.Equal("", row.MatchPriceString2);
        }

        [Fact]
        public void UpdateData_refreshes_the_fill_and_announces_the_shown_price()
        {
            ReportData row = new ReportData(Fill("R1", 1, 1000, 85m));
            List<string> changed = new List<string>();
            row.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The update changes side, quantity, price and time, and the assertions below expect
            // every one of them except the side to follow it.
            row.UpdateData(Fill("R1", 2, 1200, 85.5m, time: "09:05:00"));

            Assert.Equal(1200, row.MatchQty);
            Assert.Equal("85.5", row.MatchPriceString2);
            Assert.Equal("09:05:00", row.Time);
            Assert.Contains("MatchPriceString2", changed);
            // The side and its colour keep the values the row was built with.
            Assert.Equal(1, row.Side);
            Assert.Equal(3, row.ColorSide);
        }
    }
}
