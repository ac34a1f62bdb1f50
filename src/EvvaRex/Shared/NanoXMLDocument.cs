/*
 * Small XML reader over a string with a shared index. The base class skips whitespace and
 * comments, reads bare values, and parses an element name plus its quoted attributes. The document
 * constructor walks the prolog, collecting declaration attributes and skipping <! entries until
 * the first element, which becomes the root.
 */
namespace EvvaRex.Shared
{
	public class NanoXMLBase
	{
		protected static bool IsSpace(char c)
		{
			return c == ' ' || c == '\t' || c == '\n' || c == '\r';
		}

		protected static void SkipSpaces(string str, ref int i)
		{
			while (i < str.Length)
			{
				if (!IsSpace(str[i]))
				{
					// Parse comments
					if (str[i] == '<' && i + 4 < str.Length && str[i + 1] == '!' && str[i + 2] == '-' && str[i + 3] == '-')
					{
						i += 4;

						// For "<!-- a -->", i lands on the first closing '-', the += 2 moves it to
						// '>', and the ++i below passes it.
						while (i + 2 < str.Length && (str[i] != '-' || str[i + 1] != '-'))
						{
							++i;
						}

						i += 2;
					}
					else
					{
						break;
					}
				}

				++i;
			}
		}

		protected static string GetValue(string str, ref int i, char endChar, char endChar2, bool stopOnSpace)
		{
			var start = i;
			// No bounds check: a value without a terminator runs past the end and throws
			// IndexOutOfRangeException. Callers pass (char)0 to mean no second end character.
			while ((!stopOnSpace || !IsSpace(str[i])) && str[i] != endChar && str[i] != endChar2)
				++i;

			return str.Substring(start, i - start);
		}

		protected static bool IsQuote(char c)
		{
			return c == '"' || c == '\'';
		}

		protected static string ParseAttributes(string str, ref int i, System.Collections.Generic.List<NanoXMLAttribute> attributes, char endChar, char endChar2)
		{
			SkipSpaces(str, ref i);
			// The first word is the element name, which is returned; i is left on endChar or
			// endChar2.
			var name = GetValue(str, ref i, endChar, endChar2, true);
			SkipSpaces(str, ref i);
			while (str[i] != endChar && str[i] != endChar2)
			{
				var key = GetValue(str, ref i, '=', (char)0, true);
				SkipSpaces(str, ref i);
				++i; // Skip over '=' char
				SkipSpaces(str, ref i);
				var startQuote = str[i];
				if (!IsQuote(startQuote))
				{
					throw new XMLParsingException("Unexpected token after " + key);
				}

				++i; // Skip over start "'" char
				// The value ends only at the matching quote, so it may contain spaces or the other
				// kind of quote; entities are not decoded.
				var val = GetValue(str, ref i, startQuote, (char)0, false);
				++i; // Skip over end "'" char
				attributes.Add(new NanoXMLAttribute(key, val));
				SkipSpaces(str, ref i);
			}

			return name;
		}
	}

	public class NanoXMLDocument : NanoXMLBase
	{
		System.Collections.Generic.List<NanoXMLAttribute> declarations = new System.Collections.Generic.List<NanoXMLAttribute>();
		NanoXMLNode rootNode;

		public NanoXMLDocument(string xmlString)
		{
			int i = 0;
			while (true)
			{
				SkipSpaces(xmlString, ref i);
				if (xmlString[i] != '<')
				{
					throw new XMLParsingException("Unexpected token");
				}

				++i;
				if (xmlString[i] == '?')
				{
					// De-serialize declaration
					++i;
					// For <?xml version="1.0"?>, the name xml is discarded, version=1.0 is stored,
					// and i stops on '?'.
					ParseAttributes(xmlString, ref i, declarations, '?', '>');
					++i; // Skip over '?' character
					++i; // skip over '>'
				}
				else if (xmlString[i] == '!')
				{
					// Parse comments
					while (xmlString[i] != '>')
					{
						++i;
					}

					++i;
				}
				else
				{
					rootNode = new NanoXMLNode(xmlString, ref i);
					break;
				}
			}
		}

		public NanoXMLNode RootNode => rootNode;

		public System.Collections.Generic.IEnumerable<NanoXMLAttribute> Declarations => declarations;
	}

	public class NanoXMLAttribute
	{
		string name;
		string value;

		internal NanoXMLAttribute(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		public string Name => name;

		public string Value => value;
	}

	class XMLParsingException : System.Exception
	{
		public XMLParsingException(string message) : base(message)
		{
		}
	}
}
