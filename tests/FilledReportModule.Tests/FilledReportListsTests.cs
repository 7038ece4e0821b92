/*
 * Checks how xFilledReportLists gathers fed rows into the list it exposes. FilledReportList stays
 * null while rows arrive with the third Feed argument false, and a row fed with it true produces a
 * list. Rows are keyed by the id string passed to Feed.
 */
using System.Linq;
using Xunit;
using static FilledReportModule.Tests.Fills;

namespace FilledReportModule.Tests
{
    public class FilledReportListsTests
    {
        [Fact]
        public void A_burst_of_live_rows_is_listed_on_its_last_row_newest_first()
        {
            xFilledReportLists<ReportData> lists = new xFilledReportLists<ReportData>();
            ReportData first = new ReportData(Fill("R1", 1, 1000, 85m));
            ReportData second = new ReportData(Fill("R2", 2, 500, 86m));
            ReportData firstAgain = new ReportData(Fill("R1", 1, 1200, 85m));
            ReportData child = new ReportData(Fill("R3", 1, 10, 87m));

            lists.Feed(first, "R1", false, false);
            lists.Feed(second, "R2", false, false);
            // firstAgain carries id R1 a second time, and the expected list holds it but not
            // first.
            lists.Feed(firstAgain, "R1", false, false);

            Assert.Null(lists.FilledReportList);

            // The expected order is second, child, firstAgain, which is not the order the rows
            // were fed in.
            lists.Feed(child, "R3", true, second);

            Assert.Equal(new[] { second, child, firstAgain }, lists.FilledReportList.ToArray());
        }

        [Fact]
        public void Queried_rows_keep_their_order_and_each_last_row_gives_a_new_list()
        {
            xFilledReportLists<ReportData> lists = new xFilledReportLists<ReportData>();
            ReportData first = new ReportData(Fill("R1", 1, 1000, 85m));
            ReportData second = new ReportData(Fill("R2", 2, 500, 86m));

            lists.Feed(first, "R1", true, true);
            var shown = lists.FilledReportList;
            lists.Feed(second, "R2", true, true);

            Assert.Equal(new[] { first, second }, lists.FilledReportList.ToArray());
            // shown was taken after one row and still holds only that row, so a list once handed
            // out does not grow with later feeds.
            Assert.NotSame(shown, lists.FilledReportList);
            Assert.Single(shown);
        }
    }
}
