/*
 * Exposes eleven keyword strings as static read-only properties. Each one is fetched from
 * LookupStrings by its own fixed number on every read instead of being held in a field.
 */
namespace evmebex.ooReport
{
    /// <summary>
    /// The keywords that DataCellItem.Formula compares, read from the same table entries as
    /// DataCellItem.SetFormula.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Nothing is cached here, so code that compares cell text against these keywords in a loop
        /// repeats the lookup on each pass.
        /// </summary>
        public static string vbTop
        {
            get { return LookupStrings.GetString(626086493); }
        }
        public static string vbRight
        {
            get { return LookupStrings.GetString(626086487); }
        }
        public static string vbLeft
        {
            get { return LookupStrings.GetString(626086467); }
        }
        public static string vbHLine
        {
            get { return LookupStrings.GetString(626086451); }
        }
        public static string vbVLine
        {
            get { return LookupStrings.GetString(626086445); }
        }
        public static string vbFullBox
        {
            get { return LookupStrings.GetString(626086439); }
        }
        public static string vbBottom
        {
            get { return LookupStrings.GetString(626086417); }
        }
        public static string vbframe
        {
            get { return LookupStrings.GetString(626086415); }
        }
        public static string lfPage
        {
            get { return LookupStrings.GetString(626086651); }
        }
        public static string lfPageTop
        {
            get { return LookupStrings.GetString(626086624); }
        }
        /// <summary>
        /// As with the others, the result is whatever LookupStrings returns for this number; the
        /// property adds no check or default.
        /// </summary>
        public static string vbMask
        {
            get { return LookupStrings.GetString(626086497); }
        }
    }
}
