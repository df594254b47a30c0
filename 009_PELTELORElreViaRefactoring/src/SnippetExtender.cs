using System;
using System.Collections.Generic;
using System.Diagnostics;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Refactoring
{
    internal class SnippetExtender
    {
        public SnippetExtender(string text)
        {
            _text = text;

            IScanner2 scanner = (IScanner2)APEnvironment.LanguageModelMgr.CreateScanner(text, true, true, true, true);
            scanner.AllowMultipleUnderlines = true;
            scanner.Initialize(text);

            IToken token;
            // Leading sentinel at offset -1 with kind Separator, so each leftward walk meets a
            // Separator before running off the start of the list.
            _parsed.Add(new Range(-1, 1, TokenKind.Separator));

            TokenType type;
            do
            {
                type = scanner.GetNext(out token);
                TokenKind kind;
                switch (type)
                {
                    case TokenType.Comment:
                    case TokenType.MultilineComment: kind = TokenKind.Comment; break;
                    case TokenType.MultilineMarker: kind = TokenKind.Pragma; break;
                    case TokenType.LineBreak: kind = TokenKind.LineBreak; break;
                    case TokenType.Whitespace: kind = TokenKind.WhiteSpace; break;
                    case TokenType.Operator:
                        Operator op = scanner.GetOperator(token);
                        kind = (op == Operator.comma || op == Operator.semicolon ? TokenKind.Separator : TokenKind.Other);
                        break;
                    case TokenType.EOF: kind = TokenKind.End; break;
                    default: kind = TokenKind.Other; break;
                }
                // The EOF token is added as well, so the list ends with its range followed by the
                // closing sentinel.
                var next = new Range(token.SourceOffset, token.Length, kind);
                _parsed.Add(next);
            } while (type != TokenType.EOF);
            // Closing End range of length 1 at text.Length, so an offset equal to the text length
            // still falls inside a range and the rightward walks stop there.
            _parsed.Add(new Range(text.Length, 1, TokenKind.End));
        }

        private readonly string _text;
        /// <summary>
        /// Ranges in text order; the binary search relies on this ordering.
        /// </summary>
        private readonly LList<Range> _parsed = new LList<Range>();

        /// <summary>
        /// Widens a declaration span on both sides. needToEnsureLineBreaks is only ever set here,
        /// never cleared, so it keeps the value the caller passed in.
        /// </summary>
        internal void ExtendDeclarationWithContext(int originalStartOffset, int originalLength, out int newStartOffset, out int newEndOffset, out int newLength, ref bool needToEnsureLineBreaks)
        {
            newStartOffset = TryToExtendDeclarationLeft(originalStartOffset);

            int originalEndOffset = originalStartOffset + originalLength;
            newEndOffset = TryToExtendDeclarationRight(originalEndOffset, ref needToEnsureLineBreaks);

            newLength = newEndOffset - newStartOffset;
        }

        /// <summary>
        /// Walks right from the range holding the end offset. Whitespace and comments are passed
        /// over, a line break ends the span after itself, and anything else ends it at the found
        /// range's end. Example "a : INT; // c" with end 8: the walk starts in the space [8,9) and
        /// passes the comment [9,13). A following line break yields that break's end; a following
        /// token b yields 9 and sets the flag.
        /// </summary>
        private int TryToExtendDeclarationRight(int originalEndOffset, ref bool needToEnsureLineBreaks)
        {
            // look up the range
            int itemNo = IndexSearchBinary(originalEndOffset);
            // The end offset must lie inside the found range, not at its end.
            Trace.Assert(_parsed[itemNo].MaxOffset > originalEndOffset);

            // take maxOffset: 
            // element will be added with separator (and because scanning stops at '\r' also with linebreak)
            // if need linebreak is added just postpone to determine the end according to linebreak rule
            // in this way comment after element can not be matched 
            int maxPossibleMatch = _parsed[itemNo].MaxOffset;
            bool hadComment = false;
            while (true)
            {
                Range nextParsed = _parsed[itemNo];
                switch (nextParsed.TokenKind)
                {
                    case TokenKind.Comment:
                        // Tracks only the latest comment, and is true when that comment starts
                        // with '/'.
                        hadComment = _text[nextParsed.MinOffset] == '/';
                        break;
                    case TokenKind.WhiteSpace:
                        break;
                    case TokenKind.LineBreak:
                        return nextParsed.MaxOffset;
                    default:
                        // Any other kind, End included, stops the walk without taking the comments
                        // passed. The flag records that a '/'-starting comment was left directly
                        // before the next token.
                        needToEnsureLineBreaks |= hadComment;
                        return maxPossibleMatch;
                }
                itemNo++;
            }
        }

        private int TryToExtendDeclarationLeft(int startOffset)
        {
            // look up the range
            int itemNo = IndexSearchBinary(startOffset);
            Trace.Assert(_parsed[itemNo].MinOffset <= startOffset);

            // match may be at most start of range
            int maxMatch = _parsed[itemNo].MinOffset;
            int worstMatch = maxMatch;
            int nextMatch = maxMatch;
            int nextSepPos = maxMatch;

            bool wasLinebreak = false;
            int numberOfSeparatorsAfterLinebreak = 0;
            while (true)
            {
                // Whitespace has no case and is simply passed over.
                itemNo--;
                Range parsed = _parsed[itemNo];

                switch (parsed.TokenKind)
                {
                    case TokenKind.Comment:
                        worstMatch = parsed.MinOffset;
                        numberOfSeparatorsAfterLinebreak = 0;
                        continue;
                    case TokenKind.LineBreak:
                        wasLinebreak = true;
                        numberOfSeparatorsAfterLinebreak++;
                        // after more than 2 linebreaks the match is not moved any further
                        if (numberOfSeparatorsAfterLinebreak > 2) continue;
                        // The offset right after the break is the start of the following line.
                        nextMatch = parsed.MaxOffset;
                        continue;
                    case TokenKind.Pragma:
                        nextSepPos = parsed.MinOffset;
                        numberOfSeparatorsAfterLinebreak = 0;
                        continue;
                    case TokenKind.End:
                    case TokenKind.Other:
                        maxMatch = nextMatch;
                        if (nextSepPos < nextMatch)
                        {
                            maxMatch = nextSepPos;
                        }
                        if (worstMatch < nextMatch)
                        {
                            maxMatch = worstMatch;
                        }
                        return maxMatch;
                    case TokenKind.Separator:
                        if (wasLinebreak) maxMatch = nextMatch;
                        else maxMatch = worstMatch;
                        if (nextSepPos < maxMatch) maxMatch = nextSepPos;
                        return maxMatch;
                }
            }
        }

        /// <summary>
        /// Call variant. The left side uses the same rule as declarations; the right side also
        /// reports the first separator before the line break as commapos.
        /// </summary>
        internal void ExtendCallWithContext(int originalStartOffset, int originalLength, out int newStartOffset, out int newEndOffset, out int newLength, out int commapos, out bool containsComma, out bool needToEnsureLineBreaks)
        {
            newStartOffset = TryToExtendCallLeft(originalStartOffset);

            int originalEndOffset = originalStartOffset + originalLength;
            newEndOffset = TryToExtendCallRight(originalEndOffset, out commapos, out containsComma, out needToEnsureLineBreaks);

            newLength = newEndOffset - newStartOffset;
        }

        /// <summary>
        /// Walks right, recording the first separator and the end of the last comment. A line break
        /// takes the rest of the line. Otherwise a comment is taken only when no separator precedes
        /// it. Example "F(a) (* c *) G(b)" with end 4 returns the comment end 12 and no comma.
        /// "F(a), (* c *)" followed by a line break returns the break's end, with commapos 4.
        /// </summary>
        private int TryToExtendCallRight(int originalEndOffset, out int commapos, out bool containsComma, out bool needToEnsureLineBreaks)
        {
            // look up the range
            int itemNo = IndexSearchBinary(originalEndOffset);
            Trace.Assert(_parsed[itemNo].MaxOffset >= originalEndOffset);

            bool hadComment = false;
            // lastComment holds the end of the latest comment, firstSeparator the start of the
            // first separator.
            int? lastComment = null;
            int? firstSeparator = null;
            while (true) 
            {
                Range nextParsed = _parsed[itemNo];
                TokenKind type = nextParsed.TokenKind;

                switch (type)
                {
                    case TokenKind.Separator:
                        if (!firstSeparator.HasValue) firstSeparator = nextParsed.MinOffset;
                        break;
                    case TokenKind.Comment:
                        hadComment = _text[nextParsed.MinOffset] == '/';
                        lastComment = nextParsed.MaxOffset;
                        break;
                    case TokenKind.WhiteSpace:
                        break;
                    case TokenKind.LineBreak:
                        // A line break takes everything before it, and containsComma reports
                        // whether a comma or semicolon was passed.
                        commapos = firstSeparator ?? originalEndOffset;
                        containsComma = firstSeparator.HasValue;
                        needToEnsureLineBreaks = false;
                        return nextParsed.MaxOffset;
                    case TokenKind.Other:
                    default:
                        // Code follows without any comment in between, so nothing is added on the
                        // right.
                        if (!lastComment.HasValue)
                        {
                            commapos = originalEndOffset;
                            containsComma = false;
                            needToEnsureLineBreaks = false;
                            return originalEndOffset;
                        }

                        // A comment without a separator, or one ending before the first separator,
                        // is taken up to its end; the flag tells whether the last comment starts
                        // with '/'.
                        if (!firstSeparator.HasValue)
                        {
                            commapos = originalEndOffset;
                            containsComma = false;
                            needToEnsureLineBreaks = hadComment;
                            return lastComment.Value;
                        }
                        if (lastComment.Value < firstSeparator.GetValueOrDefault() && firstSeparator.HasValue)
                        {
                            commapos = originalEndOffset;
                            containsComma = false;
                            needToEnsureLineBreaks = hadComment;
                            return lastComment.Value;
                        }
                        // The comment lies after a separator, so the span stays at the original
                        // end.
                        commapos = originalEndOffset;
                        containsComma = false;
                        needToEnsureLineBreaks = false;
                        return originalEndOffset;
                }
                // continue
                itemNo++;
            }
        }        

        private int TryToExtendCallLeft(int startOffset)
        {
            // look up the range
            int itemNo = IndexSearchBinary(startOffset);
            Trace.Assert(_parsed[itemNo].MinOffset <= startOffset);

            // match may be at most start of range
            int maxMatch = _parsed[itemNo].MinOffset;
            int worstMatch = maxMatch;            
            int nextMatch = maxMatch;
            int nextSepPos = maxMatch;

            bool wasLinebreak = false;
            int numberOfSeparatorsAfterLinebreak = 0;
            while (true)
            {
                itemNo--;
                Range parsed = _parsed[itemNo];

                switch (parsed.TokenKind)
                {
                    case TokenKind.Comment:
                        worstMatch = parsed.MinOffset;
                        numberOfSeparatorsAfterLinebreak = 0;
                        continue;
                    case TokenKind.LineBreak:
                        wasLinebreak = true;
                        numberOfSeparatorsAfterLinebreak++;
                        // after more than 2 linebreaks the match is not moved any further
                        if (numberOfSeparatorsAfterLinebreak > 2) continue;
                        nextMatch = parsed.MaxOffset;
                        continue;
                    case TokenKind.Pragma:
                        nextSepPos = parsed.MinOffset;
                        numberOfSeparatorsAfterLinebreak = 0;
                        continue;
                    case TokenKind.End:
                    case TokenKind.Other:
                        maxMatch = nextMatch;
                        if (nextSepPos < nextMatch)
                        {
                            maxMatch = nextSepPos;
                        }
                        if (worstMatch < nextMatch)
                        {
                            maxMatch = worstMatch;
                        }
                        return maxMatch;
                    case TokenKind.Separator:
                        if (wasLinebreak) maxMatch = nextMatch;
                        else maxMatch = worstMatch;
                        if (nextSepPos < maxMatch) maxMatch = nextSepPos;
                        return maxMatch;
                }
            }
        }

        /// <summary>
        /// Compares the offset with the middle range and halves the index interval: left when the
        /// offset is before it, right when it is at or past its end. Returns the middle index on a
        /// match.
        /// </summary>
        internal int IndexSearchBinary(int startOffset)
        {
            return IndexSearchBinary(startOffset, 0, _parsed.Count - 1);
        }

        private int IndexSearchBinary(int startOffset, int min, int max)
        {
            while (min < max)
            {
                // Example: with 5 ranges and the offset in index 3, middle 2 is ToBig so min
                // becomes 2, then middle 3 matches.
                int middle = (min + max) / 2;
                Range range = _parsed[middle];
                RangeMatch m = range.Compare(startOffset);
                if (m == RangeMatch.ToSmall)
                {
                    // When the interval can no longer shrink, the current middle is returned
                    // without testing the other end.
                    if (max == middle) return middle;
                    max = middle;
                }
                else if (m == RangeMatch.ToBig)
                {
                    if (min == middle) return middle;
                    min = middle;
                }
                else return middle;
            }
            return min;
        }

        private static int? MaxValueNullable(int? a, int? b)
        {
            if (!a.HasValue) return b;
            if (!b.HasValue) return a;
            return Math.Max(a.Value, b.Value);
        }

        internal struct Range
        {
            internal Range(int minOffset, int length, TokenKind tokenType)
            {
                MinOffset = minOffset;
                Length = length;
                // MaxOffset is exclusive: Range(3, 2, ...) covers offsets 3 and 4.
                MaxOffset = minOffset + length;
                TokenKind = tokenType;

                // not supported special case "zero length tokens" of scanning, however not expected to arise
                Trace.Assert(length > 0 || tokenType == TokenKind.End);
                // implementation of offset based binary search and char to offset conversion requires excluded lower bound -1 and included upper bound int.MaxValue
                Trace.Assert(minOffset >= -1);
                Trace.Assert(int.MaxValue - Length > minOffset);
                Trace.Assert(MaxOffset > minOffset || (tokenType == TokenKind.End && MaxOffset == minOffset));
            }
            internal readonly int MinOffset;
            internal readonly int MaxOffset;
            internal readonly int Length;
            internal readonly TokenKind TokenKind;

            /// <summary>
            /// Half-open test: with MinOffset 3 and MaxOffset 5, offset 2 is ToSmall, 3 and 4 are
            /// Match, and 5 is ToBig.
            /// </summary>
            internal RangeMatch Compare(int offset)
            {
                if (offset < MinOffset) return RangeMatch.ToSmall;
                if (offset >= MaxOffset) return RangeMatch.ToBig;
                return RangeMatch.Match;
            }
        }

        internal enum RangeMatch
        {
            ToSmall,
            Match,
            ToBig
        }

        internal enum TokenKind
        {
            WhiteSpace = 1,
            LineBreak = 2,
            Pragma = 3,
            Comment = 4,
            Separator = 5,
            Other = 6,
            End = 7
        }
    }
}
