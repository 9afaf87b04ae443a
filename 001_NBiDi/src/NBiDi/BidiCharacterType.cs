namespace NBidi
{
    /// <summary>
    /// The bidirectional character classes of the Unicode Bidirectional Algorithm (before isolates).
    /// </summary>
    public enum BidiCharacterType
    {
        L, LRE, LRO, R, AL, RLE, RLO, PDF, EN, ES, ET, AN, CS, NSM, BN, B, S, WS, ON
    }
}
