// Stand-in for the Code7248.word_reader library (not served by any registry): the text of a
// .docx/.docm/.dotx/.dotm file, read through the served DocumentFormat.OpenXml package.
using System;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Code7248.word_reader
{
    public class TextExtractor
    {
        private readonly string filePath;

        public TextExtractor(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>
        /// The document body, one line per paragraph.
        /// </summary>
        public string ExtractText()
        {
            using (var document = WordprocessingDocument.Open(filePath, false))
            {
                var body = document.MainDocumentPart.Document.Body;
                return string.Join(Environment.NewLine, body.Descendants<Paragraph>().Select(p => p.InnerText));
            }
        }
    }
}
