/*
 * Loads small canvases from XAML with an RTLExtender and checks what it does when a page loads. It
 * turns Hebrew TextBlocks into visual order, picking blocks through its target and excluded name
 * lists. A wrapping block is replaced by one non-wrapping row per line. The extender throws when a
 * block is animated or rotated. The tests also cover later RTLCanvas and RTLTextBlock calls on
 * blocks already turned. The static RTLTextBlockForNonRTLTextBlock map links each source block to
 * the rows that show it, and it outlives each page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SilverlightHost;
using TorriLix.SilverlightRTL.RTL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class RTLExtenderTests
    {
        /// <summary>
        /// The block is 100 wide with font size 10, sits at left 10 and top 5, and holds two
        /// paragraphs split by a newline.
        /// </summary>
        private const string Wrapping = "<TextBlock x:Name='long' TextWrapping='Wrap' Width='100' FontSize='10' Canvas.Left='10' Canvas.Top='5' Text='שלום עולם, זוהי שורה ארוכה של טקסט&#10;פסקה שנייה בעברית קצרה'/>";

        // A canvas loaded from XAML by the stand-in, with an RTLExtender, shown as the plug-in shows it.
        private static Canvas Page(string content, string extenderAttributes = "")
        {
            // The extender is the canvas's last child, placed after the content it works on.
            Canvas page = (Canvas)XamlReader.Load("<Canvas xmlns='http://schemas.microsoft.com/client/2007' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:rtl='clr-namespace:TorriLix.SilverlightRTL.RTL;assembly=TorriLix'>"
                + content + "<rtl:RTLExtender x:Name='rtlExtender' " + extenderAttributes + "/></Canvas>");
            // Placing the page in a Plugin shows it. The load-time turning is done by the time
            // Page returns.
            new Plugin(page);
            return page;
        }

        private static string Text(Canvas page, string name)
        {
            return ((TextBlock)page.FindName(name)).Text;
        }

        [Fact]
        public void LoadedWithNoTargetsTurnsEveryBlockButTheExcluded()
        {
            Canvas page = Page("<TextBlock x:Name='short' Text='שלום עולם'/>" + Wrapping
                + "<Canvas x:Name='kept'><TextBlock x:Name='inKept' Text='שלום'/></Canvas><Canvas><TextBlock x:Name='nested' Text='שלום'/></Canvas><TextBlock x:Name='excluded' Text='שלום'/>",
                "ExcludedCanvasesName='kept' ExcludedTextBlocksName='excluded'");

            // With no targets, blocks in unnamed nested canvases are turned as well, and only the
            // excluded canvas and block keep logical order.
            Assert.Equal("םלוע םולש", Text(page, "short"));
            Assert.Equal("םולש", Text(page, "nested"));
            Assert.Equal("שלום", Text(page, "inKept"));
            Assert.Equal("שלום", Text(page, "excluded"));
            TextBlock source = (TextBlock)page.FindName("long");
            // The wrapping source leaves the canvas, and its rows take its place.
            Assert.DoesNotContain(source, page.Children);
            var rows = RTLExtender.RTLTextBlockForNonRTLTextBlock[source];
            Assert.All(rows, row => Assert.Contains(row, page.Children));
            Assert.All(rows, row => Assert.True(row.Text.Length <= 16 && row.TextWrapping == TextWrapping.NoWrap));
            // Each row's right edge is 110, the source's Left 10 plus its Width 100.
            Assert.All(rows, row => Assert.Equal(110, Canvas.GetLeft(row) + row.ActualWidth, 6));
            // Rows step down by 12 from top 5 with font size 10; for example, the third row sits
            // at 5 + 2 × 12 = 29.
            Assert.Equal(rows.Select((row, index) => 5 + index * 12.0), rows.Select(row => Canvas.GetTop(row)));
            Assert.Equal("יהוז ,םלוע םולש", rows[0].Text);
            // The second paragraph starts its own row, the fourth.
            Assert.Equal("היינש הקספ", rows[3].Text);
        }

        [Fact]
        public void LoadedWithTargetsTurnsOnlyTheTargetsLessTheExcluded()
        {
            Canvas page = Page("<Canvas x:Name='target'><TextBlock x:Name='inTarget' Text='שלום'/><TextBlock x:Name='excluded' Text='שלום'/></Canvas>"
                + "<TextBlock x:Name='named' Text='שלום'/><TextBlock x:Name='other' Text='שלום'/>",
                "TargetCanvasesName='target' TargetTextBlocksName='named' ExcludedTextBlocksName='excluded'");

            // Once targets are given, only blocks inside a target canvas or named as a target are
            // turned. Exclusion still applies inside a target canvas.
            Assert.Equal("םולש", Text(page, "inTarget"));
            Assert.Equal("םולש", Text(page, "named"));
            Assert.Equal("שלום", Text(page, "excluded"));
            Assert.Equal("שלום", Text(page, "other"));
        }

        [Fact]
        public void AnAnimatedBlockStopsTheExtenderUnlessForced()
        {
            const string animated = "<Canvas.Resources><Storyboard x:Name='story'><DoubleAnimation x:Name='fade' Storyboard.TargetName='block'/></Storyboard></Canvas.Resources><TextBlock x:Name='block' Text='שלום'/>";

            // The message names the block and lists the animation chain as "fade ,story ,".
            Exception stopped = Assert.ThrowsAny<ApplicationException>(() => Page(animated));
            Assert.Equal("SilverlightToolboxException", stopped.GetType().Name);
            Assert.Contains("TextBlock block", stopped.Message);
            Assert.Contains("fade ,story ,", stopped.Message);
            // The target name moves to the Storyboard here, and the message stays the same.
            stopped = Assert.ThrowsAny<ApplicationException>(() => Page(animated.Replace("story'><DoubleAnimation x:Name='fade' Storyboard.TargetName='block'", "story' Storyboard.TargetName='block'><DoubleAnimation x:Name='fade'")));
            Assert.Contains("fade ,story ,", stopped.Message);

            // Enabled='False' skips the load-time work. Forcing RTLTextBlock then turns the
            // animated block anyway.
            Canvas page = Page(animated, "Enabled='False'");
            Assert.Equal("שלום", Text(page, "block"));
            ((RTLExtender)page.FindName("rtlExtender")).RTLTextBlock((TextBlock)page.FindName("block"), true);
            Assert.Equal("םולש", Text(page, "block"));
        }

        [Fact]
        public void OnlyANonZeroRotationStopsTheExtender()
        {
            // An angle of 0 passes.
            Canvas page = Page("<TextBlock x:Name='flat' Text='שלום'><TextBlock.RenderTransform><RotateTransform Angle='0'/></TextBlock.RenderTransform></TextBlock>");
            Assert.Equal("םולש", Text(page, "flat"));

            // A 45-degree rotation inside a TransformGroup makes the extender throw.
            Exception stopped = Assert.ThrowsAny<ApplicationException>(() => Page("<TextBlock x:Name='turned' Text='שלום'><TextBlock.RenderTransform><TransformGroup><RotateTransform Angle='0'/><RotateTransform Angle='45'/></TransformGroup></TextBlock.RenderTransform></TextBlock>"));
            Assert.Contains("TextBlock turned", stopped.Message);
            Assert.Contains("angle of 45", stopped.Message);
        }

        [Fact]
        public void RTLCanvasAndRTLTextBlockTurnABlockOnceUnlessForced()
        {
            Canvas page = Page("<Canvas x:Name='later'><TextBlock x:Name='inLater' Text='שלום'/></Canvas>", "Enabled='False'");
            RTLExtender extender = (RTLExtender)page.FindName("rtlExtender");
            TextBlock block = (TextBlock)page.FindName("inLater");

            // A block that needs no wrapping maps to itself as its single row.
            extender.RTLCanvas((Canvas)page.FindName("later"));
            Assert.Equal("םולש", block.Text);
            Assert.Equal(new[] { block }, RTLExtender.RTLTextBlockForNonRTLTextBlock[block]);
            // A block already turned is left as it is.
            extender.RTLTextBlock(block);
            Assert.Equal("םולש", block.Text);
            // Forcing turns it again, which brings it back to logical order.
            extender.RTLCanvas((Canvas)page.FindName("later"), true);
            Assert.Equal("שלום", block.Text);

            // Here the page turns the block on load, so later calls without force leave it alone.
            page = Page("<Canvas x:Name='done'><TextBlock x:Name='inDone' Text='שלום'/></Canvas>", "ForceAllParagraphsAsRTL='True'");
            extender = (RTLExtender)page.FindName("rtlExtender");
            extender.RTLCanvas((Canvas)page.FindName("done"));
            Assert.Equal("םולש", Text(page, "inDone"));
            extender.RTLTextBlock((TextBlock)page.FindName("inDone"));
            Assert.Equal("םולש", Text(page, "inDone"));
        }

        [Fact]
        public void RowsOfLeftToRightParagraphsStartAtTheLeftEdgeUnlessAllAreForcedRTL()
        {
            const string english = "<TextBlock x:Name='english' TextWrapping='Wrap' Width='100' FontSize='10' Canvas.Left='10' Text='hello world, this is a long line'/>";

            // English text is wrapped at word breaks but not turned, and its rows start at left
            // 10.
            Canvas page = Page(english);
            var rows = RTLExtender.RTLTextBlockForNonRTLTextBlock[(TextBlock)page.FindName("english")];
            Assert.Equal(new[] { "hello world,", "this is a long", "line" }, rows.Select(row => row.Text));
            Assert.All(rows, row => Assert.Equal(10, Canvas.GetLeft(row)));

            // Forced RTL moves the trailing comma to the front and aligns the rows to the right
            // edge at 110.
            page = Page(english, "ForceAllParagraphsAsRTL='True'");
            rows = RTLExtender.RTLTextBlockForNonRTLTextBlock[(TextBlock)page.FindName("english")];
            Assert.Equal(",hello world", rows[0].Text);
            Assert.All(rows, row => Assert.Equal(110, Canvas.GetLeft(row) + row.ActualWidth, 6));
        }
    }
}
