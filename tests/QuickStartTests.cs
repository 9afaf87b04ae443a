/*
 * Loads the SilverlightRTL.QuickStart Page.xaml into a Plugin. It checks the page's turned text,
 * the rows that its SetTextBlockText call adds to the root canvas, and the animation started by a
 * click.
 */
using System.Linq;
using System.Windows.Controls;
using SilverlightHost;
using Xunit;

namespace Tests
{
    public class QuickStartTests
    {
        private static TextBlock[] Rows(Plugin plugin)
        {
            // Rows are told apart from the page's own blocks because they have no Name.
            return ((Canvas)plugin.Root).Children.OfType<TextBlock>().Where(block => block.Name == null).ToArray();
        }

        [Fact]
        public void ThePageLoadsWithItsTextTurnedAndRegistersAsPage()
        {
            Plugin plugin = new Plugin("SilverlightRTL.QuickStart", "Page.xaml");

            Assert.Equal("RTL-ל םיאבה םיכורב", ((TextBlock)plugin.Find("title")).Text);
            // Mixed text that starts with Latin keeps "Click me" first.
            Assert.Equal("Click me - לחץ", ((TextBlock)plugin.Find("btn1Label")).Text);
            // A reply without "cannot" means the call found an object named "page".
            Assert.DoesNotContain("cannot", plugin.Do("call page SetTextBlockText"));
        }

        [Fact]
        public void SetTextBlockTextShowsRightToLeftRowsThatReplaceTheLastOnes()
        {
            Plugin plugin = new Plugin("SilverlightRTL.QuickStart", "Page.xaml");

            // The C# "\\n" sends a backslash-n, which ends a paragraph. The first paragraph wraps
            // into two rows, so there are three rows in all.
            plugin.Do("call page SetTextBlockText שלום עולם, זוהי שורה ארוכה של טקסט בעברית שצריכה להתפרק לכמה שורות על המסך\\nשורה שנייה");
            TextBlock[] rows = Rows(plugin);
            Assert.Equal(3, rows.Length);
            Assert.All(rows, row => Assert.True(row.Text.Length <= 69));
            // Every row ends at the same right edge, 571.5.
            Assert.All(rows, row => Assert.Equal(571.5, Canvas.GetLeft(row) + row.ActualWidth, 6));
            Assert.Equal(68, Canvas.GetTop(rows[0]));
            Assert.Equal("היינש הרוש", rows[2].Text);

            // A new call removes the old rows, so only one row remains.
            plugin.Do("call page SetTextBlockText אחר");
            Assert.Equal(new[] { "רחא" }, Rows(plugin).Select(row => row.Text));
        }

        [Fact]
        public void AClickOnBtn1RestartsTimeline1()
        {
            Plugin plugin = new Plugin("SilverlightRTL.QuickStart", "Page.xaml");

            // Timeline1 runs only after btn1 is clicked.
            Assert.DoesNotContain("running: Timeline1", plugin.Tree());
            Assert.Contains("running: Timeline1", plugin.Do("click btn1"));
        }
    }
}
