using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Serialization
{
    /// <summary>
    /// Reading the number lists older battery files wrote as text, such as "2, 2, 2".
    /// </summary>
    public static class ParsingUtility
    {
        /// <summary>
        /// The integers of a comma- (or space-) separated list; an empty or null text gives none.
        /// </summary>
        public static List<int> ParseIntList(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return new List<int>();
            return text.Split(new[] { ',', ' ', ';' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(x => int.Parse(x.Trim(), CultureInfo.InvariantCulture))
                .ToList();
        }
    }
}
