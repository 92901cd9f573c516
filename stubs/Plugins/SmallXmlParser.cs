// Stands in for Mono's internal Mono.Xml.SmallXmlParser: only its two nested interfaces, which
// src/Mono/Xml/DefaultHandler.cs implements and takes; no parser is needed by the scripts.
namespace Mono.Xml
{
    public class SmallXmlParser
    {
        public interface IContentHandler
        {
            void OnStartParsing(SmallXmlParser parser);

            void OnEndParsing(SmallXmlParser parser);

            void OnStartElement(string name, IAttrList attrs);

            void OnEndElement(string name);

            void OnProcessingInstruction(string name, string text);

            void OnChars(string text);

            void OnIgnorableWhitespace(string text);
        }

        public interface IAttrList
        {
            int Length { get; }

            bool IsEmpty { get; }

            string GetName(int i);

            string GetValue(int i);

            string GetValue(string name);

            string[] Names { get; }

            string[] Values { get; }
        }
    }
}
