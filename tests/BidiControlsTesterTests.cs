/*
 * Runs the BidiControls_Tester app in a Plugin and checks the text tree it prints. Each test makes
 * its own Plugin and sends commands through Do, such as "click NAME", "go PATH" and "type NAME
 * TEXT". Do returns the tree as it stands after the command, and Tree returns it without sending
 * one. The assertions look for substrings or count matching lines. Find reaches a named control so
 * its object properties can be read. The last test uses the bidi controls directly, with no host.
 */
using System.Linq;
using System.Windows;
using SilverlightHost;
using Xunit;
using Bidi = System.Windows.BidiControls;

namespace Tests
{
    public class BidiControlsTesterTests
    {
        /// <summary>
        /// The full type name ends in ".TextBlock", so it never matches the " TextBlock \"" pattern
        /// used for plain blocks, and the two kinds of line can be counted apart.
        /// </summary>
        private const string BidiTextBlock = "System.Windows.BidiControls.TextBlock ";

        /// <summary>
        /// Counts lines, not matches, so a line that holds part twice counts once; for example, "a
        /// x\nb\nx" with part "x" gives 2.
        /// </summary>
        private static int Lines(string tree, string part)
        {
            return tree.Split('\n').Count(line => line.Contains(part));
        }

        [Fact]
        public void StartShowsTheHebrewPageWithItsLinksActive()
        {
            // The app opens on its Hebrew page, where Link1 and Link2 are active and the Arabic
            // links are inactive.
            Plugin plugin = new Plugin("BidiControls_Tester", null);
            string tree = plugin.Tree();

            Assert.Contains("BidiControls_Tester.Views.Hebrew", tree);
            Assert.Contains("HeaderText \"תירבע\"", tree);
            Assert.Contains("Link1 \"Hebrew\" [ActiveLink]", tree);
            Assert.Contains("Link2 [ActiveLink]", tree);
            Assert.Equal("תירבע", ((Bidi.TextBlock)((Bidi.HyperlinkButton)plugin.Find("Link2")).Content).Content);
            Assert.Contains("Link3 [InactiveLink]", tree);
            Assert.Contains("Link4 \"Arabic\" [InactiveLink]", tree);
        }

        [Fact]
        public void ALinkOpensItsPageAndTheLinkStatesFollow()
        {
            Plugin plugin = new Plugin("BidiControls_Tester", null);

            // Link3 opens the Arabic page, and the active and inactive states of the links swap.
            string tree = plugin.Do("click Link3");
            Assert.Contains("HeaderText \"ةيبرعلا\"", tree);
            Assert.Contains("Link1 \"Hebrew\" [InactiveLink]", tree);
            Assert.Contains("Link4 \"Arabic\" [ActiveLink]", tree);
            Assert.Contains("BidiControls_Tester.Views.Hebrew", plugin.Do("click Link2"));
        }

        [Fact]
        public void AMissingPageOpensTheErrorWindowAndTheAppGoesOn()
        {
            Plugin plugin = new Plugin("BidiControls_Tester", null);

            string tree = plugin.Do("go /Views/Nope.xaml");
            Assert.Contains("open window:", tree);
            Assert.Contains("The page /Views/Nope.xaml could not be opened.", tree);
            Assert.Contains("BidiControls_Tester.Views.Arabic", plugin.Do("click Link4"));
        }

        [Fact]
        public void FillSimpleShowsTenItemsInBothListsOnEachPage()
        {
            Plugin plugin = new Plugin("BidiControls_Tester", null);

            string tree = plugin.Do("click btnFillSimple");
            // The bidi list's visual order puts the item number first, so its rows end with the
            // words and a closing quote. The plain list keeps logical order and begins with the
            // words, so the two patterns each catch one list of ten.
            Assert.Equal(10, Lines(tree, "'סמ טירפ\""));
            Assert.Contains(BidiTextBlock + "\"10 'סמ טירפ\"", tree);
            Assert.Equal(10, Lines(tree, " TextBlock \"פריט מס'"));

            // The same check runs on the Arabic page with its own item text.
            plugin.Do("click Link3");
            tree = plugin.Do("click btnFillSimple");
            Assert.Equal(10, Lines(tree, "مقر دنبلا\""));
            Assert.Contains(BidiTextBlock + "\"10 مقر دنبلا\"", tree);
            Assert.Equal(10, Lines(tree, " TextBlock \"البند رقم"));
        }

        [Fact]
        public void FillComplexShowsTheFiveRecordsThroughTheComplexTemplates()
        {
            Plugin plugin = new Plugin("BidiControls_Tester", null);

            plugin.Do("click btnFillSimple");
            // Running the complex fill after the simple one leaves no line with the simple items'
            // logical text, so the complex items replace the simple ones.
            string tree = plugin.Do("click btnFillComplex");
            Assert.Equal(0, Lines(tree, "פריט"));
            Assert.Equal(1, Lines(tree, BidiTextBlock + "\"ינומלא\""));
            Assert.Equal(1, Lines(tree, " TextBlock \"אלמוני\""));
            // Digits are unchanged by turning, so the number is found once in each list.
            Assert.Equal(2, Lines(tree, "\"500000000\""));
        }

        [Fact]
        public void FillDataGridsShowsTheFiveRecordsInBothGrids()
        {
            string tree = new Plugin("BidiControls_Tester", null).Do("click btnFillDataGrids");

            // Ten rows are five records in each of the two grids, with cells joined by " | ".
            Assert.Equal(10, Lines(tree, " | "));
            // The same leading cells, in logical order, appear once in each grid.
            Assert.Equal(2, Lines(tree, "\"רון | שחר | "));
        }

        [Fact]
        public void TypedTextShowsInVisualOrderInBidiControlsOnly()
        {
            Plugin plugin = new Plugin("BidiControls_Tester", null);

            // The same mixed text goes into three text boxes, and each one feeds its own display
            // control.
            foreach (string textBox in new[] { "txtButtonText", "txtHyperlinkText", "txtTextBlockText" })
                plugin.Do("type " + textBox + " שלום world");
            string tree = plugin.Tree();
            Assert.Equal(3, Lines(tree, BidiTextBlock + "\"world םולש\""));
            // Six lines keep logical order, three more than the turned bidi lines.
            Assert.Equal(3 + 3, Lines(tree, "\"שלום world\""));
            Assert.Contains("Button btnButton \"שלום world\"", tree);
        }

        [Fact]
        public void BidiControlsTurnOnlyStringContentAndAlignRightToLeftText()
        {
            // A bidi TextBlock set as Content shows its text reversed in its own Content.
            Bidi.Button button = new Bidi.Button { Content = new Bidi.TextBlock { Text = "אבג" } };
            Assert.Equal("גבא", ((Bidi.TextBlock)button.Content).Content);
            // Content that is not a string is stored as given.
            button.Content = 5;
            Assert.Equal(5, button.Content);

            // The TextBox keeps logical order in Text. Its alignment follows the first strong
            // character: digits are skipped, so Hebrew gives Right, while "hello" at the start
            // gives Left.
            Bidi.TextBox textBox = new Bidi.TextBox { Text = "123 שלום" };
            Assert.Equal("123 שלום", textBox.Text);
            Assert.Equal(TextAlignment.Right, textBox.TextAlignment);
            textBox.Text = "hello שלום";
            Assert.Equal(TextAlignment.Left, textBox.TextAlignment);
        }
    }
}
