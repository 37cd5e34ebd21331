// Stand-in for the DevExpress RegEx input mask: decides whether text typed so far can still become
// a match of the mask's regular expression (literals, escapes, character classes, '.', groups with
// alternatives and the quantifiers ? * + {n} {n,} {n,m}; anchors are implied).
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    internal class RegExMask
    {
        /// <summary>One character (Char) or a group of alternatives, repeated Min to Max times.</summary>
        private class Part
        {
            public Regex Char;
            public List<List<Part>> Group;
            public int Min = 1;
            public int Max = 1;
        }

        private readonly string text;
        private bool reachedEnd;

        private RegExMask(string text)
        {
            this.text = text;
        }

        /// <summary>True when some continuation of the text matches the whole pattern.</summary>
        public static bool Accepts(string pattern, string text)
        {
            int index = 0;
            List<List<Part>> alternatives = ParseAlternatives(pattern, ref index);
            var mask = new RegExMask(text);
            foreach (int end in alternatives.SelectMany(a => mask.SequenceEnds(a, 0, 0)))
            {
                if (end == text.Length || mask.reachedEnd)
                    return true;
            }
            return mask.reachedEnd || text.Length == 0;
        }

        private IEnumerable<int> SequenceEnds(List<Part> sequence, int part, int position)
        {
            if (part == sequence.Count)
                return new[] { position };
            return RepeatEnds(sequence[part], 0, position).Distinct().SelectMany(p => SequenceEnds(sequence, part + 1, p));
        }

        private IEnumerable<int> RepeatEnds(Part part, int count, int position)
        {
            if (count >= part.Min)
                yield return position;
            if (count >= part.Max || reachedEnd)
                yield break;
            foreach (int next in OnceEnds(part, position).Distinct().ToList())
            {
                if (next > position)
                {
                    foreach (int end in RepeatEnds(part, count + 1, next))
                        yield return end;
                }
                else if (count < part.Min)
                {
                    yield return position;
                }
            }
        }

        private IEnumerable<int> OnceEnds(Part part, int position)
        {
            if (position == text.Length)
            {
                reachedEnd = true;
                return Enumerable.Empty<int>();
            }
            if (part.Char != null)
                return part.Char.IsMatch(text[position].ToString()) ? new[] { position + 1 } : Enumerable.Empty<int>();
            return part.Group.SelectMany(a => SequenceEnds(a, 0, position)).ToList();
        }

        private static List<List<Part>> ParseAlternatives(string pattern, ref int i)
        {
            var alternatives = new List<List<Part>> { new List<Part>() };
            while (i < pattern.Length && pattern[i] != ')')
            {
                char c = pattern[i];
                if (c == '|' || c == '^' || c == '$')
                {
                    if (c == '|')
                        alternatives.Add(new List<Part>());
                    i++;
                    continue;
                }
                Part part = new Part();
                if (c == '(')
                {
                    i += pattern.Substring(i).StartsWith("(?:") ? 3 : 1;
                    part.Group = ParseAlternatives(pattern, ref i);
                    i++;
                }
                else
                {
                    int start = i;
                    // DevExpress reads \R. , \R: and \R/ as the culture's decimal, time and date
                    // separators; here a backslash and the character after it go to .NET Regex
                    // unchanged.
                    if (c == '\\')
                        i += 2;
                    else if (c == '[')
                        i = ClassEnd(pattern, i) + 1;
                    else
                        i++;
                    part.Char = new Regex("^(?:" + pattern.Substring(start, i - start) + ")$");
                }
                ParseQuantifier(pattern, ref i, part);
                alternatives[alternatives.Count - 1].Add(part);
            }
            return alternatives;
        }

        private static int ClassEnd(string pattern, int i)
        {
            i += pattern[i + 1] == ']' ? 2 : 1;
            while (pattern[i] != ']')
                i += pattern[i] == '\\' ? 2 : 1;
            return i;
        }

        private static void ParseQuantifier(string pattern, ref int i, Part part)
        {
            if (i >= pattern.Length)
                return;
            char c = pattern[i];
            Match braces = Regex.Match(pattern.Substring(i), @"^\{(\d+)(,(\d*))?\}");
            if (c == '?' || c == '*' || c == '+')
            {
                part.Min = c == '+' ? 1 : 0;
                part.Max = c == '?' ? 1 : int.MaxValue;
                i++;
            }
            else if (braces.Success)
            {
                part.Min = int.Parse(braces.Groups[1].Value);
                part.Max = !braces.Groups[2].Success ? part.Min : braces.Groups[3].Value.Length == 0 ? int.MaxValue : int.Parse(braces.Groups[3].Value);
                i += braces.Length;
            }
            else
            {
                return;
            }
            if (i < pattern.Length && pattern[i] == '?')
                i++;
        }
    }
}
