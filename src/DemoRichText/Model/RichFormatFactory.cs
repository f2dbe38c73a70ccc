using System;
using System.Windows.Controls;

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
            throw new NotImplementedException();
        }
    }
}
