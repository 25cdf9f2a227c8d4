/*
 * Builds a FormattedText from a FlowDocument by flattening its text and reapplying each Run's
 * font, size, brush, stretch and decorations to the matching character range. GetText and
 * GetFormattedText walk the same sequence from GetRunsAndParagraphs, adding a Run's text length or
 * one newline per paragraph end, so their offsets line up.
 */
namespace CustomControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Documents;
    using System.Windows.Media;

    public static class FlowDocumentExtensions
    {
        /// <summary>
        /// 获取文本
        /// </summary>
        public static FormattedText GetFormattedText(this FlowDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            // The document-wide font settings act as defaults; the loop below overrides them run
            // by run.
            FormattedText formattedText = new FormattedText(
                GetText(doc),
                System.Globalization.CultureInfo.CurrentCulture,
                doc.FlowDirection,
                new Typeface(doc.FontFamily, doc.FontStyle, doc.FontWeight, doc.FontStretch),
                doc.FontSize,
                doc.Foreground);

            // pos must advance exactly as GetText appends. For example, a paragraph with runs "ab"
            // and "cde" gives ranges 0–2 and 2–5, then pos moves past the newline (two characters
            // on Windows) to 7.
            int pos = 0;
            foreach (TextElement te in GetRunsAndParagraphs(doc))
            {
                Run run = te as Run;
                if (run != null)
                {
                    int count = run.Text.Length;
                    formattedText.SetFontFamily(run.FontFamily, pos, count);
                    formattedText.SetFontStyle(run.FontStyle, pos, count);
                    formattedText.SetFontWeight(run.FontWeight, pos, count);
                    formattedText.SetFontSize(run.FontSize, pos, count);
                    formattedText.SetForegroundBrush(run.Foreground, pos, count);
                    formattedText.SetFontStretch(run.FontStretch, pos, count);
                    formattedText.SetTextDecorations(run.TextDecorations, pos, count);
                    pos += count;
                }
                else
                {
                    // for paragraphs
                    pos += Environment.NewLine.Length;
                }
            }

            return formattedText;
        }

        /// <summary>
        /// 获取文本段与段落
        /// </summary>
        private static IEnumerable<TextElement> GetRunsAndParagraphs(FlowDocument doc)
        {
            // Walks every context position and yields an element when the position sits just
            // before its end tag. Runs therefore come out in document order, and each paragraph
            // follows its own runs. Spans, line breaks and other elements yield nothing and add no
            // text.
            for (TextPointer position = doc.ContentStart; position != null && position.CompareTo(doc.ContentEnd) <= 0; position = position.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.ElementEnd)
                {
                    Run run = position.Parent as Run;
                    if (run != null)
                    {
                        yield return run;
                    }
                    else
                    {
                        Paragraph paragraph = position.Parent as Paragraph;
                        if (paragraph != null)
                        {
                            yield return paragraph;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取文本
        /// </summary>
        private static string GetText(FlowDocument doc)
        {
            StringBuilder text = new StringBuilder();

            foreach (TextElement te in GetRunsAndParagraphs(doc))
            {
                Run run = te as Run;
                text.Append(run == null ? Environment.NewLine : run.Text);
            }

            return text.ToString();
        }
    }
}
