/*
 * Supplies SmallXmlParser with a content handler whose every callback, from start and end of
 * parsing through elements, text, whitespace and processing instructions, ignores its arguments
 * and returns.
 */
namespace Mono.Xml
{
	// A default do-nothing implementation of the callback interface.
	internal class DefaultHandler : SmallXmlParser.IContentHandler
	{
		public void OnStartParsing (SmallXmlParser parser) {}
		
		public void OnEndParsing (SmallXmlParser parser) {}
		
		public void OnStartElement (string name, SmallXmlParser.IAttrList attrs) {}
			
		public void OnEndElement (string name) {}
			
		public void OnChars (string s) {}
			
		public void OnIgnorableWhitespace (string s) {}
			
		public void OnProcessingInstruction (string name, string text) {}
	}
}
