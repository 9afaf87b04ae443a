using ICU4N;

namespace NBidi
{
    /// <summary>
    /// Reads a character's Bidi_Class from the Unicode data that ICU4N ships.
    /// </summary>
    public class BidiCharacterTypeResolver : UnicodeCharacterDataResolver
    {
        // ICU's direction values in their own order; the isolate classes that follow count as ON.
        private static readonly BidiCharacterType[] FromIcuDirection =
        {
            BidiCharacterType.L, BidiCharacterType.R, BidiCharacterType.EN, BidiCharacterType.ES,
            BidiCharacterType.ET, BidiCharacterType.AN, BidiCharacterType.CS, BidiCharacterType.B,
            BidiCharacterType.S, BidiCharacterType.WS, BidiCharacterType.ON, BidiCharacterType.LRE,
            BidiCharacterType.LRO, BidiCharacterType.AL, BidiCharacterType.RLE, BidiCharacterType.RLO,
            BidiCharacterType.PDF, BidiCharacterType.NSM, BidiCharacterType.BN
        };

        public static BidiCharacterType GetBidiCharacterType(char character)
        {
            int icuDirection = (int)UChar.GetDirection(character);
            return icuDirection < FromIcuDirection.Length ? FromIcuDirection[icuDirection] : BidiCharacterType.ON;
        }
    }
}
