/*
 * Converts plain text with line breaks into simple paragraph HTML, and strips such HTML back to
 * text. Only Environment.NewLine sequences are treated as breaks.
 */
using System;
using System.Text.RegularExpressions;

namespace PrivoDex.Core.Utilities
{
    public static class HtmlParsingUtils
    {
        public static string ParseAsHtml(string input)
        {

            if (string.IsNullOrEmpty(input))
            {
                // Null stays null here, while StripHtmlTags turns null into an empty string.
                return input;
            }

            // Double breaks are replaced first so they become an empty paragraph rather than two
            // <br>. On a platform where the break is "\n", "a\n\nb\nc" becomes
            // "<p>a</p><p><br></p><p>b<br>c</p>".
            var output = "<p>" + input.Replace(Environment.NewLine + Environment.NewLine, "</p><p><br></p><p>").Replace(Environment.NewLine, "<br>") + "</p>";

            return output;
        }

        /// <summary>
        /// Removes any HTML tags from a string
        /// </summary>
        /// <param name="input">The string to remove HTML tags from.</param>
        /// <returns>The string with all HTML tags removed.</returns>
        public static string StripHtmlTags(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            // Removes any open paragraph tag at the beginning and any close paragraph tag at the end of the string. Used for example if you paste text in to the RTE
            string finalResult = input;
            if ((finalResult.Length >= 3) && (finalResult.Substring(0, 3) == "<p>"))
            {
                finalResult = finalResult.Substring(3) ?? "";
            }
            if ((finalResult.Length >= 4) && (finalResult.Substring(finalResult.Length - 4, 4) == "</p>"))
            {
                finalResult = finalResult.Substring(0, finalResult.Length - 4) ?? "";
            }
            
            // Empty paragraphs must go before the general <p> rule, or they would turn into two
            // breaks. Tracing the example above, "a</p><p><br></p><p>b<br>c" becomes
            // "a</p>\n<p>b<br>c", then "a\n\nb<br>c", and finally "a\n\nb\nc".
            finalResult = Regex.Replace(finalResult, "<p><br ?/?></ ?p>", Environment.NewLine);

            finalResult = Regex.Replace(finalResult, "<p>", Environment.NewLine);
            finalResult = Regex.Replace(finalResult, "</p>", string.Empty);

            if ((finalResult.Length >= 2) && (finalResult.Substring(0, 1) == "\n"))
            {
                finalResult = finalResult.Substring(1) ?? "";
            }

            finalResult = Regex.Replace(finalResult, @"<br ?/?>", Environment.NewLine);
            // Every remaining tag is removed only after <br> has become a break. Only &nbsp; and
            // &amp; are decoded, and &amp; goes last so "&amp;nbsp;" stays "&nbsp;".
            finalResult = Regex.Replace(finalResult, @"<[^>]*>", string.Empty);
            finalResult = Regex.Replace(finalResult, @"&nbsp;", " ");
            finalResult = Regex.Replace(finalResult, @"&amp;", "&");

            return finalResult;
        }
    }
}
