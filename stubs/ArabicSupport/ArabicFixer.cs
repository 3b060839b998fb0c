// Stand-in for ArabicSupport: shapes Arabic letters into their joined presentation forms
// (isolated, final, initial, medial, by Unicode's tables) and reverses the line, so text that is
// drawn left to right reads right to left.
using System.Collections.Generic;
using System.Linq;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Each letter's isolated presentation form, and whether it joins the letter after it.
        static readonly Dictionary<char, (int form, bool dual)> letters = new Dictionary<char, (int, bool)>
        {
            ['\u0621'] = (0xFE80, false), ['\u0622'] = (0xFE81, false), ['\u0623'] = (0xFE83, false), ['\u0624'] = (0xFE85, false),
            ['\u0625'] = (0xFE87, false), ['\u0626'] = (0xFE89, true), ['\u0627'] = (0xFE8D, false), ['\u0628'] = (0xFE8F, true),
            ['\u0629'] = (0xFE93, false), ['\u062A'] = (0xFE95, true), ['\u062B'] = (0xFE99, true), ['\u062C'] = (0xFE9D, true),
            ['\u062D'] = (0xFEA1, true), ['\u062E'] = (0xFEA5, true), ['\u062F'] = (0xFEA9, false), ['\u0630'] = (0xFEAB, false),
            ['\u0631'] = (0xFEAD, false), ['\u0632'] = (0xFEAF, false), ['\u0633'] = (0xFEB1, true), ['\u0634'] = (0xFEB5, true),
            ['\u0635'] = (0xFEB9, true), ['\u0636'] = (0xFEBD, true), ['\u0637'] = (0xFEC1, true), ['\u0638'] = (0xFEC5, true),
            ['\u0639'] = (0xFEC9, true), ['\u063A'] = (0xFECD, true), ['\u0641'] = (0xFED1, true), ['\u0642'] = (0xFED5, true),
            ['\u0643'] = (0xFED9, true), ['\u0644'] = (0xFEDD, true), ['\u0645'] = (0xFEE1, true), ['\u0646'] = (0xFEE5, true),
            ['\u0647'] = (0xFEE9, true), ['\u0648'] = (0xFEED, false), ['\u0649'] = (0xFEEF, false), ['\u064A'] = (0xFEF1, true),
        };

        public static string Fix(string text)
        {
            char[] shaped = text.ToCharArray();
            for (int i = 0; i < text.Length; i++)
            {
                if (!letters.TryGetValue(text[i], out var l) || l.form == 0xFE80) continue;
                bool fromBefore = i > 0 && letters.TryGetValue(text[i - 1], out var b) && b.dual;
                bool toAfter = l.dual && i + 1 < text.Length && letters.ContainsKey(text[i + 1]);
                int offset = fromBefore ? (toAfter ? 3 : 1) : (toAfter ? 2 : 0);
                shaped[i] = (char)(l.form + offset);
            }
            return new string(shaped.Reverse().ToArray());
        }
    }
}
