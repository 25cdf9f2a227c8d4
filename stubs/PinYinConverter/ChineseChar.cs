// Stand-in for the pinyin converter's ChineseChar (not served by any registry). It knows no
// Chinese characters: it fails for every character the way the real one fails for a character it
// does not know, so the callers' own fallback runs. No pinyin table is written here.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.International.Converters.PinYinConverter
{
    public class ChineseChar
    {
        public ChineseChar(char ch)
        {
            throw new NotSupportedException("Not a known Chinese character: " + ch);
        }

        public ReadOnlyCollection<string> Pinyins { get; private set; }
    }
}
