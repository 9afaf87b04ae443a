using System;
using System.Collections.Generic;
using System.Text;
using ICU4N;

namespace NBidi
{
    /// <summary>
    /// The Unicode Bidirectional Algorithm (before isolates): turns text in logical order into the
    /// order in which it is shown, each paragraph as one line.
    /// </summary>
    public static class NBidi
    {
        private const int MaxEmbeddingLevel = 61;

        public static string LogicalToVisual(string logicalString)
        {
            // P1: every paragraph separator ends a paragraph and keeps its place.
            StringBuilder visual = new StringBuilder(logicalString.Length);
            int paragraphStart = 0;
            for (int i = 0; i < logicalString.Length; ++i)
            {
                if (BidiCharacterTypeResolver.GetBidiCharacterType(logicalString[i]) == BidiCharacterType.B)
                {
                    visual.Append(ParagraphToVisual(logicalString.Substring(paragraphStart, i - paragraphStart)));
                    visual.Append(logicalString[i]);
                    paragraphStart = i + 1;
                }
            }
            return visual.Append(ParagraphToVisual(logicalString.Substring(paragraphStart))).ToString();
        }

        private static string ParagraphToVisual(string paragraph)
        {
            int length = paragraph.Length;
            BidiCharacterType[] originalTypes = new BidiCharacterType[length];
            for (int i = 0; i < length; ++i)
                originalTypes[i] = BidiCharacterTypeResolver.GetBidiCharacterType(paragraph[i]);
            BidiCharacterType[] types = (BidiCharacterType[])originalTypes.Clone();

            // P2, P3: the first strong character sets the paragraph's level.
            int paragraphLevel = 0;
            foreach (BidiCharacterType type in originalTypes)
            {
                if (type == BidiCharacterType.L || type == BidiCharacterType.R || type == BidiCharacterType.AL)
                {
                    paragraphLevel = type == BidiCharacterType.L ? 0 : 1;
                    break;
                }
            }

            int[] levels = new int[length];
            bool[] removed = new bool[length];
            ResolveExplicitLevels(types, levels, removed, paragraphLevel);

            // X10: each run of one level among the characters left is resolved on its own.
            List<int> kept = new List<int>();
            for (int i = 0; i < length; ++i)
                if (!removed[i])
                    kept.Add(i);
            for (int runStart = 0; runStart < kept.Count; )
            {
                int runLevel = levels[kept[runStart]];
                int runEnd = runStart;
                while (runEnd < kept.Count && levels[kept[runEnd]] == runLevel)
                    ++runEnd;
                int levelBefore = runStart == 0 ? paragraphLevel : levels[kept[runStart - 1]];
                int levelAfter = runEnd == kept.Count ? paragraphLevel : levels[kept[runEnd]];
                int[] run = kept.GetRange(runStart, runEnd - runStart).ToArray();
                ResolveRun(types, levels, run, DirectionOfLevel(Math.Max(levelBefore, runLevel)), DirectionOfLevel(Math.Max(levelAfter, runLevel)));
                runStart = runEnd;
            }

            // L1: segment separators and the white space before them or at the line's end go back
            // to the paragraph's level.
            bool atLineEnd = true;
            for (int i = length - 1; i >= 0; --i)
            {
                if (originalTypes[i] == BidiCharacterType.S)
                {
                    levels[i] = paragraphLevel;
                    atLineEnd = true;
                }
                else if (atLineEnd && (originalTypes[i] == BidiCharacterType.WS || removed[i]))
                    levels[i] = paragraphLevel;
                else
                    atLineEnd = false;
            }

            return Reorder(paragraph, originalTypes, levels);
        }

        private static BidiCharacterType DirectionOfLevel(int level)
        {
            return (level & 1) == 1 ? BidiCharacterType.R : BidiCharacterType.L;
        }

        /// <summary>
        /// X1-X9: embeddings and overrides set the levels; the marks and BN are then removed from
        /// resolution and take the level of the character before them.
        /// </summary>
        private static void ResolveExplicitLevels(BidiCharacterType[] types, int[] levels, bool[] removed, int paragraphLevel)
        {
            Stack<KeyValuePair<int, BidiCharacterType>> embeddings = new Stack<KeyValuePair<int, BidiCharacterType>>();
            embeddings.Push(new KeyValuePair<int, BidiCharacterType>(paragraphLevel, BidiCharacterType.ON));
            int overflowCount = 0;
            for (int i = 0; i < types.Length; ++i)
            {
                BidiCharacterType type = types[i];
                int level = embeddings.Peek().Key;
                if (type == BidiCharacterType.RLE || type == BidiCharacterType.RLO || type == BidiCharacterType.LRE || type == BidiCharacterType.LRO)
                {
                    bool rightToLeft = type == BidiCharacterType.RLE || type == BidiCharacterType.RLO;
                    int nextLevel = rightToLeft ? (level + 1) | 1 : (level + 2) & ~1;
                    BidiCharacterType overrideType = type == BidiCharacterType.RLO ? BidiCharacterType.R : type == BidiCharacterType.LRO ? BidiCharacterType.L : BidiCharacterType.ON;
                    if (overflowCount == 0 && nextLevel <= MaxEmbeddingLevel)
                        embeddings.Push(new KeyValuePair<int, BidiCharacterType>(nextLevel, overrideType));
                    else
                        ++overflowCount;
                }
                else if (type == BidiCharacterType.PDF)
                {
                    if (overflowCount > 0)
                        --overflowCount;
                    else if (embeddings.Count > 1)
                        embeddings.Pop();
                }
                else if (type != BidiCharacterType.BN)
                {
                    levels[i] = level;
                    if (embeddings.Peek().Value != BidiCharacterType.ON)
                        types[i] = embeddings.Peek().Value;
                    continue;
                }
                removed[i] = true;
                levels[i] = i == 0 ? paragraphLevel : levels[i - 1];
            }
        }

        /// <summary>
        /// W1-W7, N1-N2 and I1-I2 on one level run, whose characters are at the positions given.
        /// </summary>
        private static void ResolveRun(BidiCharacterType[] types, int[] levels, int[] run, BidiCharacterType sos, BidiCharacterType eos)
        {
            int count = run.Length;
            BidiCharacterType[] t = new BidiCharacterType[count];
            for (int k = 0; k < count; ++k)
                t[k] = types[run[k]];

            // W1: a non-spacing mark takes the type before it.
            for (int k = 0; k < count; ++k)
                if (t[k] == BidiCharacterType.NSM)
                    t[k] = k == 0 ? sos : t[k - 1];

            // W2, W3: numbers after Arabic letters are Arabic numbers; Arabic letters are R.
            BidiCharacterType lastStrong = sos;
            for (int k = 0; k < count; ++k)
            {
                if (t[k] == BidiCharacterType.L || t[k] == BidiCharacterType.R || t[k] == BidiCharacterType.AL)
                    lastStrong = t[k];
                else if (t[k] == BidiCharacterType.EN && lastStrong == BidiCharacterType.AL)
                    t[k] = BidiCharacterType.AN;
            }
            for (int k = 0; k < count; ++k)
                if (t[k] == BidiCharacterType.AL)
                    t[k] = BidiCharacterType.R;

            // W4: one separator between two numbers of a kind joins them.
            for (int k = 1; k < count - 1; ++k)
            {
                if (t[k] == BidiCharacterType.ES && t[k - 1] == BidiCharacterType.EN && t[k + 1] == BidiCharacterType.EN)
                    t[k] = BidiCharacterType.EN;
                else if (t[k] == BidiCharacterType.CS && t[k - 1] == t[k + 1] && (t[k - 1] == BidiCharacterType.EN || t[k - 1] == BidiCharacterType.AN))
                    t[k] = t[k - 1];
            }

            // W5: terminators beside a European number become part of it.
            for (int k = 0; k < count; ++k)
            {
                if (t[k] != BidiCharacterType.ET)
                    continue;
                int end = k;
                while (end < count && t[end] == BidiCharacterType.ET)
                    ++end;
                if ((k > 0 && t[k - 1] == BidiCharacterType.EN) || (end < count && t[end] == BidiCharacterType.EN))
                    for (int j = k; j < end; ++j)
                        t[j] = BidiCharacterType.EN;
                k = end - 1;
            }

            // W6, W7: other separators and terminators are neutral; European numbers after L are L.
            lastStrong = sos;
            for (int k = 0; k < count; ++k)
            {
                if (t[k] == BidiCharacterType.ES || t[k] == BidiCharacterType.ET || t[k] == BidiCharacterType.CS)
                    t[k] = BidiCharacterType.ON;
                else if (t[k] == BidiCharacterType.L || t[k] == BidiCharacterType.R)
                    lastStrong = t[k];
                else if (t[k] == BidiCharacterType.EN && lastStrong == BidiCharacterType.L)
                    t[k] = BidiCharacterType.L;
            }

            // N1, N2: neutrals between two strong sides of one direction take it (numbers count as
            // R), all others the embedding's direction.
            BidiCharacterType embeddingDirection = DirectionOfLevel(levels[run[0]]);
            for (int k = 0; k < count; ++k)
            {
                if (!IsNeutral(t[k]))
                    continue;
                int end = k;
                while (end < count && IsNeutral(t[end]))
                    ++end;
                BidiCharacterType before = k == 0 ? sos : StrongDirection(t[k - 1]);
                BidiCharacterType after = end == count ? eos : StrongDirection(t[end]);
                for (int j = k; j < end; ++j)
                    t[j] = before == after ? before : embeddingDirection;
                k = end - 1;
            }

            // I1, I2: implicit levels.
            for (int k = 0; k < count; ++k)
            {
                int level = levels[run[k]];
                if ((level & 1) == 0)
                    levels[run[k]] += t[k] == BidiCharacterType.R ? 1 : t[k] == BidiCharacterType.L ? 0 : 2;
                else if (t[k] != BidiCharacterType.R)
                    levels[run[k]] += 1;
            }
        }

        private static bool IsNeutral(BidiCharacterType type)
        {
            return type == BidiCharacterType.B || type == BidiCharacterType.S || type == BidiCharacterType.WS || type == BidiCharacterType.ON;
        }

        private static BidiCharacterType StrongDirection(BidiCharacterType type)
        {
            return type == BidiCharacterType.L ? BidiCharacterType.L : BidiCharacterType.R;
        }

        /// <summary>
        /// L4 and L2: mirrors the characters at odd levels, then reverses every run at or above each
        /// level from the highest down to 1. The embedding and override marks are left out.
        /// </summary>
        private static string Reorder(string paragraph, BidiCharacterType[] originalTypes, int[] levels)
        {
            List<char> characters = new List<char>();
            List<int> characterLevels = new List<int>();
            int highestLevel = 0;
            for (int i = 0; i < paragraph.Length; ++i)
            {
                BidiCharacterType type = originalTypes[i];
                if (type == BidiCharacterType.LRE || type == BidiCharacterType.RLE || type == BidiCharacterType.LRO || type == BidiCharacterType.RLO || type == BidiCharacterType.PDF)
                    continue;
                characters.Add((levels[i] & 1) == 1 ? (char)UChar.GetMirror(paragraph[i]) : paragraph[i]);
                characterLevels.Add(levels[i]);
                highestLevel = Math.Max(highestLevel, levels[i]);
            }

            for (int level = highestLevel; level >= 1; --level)
            {
                for (int start = 0; start < characters.Count; ++start)
                {
                    if (characterLevels[start] < level)
                        continue;
                    int end = start;
                    while (end < characters.Count && characterLevels[end] >= level)
                        ++end;
                    characters.Reverse(start, end - start);
                    characterLevels.Reverse(start, end - start);
                    start = end;
                }
            }
            return new string(characters.ToArray());
        }
    }
}
