// Part of the Aspose.Pdf stand-in: a small reader and writer of PDF objects (the real library has its own
// full PDF engine). It reads the objects of an unencrypted PDF file (classic objects and object streams,
// streams unfiltered or FlateDecode) and writes the file back with a classic cross-reference table, every
// object it did not change written as it was read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Pdf
{
    internal sealed class PdfName
    {
        public PdfName(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return "/" + Name; }
    }

    internal sealed class PdfRef
    {
        public PdfRef(int number, int generation) { Number = number; Generation = generation; }
        public int Number { get; private set; }
        public int Generation { get; private set; }
        public override string ToString() { return Number + " " + Generation + " R"; }
    }

    /// <summary>A string as written in the file: "(literal)" or "&lt;hex&gt;".</summary>
    internal sealed class PdfString
    {
        public PdfString(string raw) { Raw = raw; }
        public string Raw { get; private set; }
        public override string ToString() { return Raw; }

        /// <summary>The bytes of the string, one char per byte.</summary>
        public string Bytes()
        {
            var result = new StringBuilder();
            string body = Raw.Substring(1, Raw.Length - 2);
            if (Raw[0] == '<')
            {
                string hex = Regex.Replace(body, @"\s", string.Empty);
                if (hex.Length % 2 == 1) hex += "0";
                for (int i = 0; i < hex.Length; i += 2) result.Append((char)Convert.ToByte(hex.Substring(i, 2), 16));
                return result.ToString();
            }
            for (int i = 0; i < body.Length; i++)
            {
                char c = body[i];
                if (c == '\r')
                {
                    result.Append('\n');
                    if (i + 1 < body.Length && body[i + 1] == '\n') i++;
                    continue;
                }
                if (c != '\\' || i + 1 >= body.Length)
                {
                    result.Append(c);
                    continue;
                }
                c = body[++i];
                int digits = 0, code = 0;
                while (digits < 3 && i < body.Length && body[i] >= '0' && body[i] <= '7') { code = code * 8 + body[i++] - '0'; digits++; }
                if (digits > 0) { result.Append((char)(code & 0xFF)); i--; continue; }
                switch (c)
                {
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case '\r': if (i + 1 < body.Length && body[i + 1] == '\n') i++; break;
                    case '\n': break;
                    default: result.Append(c); break;
                }
            }
            return result.ToString();
        }

        public static PdfString FromBytes(string bytes)
        {
            return new PdfString("(" + bytes.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", "\\r") + ")");
        }
    }

    internal sealed class PdfObject
    {
        public int Number;
        public int Generation;
        public object Value;
        public string Stream;   // the stream's data as stored (still filtered), one char per byte
        public string Raw;      // the object's body as read; null once the object is changed

        public Dictionary<string, object> Dictionary { get { return Value as Dictionary<string, object>; } }
    }

    /// <summary>Reads PDF values from text holding one char per byte.</summary>
    internal sealed class PdfLexer
    {
        private const string Delimiters = "()<>[]{}/%";
        private readonly string mText;
        private readonly bool mReferences;

        public PdfLexer(string text, int position, bool references)
        {
            mText = text;
            Position = position;
            mReferences = references;
        }

        public int Position { get; set; }

        public bool AtEnd { get { SkipSpace(); return Position >= mText.Length; } }

        public static bool IsSpace(char c) { return c == ' ' || c == '\r' || c == '\n' || c == '\t' || c == '\f' || c == '\0'; }

        public void SkipSpace()
        {
            while (Position < mText.Length)
            {
                if (IsSpace(mText[Position])) Position++;
                else if (mText[Position] == '%') { while (Position < mText.Length && mText[Position] != '\r' && mText[Position] != '\n') Position++; }
                else break;
            }
        }

        public bool Next(string keyword)
        {
            SkipSpace();
            return string.CompareOrdinal(mText, Position, keyword, 0, keyword.Length) == 0;
        }

        /// <summary>A value: a name, string, array, dictionary, reference, or the raw text of a number or keyword.</summary>
        public object ReadValue()
        {
            SkipSpace();
            char c = mText[Position];
            if (c == '/')
            {
                Position++;
                return new PdfName(ReadToken());
            }
            if (c == '(') return ReadLiteral();
            if (c == '<' && Next("<<"))
            {
                Position += 2;
                var dictionary = new Dictionary<string, object>();
                while (!Next(">>"))
                {
                    var key = (PdfName)ReadValue();
                    dictionary[key.Name] = ReadValue();
                }
                Position += 2;
                return dictionary;
            }
            if (c == '<')
            {
                int end = mText.IndexOf('>', Position);
                var hex = new PdfString(mText.Substring(Position, end + 1 - Position));
                Position = end + 1;
                return hex;
            }
            if (c == '[')
            {
                Position++;
                var array = new List<object>();
                while (!Next("]")) array.Add(ReadValue());
                Position++;
                return array;
            }
            string token = ReadToken();
            int number;
            if (mReferences && int.TryParse(token, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                int start = Position, generation;
                SkipSpace();
                if (int.TryParse(ReadToken(), NumberStyles.None, CultureInfo.InvariantCulture, out generation) && ReadTokenAfterSpace() == "R")
                {
                    return new PdfRef(number, generation);
                }
                Position = start;
            }
            return token;
        }

        public string ReadTokenAfterSpace()
        {
            SkipSpace();
            return ReadToken();
        }

        public string ReadToken()
        {
            int start = Position;
            while (Position < mText.Length && !IsSpace(mText[Position]) && Delimiters.IndexOf(mText[Position]) < 0) Position++;
            if (Position == start && Position < mText.Length) Position++;
            return mText.Substring(start, Position - start);
        }

        private PdfString ReadLiteral()
        {
            int start = Position, depth = 0;
            do
            {
                char c = mText[Position++];
                if (c == '\\') Position++;
                else if (c == '(') depth++;
                else if (c == ')') depth--;
            } while (depth > 0);
            return new PdfString(mText.Substring(start, Position - start));
        }
    }

    internal sealed class PdfFile
    {
        private static readonly Regex ObjectHeader = new Regex(@"(\d+)\s+(\d+)\s+obj\b");
        private readonly string mVersion;

        public PdfFile(string text)
        {
            Match version = Regex.Match(text.Substring(0, Math.Min(1024, text.Length)), @"%PDF-\d\.\d");
            if (!version.Success)
            {
                throw new NotSupportedException("The data is not a PDF file.");
            }
            mVersion = version.Value;
            Objects = new SortedDictionary<int, PdfObject>();
            int position = 0;
            for (Match header = ObjectHeader.Match(text); header.Success; header = ObjectHeader.Match(text, position))
            {
                int start = header.Index + header.Length;
                var lexer = new PdfLexer(text, start, true);
                var pdfObject = new PdfObject { Number = int.Parse(header.Groups[1].Value), Generation = int.Parse(header.Groups[2].Value), Value = lexer.ReadValue() };
                if (lexer.Next("stream"))
                {
                    int data = lexer.Position + 6;
                    if (text[data] == '\r') data++;
                    if (text[data] == '\n') data++;
                    int end = text.IndexOf("endstream", data, StringComparison.Ordinal);
                    int dataEnd = end;
                    if (dataEnd > data && text[dataEnd - 1] == '\n') dataEnd--;
                    if (dataEnd > data && text[dataEnd - 1] == '\r') dataEnd--;
                    string length = pdfObject.Dictionary["Length"] as string;
                    int declared;
                    pdfObject.Stream = length != null && int.TryParse(length, out declared) && data + declared <= end
                        ? text.Substring(data, declared) : text.Substring(data, dataEnd - data);
                    lexer.Position = end + 9;
                }
                int endObject = text.IndexOf("endobj", lexer.Position, StringComparison.Ordinal);
                if (endObject < 0)
                {
                    break;
                }
                pdfObject.Raw = text.Substring(start, endObject - start);
                Objects[pdfObject.Number] = pdfObject;
                position = endObject + 6;
            }

            int trailerAt = text.LastIndexOf("trailer", StringComparison.Ordinal);
            Trailer = trailerAt >= 0 ? new PdfLexer(text, trailerAt + 7, true).ReadValue() as Dictionary<string, object> : null;
            foreach (PdfObject streamObject in Objects.Values.Where(o => o.Dictionary != null && o.Stream != null).ToList())
            {
                if (IsType(streamObject.Dictionary, "XRef") && (Trailer == null || !Trailer.ContainsKey("Root")))
                {
                    Trailer = streamObject.Dictionary;
                }
                if (IsType(streamObject.Dictionary, "ObjStm"))
                {
                    ReadObjectStream(streamObject);
                }
            }
            if (Trailer == null || !Trailer.ContainsKey("Root"))
            {
                throw new NotSupportedException("The PDF file has no trailer naming its catalog.");
            }
            if (Trailer.ContainsKey("Encrypt"))
            {
                throw new NotSupportedException("The Aspose.Pdf stand-in reads only unencrypted PDF files.");
            }
        }

        public SortedDictionary<int, PdfObject> Objects { get; private set; }

        public Dictionary<string, object> Trailer { get; private set; }

        public static bool IsType(Dictionary<string, object> dictionary, string type)
        {
            object value;
            return dictionary.TryGetValue("Type", out value) && value is PdfName && ((PdfName)value).Name == type;
        }

        public object Resolve(object value)
        {
            PdfObject target;
            var reference = value as PdfRef;
            return reference == null ? value : Objects.TryGetValue(reference.Number, out target) ? target.Value : null;
        }

        public PdfObject Get(object reference)
        {
            PdfObject target;
            return reference is PdfRef && Objects.TryGetValue(((PdfRef)reference).Number, out target) ? target : null;
        }

        /// <summary>The stream's data with its filter undone: none or FlateDecode without a predictor.</summary>
        public string Decode(PdfObject streamObject)
        {
            object filter;
            if (!streamObject.Dictionary.TryGetValue("Filter", out filter))
            {
                return streamObject.Stream;
            }
            var filters = Resolve(filter) as List<object> ?? new List<object> { Resolve(filter) };
            if (filters.Count == 0)
            {
                return streamObject.Stream;
            }
            var parameters = Resolve(streamObject.Dictionary.ContainsKey("DecodeParms") ? streamObject.Dictionary["DecodeParms"] : null);
            if (filters.Count > 1 || !(filters[0] is PdfName) || ((PdfName)filters[0]).Name != "FlateDecode"
                || (parameters is Dictionary<string, object> && ((Dictionary<string, object>)parameters).ContainsKey("Predictor")))
            {
                throw new NotSupportedException("The Aspose.Pdf stand-in reads only streams that are unfiltered or FlateDecode without a predictor.");
            }
            byte[] data = streamObject.Stream.Select(c => (byte)c).ToArray();
            using (var input = new MemoryStream(data, 2, data.Length - 2))
            using (var inflater = new DeflateStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                inflater.CopyTo(output);
                return new string(output.ToArray().Select(b => (char)b).ToArray());
            }
        }

        /// <summary>Sets a stream's data, stored unfiltered.</summary>
        public void SetStream(PdfObject streamObject, string data)
        {
            streamObject.Dictionary.Remove("Filter");
            streamObject.Dictionary.Remove("DecodeParms");
            streamObject.Dictionary["Length"] = data.Length.ToString(CultureInfo.InvariantCulture);
            streamObject.Stream = data;
            streamObject.Raw = null;
        }

        private void ReadObjectStream(PdfObject objectStream)
        {
            string data = Decode(objectStream);
            int count = int.Parse((string)Resolve(objectStream.Dictionary["N"]));
            int first = int.Parse((string)Resolve(objectStream.Dictionary["First"]));
            var lexer = new PdfLexer(data, 0, false);
            var entries = new List<int[]>();
            for (int i = 0; i < count; i++)
            {
                entries.Add(new[] { int.Parse(lexer.ReadTokenAfterSpace()), int.Parse(lexer.ReadTokenAfterSpace()) });
            }
            for (int i = 0; i < count; i++)
            {
                int start = first + entries[i][1];
                int end = i + 1 < count ? first + entries[i + 1][1] : data.Length;
                if (!Objects.ContainsKey(entries[i][0]))
                {
                    Objects[entries[i][0]] = new PdfObject { Number = entries[i][0], Value = new PdfLexer(data, start, true).ReadValue(), Raw = data.Substring(start, end - start) };
                }
            }
        }

        public string Write()
        {
            var output = new StringBuilder(mVersion + "\n%\u00E2\u00E3\u00CF\u00D3\n");
            var offsets = new SortedDictionary<int, int>();
            foreach (PdfObject pdfObject in Objects.Values)
            {
                var dictionary = pdfObject.Dictionary;
                if (dictionary != null && (IsType(dictionary, "XRef") || IsType(dictionary, "ObjStm")))
                {
                    continue;
                }
                offsets[pdfObject.Number] = output.Length;
                output.Append(pdfObject.Number).Append(' ').Append(pdfObject.Generation).Append(" obj\n");
                if (pdfObject.Raw != null)
                {
                    output.Append(pdfObject.Raw.Trim('\r', '\n'));
                }
                else
                {
                    output.Append(Serialize(pdfObject.Value));
                    if (pdfObject.Stream != null) output.Append("\nstream\n").Append(pdfObject.Stream).Append("\nendstream");
                }
                output.Append("\nendobj\n");
            }
            int size = Objects.Count == 0 ? 1 : Objects.Keys.Max() + 1;
            int xref = output.Length;
            output.Append("xref\n0 ").Append(size).Append("\n0000000000 65535 f \n");
            for (int number = 1; number < size; number++)
            {
                output.Append(offsets.ContainsKey(number)
                    ? offsets[number].ToString("D10") + " " + Objects[number].Generation.ToString("D5") + " n \n"
                    : "0000000000 65535 f \n");
            }
            var trailer = new Dictionary<string, object> { { "Size", size.ToString(CultureInfo.InvariantCulture) } };
            foreach (string key in new[] { "Root", "Info", "ID" }.Where(Trailer.ContainsKey))
            {
                trailer[key] = Trailer[key];
            }
            output.Append("trailer\n").Append(Serialize(trailer)).Append("\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return output.ToString();
        }

        public static string Serialize(object value)
        {
            var dictionary = value as Dictionary<string, object>;
            if (dictionary != null)
            {
                return "<<" + string.Concat(dictionary.Select(pair => "/" + pair.Key + " " + Serialize(pair.Value) + " ")) + ">>";
            }
            var array = value as List<object>;
            return array != null ? "[" + string.Join(" ", array.Select(Serialize)) + "]" : value.ToString();
        }
    }
}
