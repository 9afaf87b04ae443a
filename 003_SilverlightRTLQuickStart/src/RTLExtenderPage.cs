/*
 * Lets browser script, which reaches the canvas as "page", show text in a new "tbx4" text block
 * that the RTL extender then converts. Each call first removes the RTL blocks the extender made
 * for the previous "tbx4" and drops their map entry. A button press restarts Timeline1.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using TorriLix.SilverlightRTL.RTL;

namespace SilverlightRTL.QuickStart
{
    [Scriptable]
    public partial class RTLExtenderPage : Canvas
    {
        #region Constructor
        public RTLExtenderPage()
        {
            // Component setup and script registration wait for Loaded instead of running in the
            // constructor.
            this.Loaded += new EventHandler(RTLExtenderPage_Loaded);
        }
        #endregion

        #region Events
        public void btn1_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            this.Timeline1.Stop();
            // Stopping first makes Begin restart the animation from its start, even if it is still
            // running.
            this.Timeline1.Begin();
        }
        #endregion Events

        #region EventHandler
        #region RTL Extender related
        private void RTLExtenderPage_Loaded(object sender, EventArgs e)
        {
            InitializeComponent();

            // Register the scriptable page
            WebApplication.Current.RegisterScriptableObject("page", this);
        }
        #endregion
        #endregion

        #region Methods
        [Scriptable]
        public void SetTextBlockText(string text)
        {
            // The keys are copied into a list because entries are removed from the map inside this
            // loop.
            foreach (TextBlock tb_non_rtl in new System.Collections.Generic.List<TextBlock>(RTLExtender.RTLTextBlockForNonRTLTextBlock.Keys))
            {
                if (tb_non_rtl.Name == "tbx4")
                {
                    // remove previous textblocks
                    foreach (TextBlock tb_rtl in RTLExtender.RTLTextBlockForNonRTLTextBlock[tb_non_rtl])
                    {
                        this.Children.Remove(tb_rtl);
                    }
                    RTLExtender.RTLTextBlockForNonRTLTextBlock.Remove(tb_non_rtl);
                }
            }

            TextBlock tbx4 = (TextBlock)XamlReader.Load("<TextBlock xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" Width=\"540.5\" Height=\"475\" Canvas.Left=\"31\" Canvas.Top=\"68\" TextWrapping=\"Wrap\" x:Name=\"tbx4\" FontFamily=\"Courier New\" FontSize=\"13\" FontWeight=\"Bold\" />");
            // Windows line breaks become a single carriage return, so "a\r\nb" becomes "a\rb".
            tbx4.Text = text.Replace("\r\n", "\r");
            this.Children.Add(tbx4);
            // Convert the new textblock's text to RTL
            RTLExtender rtlExtender = (RTLExtender)this.FindName("rtlExtender");
            rtlExtender.RTLTextBlock(tbx4);
        }
		#endregion Methods
    }
}
