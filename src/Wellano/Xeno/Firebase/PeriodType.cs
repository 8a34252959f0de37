/*
 * Time units from seconds up to years, in ascending order.
 */
namespace Wellano.Xeno.Firebase
{
    public enum PeriodType
    {
        Secound,
        Minute,
        Hour,
        Day,
        Month,
        Year,
    }
}
