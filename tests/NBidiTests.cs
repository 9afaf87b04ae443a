/*
 * Tests the bidi library at two levels. LogicalToVisual reorders whole strings from logical into
 * display order. The character type resolver and the NBiDiExtensions helpers classify single
 * characters and find a line's direction. The theories pair a logical input with its expected
 * visual output. The two imported namespaces differ only in the case of "BiDi".
 */
using NBidi;
using NBiDi.Extensions;
using Xunit;

namespace Tests
{
    public class NBidiTests
    {
        [Fact]
        public void LogicalToVisualOrdersMixedText()
        {
            // Each line gets its own direction. The first starts with Latin and stays left to
            // right. The second's first strong character is Hebrew, so it reads right to left and
            // "world" comes first on screen.
            Assert.Equal("car גבא!\nworld םולש", NBidi.NBidi.LogicalToVisual("car אבג!\nשלום world"));
            // "1.5%" keeps its inner order inside the right-to-left run.
            Assert.Equal("def 1.5% גבא", NBidi.NBidi.LogicalToVisual("אבג 1.5% def"));
            // Arabic-Indic digits also keep their inner order.
            Assert.Equal("abc ١٢٣ يبرع", NBidi.NBidi.LogicalToVisual("عربي ١٢٣ abc"));
        }

        [Theory]
        [InlineData("ب 1+2", "2+1 ب")]                // W2: numbers after Arabic letters are Arabic, so + does not join them
        [InlineData("א 1,2", "1,2 א")]                // W4: one separator between numbers joins them
        [InlineData("א 5% ב", "ב 5% א")]              // W5: a terminator beside a number joins it
        [InlineData("אבג abc 123", "abc 123 גבא")]    // W7: numbers after L are L
        public void WeakTypesFollowTheirNeighbours(string logical, string visual)
        {
            Assert.Equal(visual, NBidi.NBidi.LogicalToVisual(logical));
        }

        [Theory]
        [InlineData("x אבג - דהו", "x והד - גבא")]    // N1: between two R
        [InlineData("abc ! אבג", "abc ! גבא")]        // N2: between L and R, the embedding's direction
        public void NeutralsTakeTheirSurroundingsOrTheEmbedding(string logical, string visual)
        {
            Assert.Equal(visual, NBidi.NBidi.LogicalToVisual(logical));
        }

        /// <summary>
        /// RLE (U+202B) and RLO (U+202E) open a right-to-left embedding or override, LRE (U+202A)
        /// and LRO (U+202D) open left-to-right ones, and PDF (U+202C) closes the latest one. The
        /// override reverses "abc", and LRO keeps Hebrew in logical order. No case's output
        /// contains the marks.
        /// </summary>
        [Theory]
        [InlineData("\u202Babc אבג", "גבא abc")]
        [InlineData("\u202Eabc\u202C def", "cba def")]
        [InlineData("אבג \u202Dדהו\u202C", "דהו גבא")]
        [InlineData("abc \u202Bאבג \u202Adef ghi\u202C\u202C", "abc def ghi גבא")]
        public void EmbeddingsAndOverridesNestAndLeaveNoMarks(string logical, string visual)
        {
            Assert.Equal(visual, NBidi.NBidi.LogicalToVisual(logical));
        }

        [Fact]
        public void MirroredCharactersTurnOnlyAtOddLevels()
        {
            // In the right-to-left paragraph, '<' and the brackets turn into their mirror forms;
            // the Latin line sits at an even level and keeps them.
            Assert.Equal("(גבא) ב>א", NBidi.NBidi.LogicalToVisual("א<ב (אבג)"));
            Assert.Equal("a<b (c)", NBidi.NBidi.LogicalToVisual("a<b (c)"));
        }

        [Fact]
        public void EachParagraphHasItsOwnDirectionAndKeepsItsSeparator()
        {
            // U+2029 and "\r\n" each end a paragraph. The direction is found again after each, so
            // "abc" stays left to right and the next two paragraphs read right to left.
            Assert.Equal("abc\u2029abc גבא\r\nגבא", NBidi.NBidi.LogicalToVisual("abc\u2029אבג abc\r\nאבג"));
        }

        [Fact]
        public void CharacterClassesComeFromUnicodeData()
        {
            // The resolver gives AL for an Arabic letter, AN for an Arabic-Indic digit, and ON for
            // U+2067.
            Assert.Equal(BidiCharacterType.AL, BidiCharacterTypeResolver.GetBidiCharacterType('ا'));
            Assert.Equal(BidiCharacterType.AN, BidiCharacterTypeResolver.GetBidiCharacterType('١'));
            Assert.Equal(BidiCharacterType.ON, BidiCharacterTypeResolver.GetBidiCharacterType('\u2067'));
            // The embedding marks count as strong characters, while digits are neither RTL nor
            // LTR.
            Assert.True(NBiDiExtensions.IsRTLChar('ا') && NBiDiExtensions.IsRTLChar('\u202B'));
            Assert.True(NBiDiExtensions.IsLTRChar('a') && NBiDiExtensions.IsLTRChar('\u202D'));
            Assert.False(NBiDiExtensions.IsRTLChar('1') || NBiDiExtensions.IsLTRChar('1'));
            Assert.True(NBiDiExtensions.IsPunctionChar(','));
            // These pin the helpers' results as they are: '!' is not punctuation here, yet
            // IsWhitespace accepts it.
            Assert.False(NBiDiExtensions.IsPunctionChar('!'));
            Assert.True(NBiDiExtensions.IsWhitespace('!') && NBiDiExtensions.IsWhitespace('\t'));
            Assert.True(NBiDiExtensions.IsSpacerCharcter(',') && NBiDiExtensions.IsSpacerCharcter(' '));
            Assert.False(NBiDiExtensions.IsSpacerCharcter('a'));
            Assert.True(NBiDiExtensions.IsNumberCharcter('٣'));
        }

        [Fact]
        public void DirectionComesFromTheFirstOrLastStrongCharacter()
        {
            // The scan runs from the start and takes the first strong character. With none, the
            // result is false.
            Assert.True(NBiDiExtensions.IsTextNeedAlignToRight("123 שלום"));
            Assert.False(NBiDiExtensions.IsTextNeedAlignToRight("hello שלום"));
            Assert.False(NBiDiExtensions.IsTextNeedAlignToRight("123 !"));
            // The scan runs from the end, so "hello שלום 12" ends on Hebrew and gives true. A line
            // with no strong character gives null.
            Assert.False(NBiDiExtensions.GetLTRorRTLStarterCharcterForLineFromLastCharToFirst("שלום hello"));
            Assert.True(NBiDiExtensions.GetLTRorRTLStarterCharcterForLineFromLastCharToFirst("hello שלום 12"));
            Assert.Null(NBiDiExtensions.GetLTRorRTLStarterCharcterForLineFromLastCharToFirst("123 !"));
            // true maps to RLE, false to LRE.
            Assert.Equal('\u202B', NBiDiExtensions.GetLTRorRTLStarterCharcterForLine(true));
            Assert.Equal('\u202A', NBiDiExtensions.GetLTRorRTLStarterCharcterForLine(false));
        }

        [Fact]
        public void SplitToParagraphsSplitsOnEachSeparator()
        {
            // '\r' and '\n' each split, which yields the empty string between "a" and "b".
            Assert.Equal(new[] { "a", "", "b", "c" }, NBiDiExtensions.SplitToParagraphs("a\r\nb\u2029c"));
        }

        [Fact]
        public void ReverseStringByWhiteSpaceForNumbersOnlyReversesTheWords()
        {
            // The order of the words is reversed, while each number keeps its own digits.
            Assert.Equal("56 34 12", NBiDiExtensions.ReverseStringByWhiteSpaceForNumbersOnly("12 34 56"));
        }
    }
}
