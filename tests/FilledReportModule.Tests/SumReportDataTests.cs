/*
 * Checks SumReportData rows of a fill summary. Subtotals at the security, symbol and
 * side-and-price levels add up quantity per side and keep a quantity-weighted average price for
 * each side. Fill rows book their own quantity on their own side. It also checks how a row's
 * bIsExpanded flag drives bIsVisible on the rows below it.
 */
using System.Collections.Generic;
using Xunit;
using static FilledReportModule.Tests.Fills;

namespace FilledReportModule.Tests
{
    public class SumReportDataTests
    {
        /// <summary>
        /// One fill under its security, symbol and side-and-price rows, linked as the summary links
        /// them.
        /// </summary>
        private static (SumReportData, SumReportData, SumReportData, SumReportData) Tree()
        {
            SumReportData[] rows =
            {
                new SumReportData(Fill("R1", 1, 1000, 85m), SummaryEnum.Security),
                new SumReportData(Fill("R1", 1, 1000, 85m), SummaryEnum.Symbol),
                new SumReportData(Fill("R1", 1, 1000, 85m), SummaryEnum.PriceBsType),
                new SumReportData(Fill("R1", 1, 1000, 85m)),
            };
            // Each row becomes the Parent of the next and is added to the earlier row's Children,
            // so the links run both ways: security, then symbol, then side-and-price, then the
            // fill.
            for (int i = 1; i < rows.Length; i++)
            {
                rows[i].Parent = rows[i - 1];
                rows[i - 1].Children.Add(rows[i]);
            }
            return (rows[0], rows[1], rows[2], rows[3]);
        }

        [Fact]
        public void A_subtotal_adds_fills_into_weighted_average_prices()
        {
            SumReportData subtotal = new SumReportData(Fill("R1", 1, 1000, 85m), SummaryEnum.Security);

            // The buy average becomes (1000 × 85 + 2000 × 86) / 3000 = 85.666…. Scaled by 10^10
            // that is 856666666666.67, and the expected long drops the fraction. The later fill's
            // time replaces the subtotal's time.
            subtotal.SumTheNewReport(new SumReportData(Fill("R2", 1, 2000, 86m, time: "09:01:00")));

            // A security subtotal is expected to sit at level 3.
            Assert.Equal(3, subtotal.iLevel);
            Assert.Equal(3000, subtotal.MatchBuyQty);
            Assert.Equal(856666666666L, subtotal.MatchBuyPrice);
            Assert.Equal("85.6666666666", subtotal.MatchBuyPriceString2);
            Assert.Equal("09:01:00", subtotal.Time);
            // The sell side has no quantity: it keeps its price and shows none.
            Assert.Equal(0, subtotal.MatchSellQty);
            Assert.Equal(0L, subtotal.MatchSellPrice);
            Assert.Equal("", subtotal.MatchSellPriceString2);

            // A sell fill sets the sell average to its own price of 90 and leaves the buy average
            // unchanged.
            subtotal.SumTheNewReport(new SumReportData(Fill("R3", 2, 100, 90m)));

            Assert.Equal(900000000000L, subtotal.MatchSellPrice);
            Assert.Equal(856666666666L, subtotal.MatchBuyPrice);
        }

        [Fact]
        public void A_subtotal_announces_its_new_average_prices_under_the_shown_names()
        {
            SumReportData subtotal = new SumReportData(Fill("R1", 1, 1000, 85m), SummaryEnum.Symbol);
            List<string> changed = new List<string>();
            subtotal.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // 1000 at 85 plus 1000 at 86 averages to 85.5. The sell fill that follows is what
            // makes the sell price text announce a change.
            subtotal.SumTheNewReport(new SumReportData(Fill("R2", 1, 1000, 86m)));
            subtotal.SumTheNewReport(new SumReportData(Fill("R3", 2, 100, 90m)));

            Assert.Contains("MatchBuyPriceString2", changed);
            Assert.Contains("MatchSellPriceString2", changed);
            Assert.Equal("85.5", subtotal.MatchBuyPriceString2);
        }

        [Fact]
        public void A_fill_row_books_its_quantity_on_its_own_side()
        {
            SumReportData sell = new SumReportData(Fill("R1", 2, 300, 90.25m));

            // A fill row, built with no summary kind, sits at level 0 and fills only its own side.
            // BrokerTradeLine joins the broker and the account with a slash.
            Assert.Equal(0, sell.iLevel);
            Assert.Equal(4, sell.ColorSide);
            Assert.Equal(300, sell.MatchSellQty);
            Assert.Equal("90.25", sell.MatchSellPriceString2);
            Assert.Equal(0, sell.MatchBuyQty);
            Assert.Equal("", sell.MatchBuyPriceString2);
            Assert.Equal("B1/A1", sell.BrokerTradeLine);
            Assert.Equal("OR1", sell.Orderid);
        }

        [Fact]
        public void Collapsing_a_security_hides_every_row_under_it_and_expanding_restores_them()
        {
            var (security, symbol, side, fill) = Tree();

            security.bIsExpanded = false;

            Assert.False(symbol.bIsVisible);
            Assert.False(side.bIsVisible);
            Assert.False(fill.bIsVisible);

            security.bIsExpanded = true;

            Assert.True(symbol.bIsVisible);
            Assert.True(side.bIsVisible);
            Assert.True(fill.bIsVisible);
        }

        [Fact]
        public void Expanding_a_security_keeps_the_rows_under_a_collapsed_child_hidden()
        {
            var (security, symbol, side, fill) = Tree();

            // Symbol is collapsed before its parent closes and reopens, and the rows under symbol
            // must stay hidden, so expanding restores rows only as far as each row's own flag
            // allows.
            symbol.bIsExpanded = false;
            security.bIsExpanded = false;
            security.bIsExpanded = true;

            Assert.True(symbol.bIsVisible);
            Assert.False(side.bIsVisible);
            Assert.False(fill.bIsVisible);
        }
    }
}
