/// <summary>
/// This Extention file Extent the NBidi project
/// </summary>

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NBidi;

namespace NBiDi.Extensions
{
    /// <summary>
    /// Static helpers over NBidi's character-type lookup: direction tests for single characters and
    /// strings, character-class tests, paragraph splitting, embedding marks and word-order
    /// reversal.
    /// </summary>
    public static class NBiDiExtensions
    {
        #region Helper fuctions
        /// <summary>
        /// Only the first strong character decides the result, so "123 שלום" returns true because
        /// the digits are neither RTL nor LTR and are skipped. An empty or all-neutral string
        /// returns false, and a null string throws when Length is read.
        /// </summary>
        public static bool IsTextNeedAlignToRight(string TextToCheckIfNeedsRTL)
        {
            for(int i = 0; i < TextToCheckIfNeedsRTL.Length; ++i)
            {
                if (IsRTLChar(TextToCheckIfNeedsRTL[i]))
                    return true;
                else if(IsLTRChar(TextToCheckIfNeedsRTL[i]))
                    return false;
            }

            return false;
        }

        public static bool IsRTLChar(char charToCheck)
        {
            return IsBidiCharTypeRTL(BidiCharacterTypeResolver.GetBidiCharacterType(charToCheck));
        }

        public static bool IsLTRChar(char charToCheck)
        {
            return IsBidiCharTypeLTR(BidiCharacterTypeResolver.GetBidiCharacterType(charToCheck));
        }

        static bool IsBidiCharTypeLTR(BidiCharacterType curBidiCharTypeToCheckIfRTLorLTR)
        {
            // Besides plain L letters, the LRE and LRO embedding and override codes also count as
            // left-to-right.
            return (curBidiCharTypeToCheckIfRTLorLTR == BidiCharacterType.L ||
                curBidiCharTypeToCheckIfRTLorLTR == BidiCharacterType.LRE ||
                curBidiCharTypeToCheckIfRTLorLTR == BidiCharacterType.LRO);
        }

        static bool IsBidiCharTypeRTL(BidiCharacterType curBidiCharTypeToCheckIfRTLorLTR)
        {
            // AL (Arabic letters) counts as right-to-left together with R and the RLE and RLO
            // codes.
            return (curBidiCharTypeToCheckIfRTLorLTR == BidiCharacterType.R ||
                curBidiCharTypeToCheckIfRTLorLTR == BidiCharacterType.RLE ||
                curBidiCharTypeToCheckIfRTLorLTR == BidiCharacterType.AL ||
                curBidiCharTypeToCheckIfRTLorLTR == BidiCharacterType.RLO);
        }

        public static bool IsSpacerCharcter(char charcterToCheck)
        {
            return IsWhitespace(charcterToCheck) || IsPunctionChar(charcterToCheck);
        }

        public static bool IsPunctionChar(char charcterToCheck)
        {
            BidiCharacterType curBidiCharType = BidiCharacterTypeResolver.GetBidiCharacterType(charcterToCheck);
            // Only the common-separator class CS counts here, so other punctuation is not matched
            // by this method.
            return (curBidiCharType == BidiCharacterType.CS );        
        }
        /// <summary>
        /// This category contains the invisible separator characters and space characters, which have no
        /// visual representation but occupy space in the text.
        /// </summary>
        public static bool IsWhitespace(char charcterToCheck)
        {
            BidiCharacterType curBidiCharType = BidiCharacterTypeResolver.GetBidiCharacterType(charcterToCheck);
            // Paragraph (B) and segment (S) separators count as whitespace here, and so does every
            // other-neutral (ON) character.
            return (curBidiCharType == BidiCharacterType.WS ||
                curBidiCharType == BidiCharacterType.B ||
                curBidiCharType == BidiCharacterType.S ||
                curBidiCharType == BidiCharacterType.ON);
        }
        public static bool IsNumberCharcter(char charToCheck)
        {
            // char.IsDigit accepts decimal digits from any script, such as Arabic-Indic digits,
            // and not only '0' to '9'.
            return char.IsDigit(charToCheck);
        }

        public static string[] SplitToParagraphs(string StringToSplit)
        {
            // Each separator splits on its own, so "a\r\nb" gives three entries: "a", an empty
            // string and "b".
            return StringToSplit.Split(
                '\n',   /* Line feed */
		        '\r',   /* Carriage return */
		        '\x1C', /* File separator */
		        '\x1E', /* Record separator */
		        '\x85', /* Next-line character, 0x15 in CP-037 and others (Kanji, Latin-1, ...)*/
		        '\u2029',   /* Paragraph separator */
		        '\u2028'    /* Line Separator */
	        );
        }

        public static char LTRFirstCharMark
        {
            get
            {
                // U+202A is the Unicode Left-to-Right Embedding control.
                return '\u202a';
            }
        }
        public static char RTLFirstCharMark
        {
            get
            {
                // U+202B is the Unicode Right-to-Left Embedding control.
                return '\u202b';
            }
        }
        public static char GetLTRorRTLStarterCharcterForLine(bool RTL)
        {
            return (RTL ? NBiDiExtensions.RTLFirstCharMark : NBiDiExtensions.LTRFirstCharMark);
        }
        /// <summary>
        /// Same test as IsTextNeedAlignToRight, but scanning from the last character, and it
        /// returns null instead of false when no strong character is found.
        /// </summary>
        public static bool? GetLTRorRTLStarterCharcterForLineFromLastCharToFirst(string TextToCheckIfNeedsRTL)
        {
            for(int i = TextToCheckIfNeedsRTL.Length - 1; i >= 0 ; --i)
            {
                if (IsRTLChar(TextToCheckIfNeedsRTL[i]))
                    return true;
                else if(IsLTRChar(TextToCheckIfNeedsRTL[i]))
                    return false;
            }

            return null;
        }

        public static string ReverseStringByWhiteSpaceForNumbersOnly(string stringToReverseByWhitespaces)
        {
            // Splitting on these characters and rejoining with a plain space reverses the token
            // order of the whole string, so "12 34 56" becomes "56 34 12". Adjacent separators
            // leave empty tokens, and these come back as extra spaces.
            char[] splitCharArray = { '\u000c',' ', '\u1680', '\u180e', '\u2000', '\u200a', '\u2028', '\u205f', '\u3000'};

            List<string> stringWordList = new List<string>(stringToReverseByWhitespaces.Split(splitCharArray));
            stringWordList.Reverse();

            return string.Join(" ", stringWordList.ToArray());
        }
        
        #endregion // Helper fuctions
    }
}
