/*
 * Parses RTF text with RtfPipe's Parser and returns the resulting Document.
 */
using RtfPipe;
using Document = RtfPipe.Document;

namespace RenraTec.Helper.RTF
{
    public static class RTF_Reader
    {
        public static Document ReadRTF(string rtfText)
        {

            var parser = new RtfPipe.Parser(rtfText);

            var doc = parser.Parse();

            return doc;

        }



    }
}
