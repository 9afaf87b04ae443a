using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NBiDi.Extensions;

namespace TorriLix.SilverlightRTL.RTL
{
    /// <summary>
    /// Turns a wrapping TextBlock into one NoWrap TextBlock per row, each in visual order, placed
    /// in the source's canvas where the source's text showed.
    /// </summary>
    public static class SilverlightAlignmenetParagraphsToRowsAlgorithem
    {
        /// <summary>
        /// Rows of right-to-left paragraphs end at the source's right edge, the others start at its
        /// left edge. The source leaves the canvas; the rows are returned.
        /// </summary>
        public static List<TextBlock> RtlTextBlockToWrappingScenarios(TextBlock textBlockToRTL, bool forceAllParagraphsAsRTL)
        {
            Canvas parentCanvas = (Canvas)textBlockToRTL.Parent;
            double left = Canvas.GetLeft(textBlockToRTL);
            double top = Canvas.GetTop(textBlockToRTL);
            List<TextBlock> rows = new List<TextBlock>();

            foreach (string paragraph in NBiDiExtensions.SplitToParagraphs(textBlockToRTL.Text))
            {
                bool paragraphIsRTL = forceAllParagraphsAsRTL || NBiDiExtensions.IsTextNeedAlignToRight(paragraph);
                foreach (string rowText in WrapParagraphToRows(textBlockToRTL, paragraph))
                {
                    TextBlock row = CreateRow(textBlockToRTL, NBidi.NBidi.LogicalToVisual(NBiDiExtensions.GetLTRorRTLStarterCharcterForLine(paragraphIsRTL) + rowText));
                    Canvas.SetTop(row, top + rows.Count * row.ActualHeight);
                    Canvas.SetLeft(row, paragraphIsRTL ? left + textBlockToRTL.Width - row.ActualWidth : left);
                    parentCanvas.Children.Add(row);
                    rows.Add(row);
                }
            }

            parentCanvas.Children.Remove(textBlockToRTL);
            return rows;
        }

        /// <summary>
        /// Breaks after spacer characters, as many words to a row as fit the source's Width. A word
        /// wider than the Width stands alone on its row.
        /// </summary>
        private static List<string> WrapParagraphToRows(TextBlock textBlockToRTL, string paragraph)
        {
            List<string> rows = new List<string>();
            TextBlock measure = CreateRow(textBlockToRTL, string.Empty);
            string row = string.Empty;
            string word = string.Empty;
            for (int i = 0; i < paragraph.Length; ++i)
            {
                word += paragraph[i];
                if (i < paragraph.Length - 1 && !NBiDiExtensions.IsSpacerCharcter(paragraph[i]))
                    continue;
                measure.Text = (row + word).TrimEnd();
                if (row.Length > 0 && measure.ActualWidth > textBlockToRTL.Width)
                {
                    rows.Add(row.TrimEnd());
                    row = string.Empty;
                }
                row += word;
                word = string.Empty;
            }
            rows.Add(row.TrimEnd());
            return rows;
        }

        private static TextBlock CreateRow(TextBlock textBlockToRTL, string text)
        {
            return new TextBlock
            {
                Text = text,
                TextWrapping = TextWrapping.NoWrap,
                FontFamily = textBlockToRTL.FontFamily,
                FontSize = textBlockToRTL.FontSize,
                FontWeight = textBlockToRTL.FontWeight
            };
        }
    }
}
