// The element node of the game's small XML parser (see NanoXMLDocument.cs): reads one element's
// name, attributes, text value and sub-nodes, starting just after its '<'.
namespace EvvaRex.Shared
{
    public class NanoXMLNode : NanoXMLBase
    {
        string value;
        string name;
        System.Collections.Generic.List<NanoXMLNode> subNodes = new System.Collections.Generic.List<NanoXMLNode>();
        System.Collections.Generic.List<NanoXMLAttribute> attributes = new System.Collections.Generic.List<NanoXMLAttribute>();

        /// <summary>
        /// i rests on the first character after '<'. On return i is past the element's end:
        /// past "/>" for an empty element, otherwise past the matching "</name>".
        /// </summary>
        internal NanoXMLNode(string str, ref int i)
        {
            name = ParseAttributes(str, ref i, attributes, '>', '/');

            if (str[i] == '/')
            {
                // Empty element "<name ... />"
                ++i; // Skip over '/' character
                ++i; // Skip over '>' character
                return;
            }

            ++i; // Skip over '>' character
            var text = new System.Text.StringBuilder();
            while (true)
            {
                SkipSpaces(str, ref i);
                if (i >= str.Length)
                {
                    throw new XMLParsingException("Unexpected end of input inside <" + name + ">");
                }

                if (str[i] == '<')
                {
                    if (str[i + 1] == '/')
                    {
                        // Closing tag: skip "</name>"
                        i += 2;
                        var closing = GetValue(str, ref i, '>', (char)0, true);
                        if (closing != name)
                        {
                            throw new XMLParsingException("Expected </" + name + "> but found </" + closing + ">");
                        }

                        while (str[i] != '>')
                        {
                            ++i;
                        }

                        ++i; // Skip over '>' character
                        break;
                    }

                    if (string.CompareOrdinal(str, i, "<![CDATA[", 0, 9) == 0)
                    {
                        // CDATA keeps its text as is
                        i += 9;
                        var end = str.IndexOf("]]>", i, System.StringComparison.Ordinal);
                        if (end < 0)
                        {
                            throw new XMLParsingException("Unterminated CDATA in <" + name + ">");
                        }

                        text.Append(str, i, end - i);
                        i = end + 3;
                        continue;
                    }

                    if (str[i + 1] == '?' || str[i + 1] == '!')
                    {
                        // Processing instructions and other declarations inside an element are skipped
                        while (str[i] != '>')
                        {
                            ++i;
                        }

                        ++i;
                        continue;
                    }

                    ++i; // Skip over '<' character
                    subNodes.Add(new NanoXMLNode(str, ref i));
                }
                else
                {
                    // Text up to the next tag, without trailing white space
                    text.Append(Decode(GetValue(str, ref i, '<', (char)0, false).TrimEnd(' ', '\t', '\n', '\r')));
                }
            }

            value = text.ToString();
        }

        static string Decode(string s)
        {
            if (s.IndexOf('&') < 0)
            {
                return s;
            }

            return s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }

        public string Name => name;

        /// <summary>The element's text with entities decoded (empty when it has none).</summary>
        public string Value => value;

        public System.Collections.Generic.IEnumerable<NanoXMLNode> SubNodes => subNodes;

        public System.Collections.Generic.IEnumerable<NanoXMLAttribute> Attributes => attributes;

        /// <summary>The first sub-node with this name, or null.</summary>
        public NanoXMLNode SelectNode(string nodeName)
        {
            foreach (var node in subNodes)
            {
                if (node.name == nodeName)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>The attribute with this name, or null.</summary>
        public NanoXMLAttribute GetAttribute(string attributeName)
        {
            foreach (var attribute in attributes)
            {
                if (attribute.Name == attributeName)
                {
                    return attribute;
                }
            }

            return null;
        }
    }
}
