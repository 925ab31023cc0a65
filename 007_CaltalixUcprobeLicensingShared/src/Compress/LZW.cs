/*
 * Compresses a string with LZW and returns a string whose characters are either literal input
 * characters or dictionary codes, starting at 256 and cast to char, for repeated phrases; no
 * decoder is defined here.
 */
using System.Collections.Generic;
using System.Linq;

namespace Caltalix.Ucprobe.Licensing.Shared.Compress
{
    public static class LZW
    {
        public static string Compress(string s)
        {
            var dictionary = new Dictionary<string, int>();
            char[] chars = s.ToArray();

            var result = new List<char>();       

            // Expects at least one character, since chars[0] is read before the loop.
            var w = chars[0].ToString();
            var index = 256;

            for (int i = 1; i < chars.Length; i++)
            {
                var c = chars[i];
                var wchar = w + c;
                if (dictionary.ContainsKey(wchar))
                {
                    w += c; // concatenate
                }
                else
                {

                    // For "ababab" the output is 'a', 'b', (char)256, (char)256, with "ab"=256,
                    // "ba"=257 and "aba"=258 added along the way.
                    if (w.Length > 1) result.Add((char)dictionary[w]);
                    else result.Add(w[0]);

                    dictionary[w + c] = index;
                    index++;
                    w = c.ToString();
                }
            }

            if (w.Length > 1) result.Add((char)dictionary[w]);
            else result.Add(w[0]);
            return new string(result.ToArray());
        }
    }
}
