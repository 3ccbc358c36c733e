// Stand-in for MvvmCross.Binding core types: MvxBindingMode, the binding description and a
// parser for the "Target Source, Converter=Name, ConverterParameter=x, FallbackValue=y,
// Mode=TwoWay; Target Converter(Source, Parameter); ..." text used by MvxBind layout attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource
    }

    public class MvxBindingDescription
    {
        /// <summary>Target property, event or custom binding name; null means the target type's default.</summary>
        public string TargetName { get; set; }

        /// <summary>Dotted property path on the data context; empty or "." is the data context itself.</summary>
        public string SourcePath { get; set; }

        public IMvxValueConverter Converter { get; set; }
        public string ConverterName { get; set; }
        public object ConverterParameter { get; set; }
        public object FallbackValue { get; set; }
        public MvxBindingMode Mode { get; set; }

        public override string ToString() => $"{TargetName} {SourcePath}";
    }

    public static class MvxBindingDescriptionParser
    {
        public static IList<MvxBindingDescription> Parse(string text)
        {
            var result = new List<MvxBindingDescription>();
            if (string.IsNullOrWhiteSpace(text)) return result;
            foreach (var part in Split(text, ';'))
            {
                var trimmed = part.Trim();
                if (trimmed.Length == 0) continue;
                var space = IndexOfWhiteSpace(trimmed);
                var description = new MvxBindingDescription
                {
                    TargetName = space < 0 ? trimmed : trimmed.Substring(0, space),
                    SourcePath = string.Empty
                };
                var rest = space < 0 ? string.Empty : trimmed.Substring(space + 1);
                var first = true;
                foreach (var item in Split(rest, ','))
                {
                    var clause = item.Trim();
                    var equals = clause.IndexOf('=');
                    // Only the single-converter forms Name(Path) and Name(Path, Parameter) are
                    // handled. MvvmCross's Tibet syntax also evaluates nested calls, combiners,
                    // literals and operators, but this stub does not.
                    if (first && equals < 0)
                    {
                        // "Converter(Path)" or "Converter(Path, Parameter)" names the converter in front of the path.
                        var open = clause.IndexOf('(');
                        if (open > 0 && clause.EndsWith(")"))
                        {
                            description.ConverterName = clause.Substring(0, open).Trim();
                            var inner = Split(clause.Substring(open + 1, clause.Length - open - 2), ',').Select(a => a.Trim()).ToList();
                            clause = inner[0];
                            if (inner.Count > 1) description.ConverterParameter = ParseValue(inner[1]);
                        }
                        description.SourcePath = clause == "." ? string.Empty : clause;
                        first = false;
                        continue;
                    }
                    first = false;
                    if (equals < 0) continue;
                    var key = clause.Substring(0, equals).Trim();
                    var value = clause.Substring(equals + 1).Trim();
                    // Only these five keys are known here. Any other key throws FormatException,
                    // including the CommandParameter clause that MvvmCross's Swiss syntax accepts.
                    switch (key)
                    {
                        case "Path": description.SourcePath = value == "." ? string.Empty : value; break;
                        case "Converter": description.ConverterName = Unquote(value); break;
                        case "ConverterParameter": description.ConverterParameter = ParseValue(value); break;
                        case "FallbackValue": description.FallbackValue = ParseValue(value); break;
                        case "Mode": description.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value, true); break;
                        default: throw new FormatException($"Unknown binding clause '{key}' in '{text}'");
                    }
                }
                result.Add(description);
            }
            return result;
        }

        static int IndexOfWhiteSpace(string text)
        {
            for (var i = 0; i < text.Length; i++) if (char.IsWhiteSpace(text[i])) return i;
            return -1;
        }

        static object ParseValue(string value)
        {
            if (value.Length >= 2 && (value[0] == '\'' || value[0] == '"')) return Unquote(value);
            if (value == "null") return null;
            if (bool.TryParse(value, out var flag)) return flag;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)) return number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var real)) return real;
            return value;
        }

        static string Unquote(string value)
            => value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0]
                ? value.Substring(1, value.Length - 2) : value;

        static IEnumerable<string> Split(string text, char separator)
        {
            var current = new StringBuilder();
            char quote = '\0';
            var depth = 0;
            foreach (var c in text)
            {
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '\'' || c == '"') quote = c;
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == separator && depth == 0) { yield return current.ToString(); current.Clear(); continue; }
                current.Append(c);
            }
            yield return current.ToString();
        }
    }
}
