/*
 * Turns each editor button type into an IRichFormat that wraps one delegate. The delegate changes
 * the RichTextBox's selection or inserts at its caret. Callers create a format for a button and
 * call SetFormat, and every dialog is shown modally inside that call. Cancelling a dialog leaves
 * the text unchanged. Point sizes become WPF device-independent pixels by multiplying by 96/72.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DemoRichText.Model
{
    public interface IRichFormat
    {
        void SetFormat(RichTextBox richTextBox);
    }

    public static class RichFormatFactory
    {
        public static IRichFormat CreateRichFormat(BTNType btnType)
        {
            switch (btnType)
            {
                // A size of 12 pt becomes 12 * 96 / 72 = 16. Tag must hold a boxed double, or the
                // unboxing cast throws.
                case BTNType.FontSize:
                    // EditWindow puts the chosen size, in points, in the editor's Tag.
                    return new RichFormat(r => r.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, (double)r.Tag * 96 / 72));
                case BTNType.Font:
                    return new RichFormat(r =>
                    {
                        System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog();
                        if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            r.Selection.ApplyPropertyValue(TextElement.FontFamilyProperty, new FontFamily(fd.Font.Name));
                            r.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, (double)fd.Font.SizeInPoints * 96 / 72);
                            // Weight and style are always set, so choosing a plain font also
                            // clears earlier bold or italic.
                            r.Selection.ApplyPropertyValue(TextElement.FontWeightProperty, fd.Font.Bold ? FontWeights.Bold : FontWeights.Normal);
                            r.Selection.ApplyPropertyValue(TextElement.FontStyleProperty, fd.Font.Italic ? FontStyles.Italic : FontStyles.Normal);
                        }
                    });
                case BTNType.BackgroundColor:
                    return new RichFormat(r => SetColor(r, TextElement.BackgroundProperty));
                case BTNType.ForeColor:
                    return new RichFormat(r => SetColor(r, TextElement.ForegroundProperty));
                case BTNType.StrikeLine:
                    return new RichFormat(r =>
                    {
                        // A selection with mixed decorations reads as
                        // DependencyProperty.UnsetValue, so the cast gives null and the selection
                        // counts as not struck.
                        TextDecorationCollection decorations = r.Selection.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection;
                        bool struck = decorations != null && decorations.Any(d => d.Location == TextDecorationLocation.Strikethrough);
                        // Removing the strikethrough replaces the whole collection, so it also
                        // drops any other decoration.
                        r.Selection.ApplyPropertyValue(Inline.TextDecorationsProperty, struck ? new TextDecorationCollection() : TextDecorations.Strikethrough);
                    });
                // Covers Pic and any value not matched above.
                default:
                    return new RichFormat(r =>
                    {
                        Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                        ofd.Filter = "图片|*.jpg;*.jpeg;*.png;*.bmp;*.gif";
                        if (ofd.ShowDialog() == true)
                        {
                            // The constructor inserts the container at the given position, so no
                            // reference needs to be kept.
                            new InlineUIContainer(new Image { Source = new BitmapImage(new Uri(ofd.FileName)) }, r.CaretPosition.GetInsertionPosition(LogicalDirection.Forward));
                        }
                    });
            }
        }

        private static void SetColor(RichTextBox r, DependencyProperty property)
        {
            System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog();
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                r.Selection.ApplyPropertyValue(property, new SolidColorBrush(Color.FromArgb(cd.Color.A, cd.Color.R, cd.Color.G, cd.Color.B)));
            }
        }

        private class RichFormat : IRichFormat
        {
            private readonly Action<RichTextBox> format;

            public RichFormat(Action<RichTextBox> format)
            {
                this.format = format;
            }

            /// <summary>
            /// The delegate runs anew on each call, so dialogs reopen every time.
            /// </summary>
            public void SetFormat(RichTextBox richTextBox)
            {
                format(richTextBox);
            }
        }
    }
}
