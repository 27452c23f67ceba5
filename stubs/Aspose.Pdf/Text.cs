// Stands in for Aspose.Pdf's Text namespace: TextFragmentAbsorber, TextFragmentCollection, TextFragment,
// TextFragmentState, Font and FontRepository. The real absorber finds a phrase anywhere in a page's laid
// out text; this stand-in finds it inside one text-showing operation of a page's content stream (Tj, ', "
// or TJ, whose strings are joined), in fonts whose strings hold one byte per character (read as
// Windows-1252); text in composite (Type0) fonts is not searched. Setting a fragment's Text rewrites that
// operation as one string in the same font, kerning dropped; Document.Save stores the stream unfiltered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Pdf.Text
{
    public class Font
    {
        internal Font(string fontName, bool isSimple)
        {
            FontName = fontName;
            IsSimple = isSimple;
        }

        public string FontName { get; private set; }

        internal bool IsSimple { get; private set; }
    }

    public static class FontRepository
    {
        /// <summary>The stand-in draws with the fonts a document already holds, so a font is known by its name alone.</summary>
        public static Font FindFont(string fontName)
        {
            return new Font(fontName, true);
        }
    }

    public class TextFragmentAbsorber
    {
        private readonly string mPhrase;

        public TextFragmentAbsorber(string phrase)
        {
            mPhrase = phrase;
            TextFragments = new TextFragmentCollection();
        }

        public TextFragmentCollection TextFragments { get; private set; }

        /// <summary>Finds the phrase in one content stream of a page; returns the font in force at its end.</summary>
        internal string Visit(ContentStream content, string font, Func<string, Font> fontOf)
        {
            foreach (ShowText show in content.Shows)
            {
                Font showFont = fontOf(show.FontResource ?? font);
                for (int index = string.IsNullOrEmpty(mPhrase) || !showFont.IsSimple ? -1 : show.Text.IndexOf(mPhrase, StringComparison.Ordinal);
                     index >= 0;
                     index = show.Text.IndexOf(mPhrase, index + mPhrase.Length, StringComparison.Ordinal))
                {
                    var fragment = new TextFragment(show, index, mPhrase.Length, showFont);
                    show.Fragments.Add(fragment);
                    TextFragments.Add(fragment);
                }
            }
            return content.FinalFont ?? font;
        }
    }

    public class TextFragmentCollection : IEnumerable<TextFragment>
    {
        private readonly List<TextFragment> mFragments = new List<TextFragment>();

        internal void Add(TextFragment fragment)
        {
            mFragments.Add(fragment);
        }

        public IEnumerator<TextFragment> GetEnumerator()
        {
            return mFragments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TextFragment
    {
        private readonly ShowText mShow;

        internal TextFragment(ShowText show, int index, int length, Font font)
        {
            mShow = show;
            Index = index;
            Length = length;
            TextState = new TextFragmentState(font);
        }

        internal int Index { get; set; }

        internal int Length { get; set; }

        public TextFragmentState TextState { get; private set; }

        public string Text
        {
            get { return mShow.Text.Substring(Index, Length); }
            set { mShow.Replace(this, value ?? string.Empty); }
        }
    }

    public class TextFragmentState
    {
        private readonly Font mFont;

        internal TextFragmentState(Font font)
        {
            mFont = font;
        }

        /// <summary>A fragment stays in the font it was written in; setting that same font again changes nothing.</summary>
        public Font Font
        {
            get { return mFont; }
            set
            {
                if (value == null || value.FontName != mFont.FontName)
                {
                    throw new NotSupportedException("The Aspose.Pdf stand-in keeps each text fragment in the font it was written in.");
                }
            }
        }
    }

    /// <summary>One text-showing operation of a content stream.</summary>
    internal sealed class ShowText
    {
        public int Start;
        public int End;
        public string Operator;
        public string Prefix;
        public string FontResource;
        public string Text;
        public bool IsChanged;
        public readonly List<TextFragment> Fragments = new List<TextFragment>();

        public void Replace(TextFragment fragment, string value)
        {
            Text = Text.Substring(0, fragment.Index) + value + Text.Substring(fragment.Index + fragment.Length);
            foreach (TextFragment later in Fragments.Where(f => f.Index > fragment.Index))
            {
                later.Index += value.Length - fragment.Length;
            }
            fragment.Length = value.Length;
            IsChanged = true;
        }
    }

    /// <summary>A page content stream read into its text-showing operations; the rest is kept as it was.</summary>
    internal sealed class ContentStream
    {
        internal static readonly Encoding TextEncoding = Encoding.GetEncoding(1252);
        private static readonly Regex ImageEnd = new Regex(@"\sEI(?=\s|$)");
        private readonly string mContent;

        public ContentStream(PdfObject streamObject, string content)
        {
            StreamObject = streamObject;
            mContent = content;
            Shows = new List<ShowText>();
            var lexer = new PdfLexer(content, 0, false);
            var operands = new List<KeyValuePair<int, object>>();
            var saved = new Stack<string>();
            string font = null;
            while (!lexer.AtEnd)
            {
                int start = lexer.Position;
                object value = lexer.ReadValue();
                string token = value as string;
                if (token == null || token == "true" || token == "false" || token == "null" || "+-.0123456789".IndexOf(token[0]) >= 0)
                {
                    operands.Add(new KeyValuePair<int, object>(start, value));
                    continue;
                }
                switch (token)
                {
                    case "BI":
                        while (!lexer.AtEnd && (lexer.ReadValue() as string) != "ID")
                        {
                        }
                        Match end = ImageEnd.Match(content, Math.Min(content.Length, lexer.Position + 1));
                        lexer.Position = end.Success ? end.Index + end.Length : content.Length;
                        break;
                    case "q":
                        saved.Push(font);
                        break;
                    case "Q":
                        font = saved.Count > 0 ? saved.Pop() : font;
                        break;
                    case "Tf":
                        font = operands.Count > 0 && operands[0].Value is PdfName ? ((PdfName)operands[0].Value).Name : font;
                        FinalFont = font;
                        break;
                    case "Tj":
                    case "'":
                    case "\"":
                    case "TJ":
                        if (operands.Count == 0)
                        {
                            break;
                        }
                        object shown = operands[operands.Count - 1].Value;
                        var strings = shown as List<object> ?? new List<object> { shown };
                        string bytes = string.Concat(strings.OfType<PdfString>().Select(s => s.Bytes()));
                        Shows.Add(new ShowText
                        {
                            Start = operands[0].Key,
                            End = lexer.Position,
                            Operator = token,
                            Prefix = token == "\"" && operands.Count == 3 ? content.Substring(operands[0].Key, operands[2].Key - operands[0].Key) : string.Empty,
                            FontResource = font,
                            Text = TextEncoding.GetString(bytes.Select(c => (byte)c).ToArray())
                        });
                        break;
                }
                operands.Clear();
            }
        }

        public PdfObject StreamObject { get; private set; }

        public List<ShowText> Shows { get; private set; }

        /// <summary>The font resource set last in this stream, or null when it sets none.</summary>
        public string FinalFont { get; private set; }

        public bool IsChanged
        {
            get { return Shows.Any(s => s.IsChanged); }
        }

        public string ToContent()
        {
            var result = new StringBuilder();
            int position = 0;
            foreach (ShowText show in Shows)
            {
                result.Append(mContent, position, show.Start - position);
                if (show.IsChanged)
                {
                    string bytes = new string(TextEncoding.GetBytes(show.Text).Select(b => (char)b).ToArray());
                    result.Append(show.Prefix).Append(PdfString.FromBytes(bytes)).Append(' ').Append(show.Operator == "TJ" ? "Tj" : show.Operator);
                }
                else
                {
                    result.Append(mContent, show.Start, show.End - show.Start);
                }
                position = show.End;
            }
            return result.Append(mContent, position, mContent.Length - position).ToString();
        }
    }
}
