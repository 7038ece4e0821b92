/*
 * Tells which summary level a row holds: one fill, or totals by side and price, symbol or
 * security.
 */
namespace FilledReportModule
{
    public enum SummaryEnum
    {
        Detail = 0,
        PriceBsType = 1,
        Symbol = 2,
        Security = 3,
    }
}
