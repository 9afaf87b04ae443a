using NBiDi.Extensions;

namespace System.Windows.BidiControls
{
    /// <summary>
    /// Shows its Text in the visual order that NBidi gives, where the standard TextBlock shows the
    /// logical order.
    /// </summary>
    public class TextBlock : System.Windows.Controls.ContentControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(OnTextChanged));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextBlock)d).Content = NBidi.NBidi.LogicalToVisual((string)e.NewValue ?? string.Empty);
        }

        /// <summary>
        /// String content is shown through a bidi TextBlock; other content stays as it is.
        /// </summary>
        internal static void ShowStringContent(System.Windows.Controls.ContentControl control, object newContent)
        {
            if (newContent is string)
                control.Content = new TextBlock { Text = (string)newContent };
        }
    }

    /// <summary>
    /// Keeps its Text logical, for bindings to read, and aligns right-to-left text to the right.
    /// </summary>
    public class TextBox : System.Windows.Controls.TextBox
    {
        public TextBox()
        {
            TextChanged += new System.Windows.Controls.TextChangedEventHandler(TextBox_TextChanged);
        }

        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextAlignment = NBiDiExtensions.IsTextNeedAlignToRight(Text ?? string.Empty) ? TextAlignment.Right : TextAlignment.Left;
        }
    }

    public class Button : System.Windows.Controls.Button
    {
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            TextBlock.ShowStringContent(this, newContent);
        }
    }

    public class HyperlinkButton : System.Windows.Controls.HyperlinkButton
    {
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            TextBlock.ShowStringContent(this, newContent);
        }
    }

    public class ListBox : System.Windows.Controls.ListBox { }

    public class DataGrid : System.Windows.Controls.DataGrid { }
}
