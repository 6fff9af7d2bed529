/*
 * Combinable validation flags; for example, EmptyString | Int gives 3, and None (0) sets no check.
 */
using System;

namespace RenraTec.Helper
{
    [Flags]
    public enum InputValidationType { None = 0, EmptyString = 1, Int = 2, Double = 4, CommaSeparatedInts = 8, CommaSeparatedNumbers = 16, CommaSeparatedStrings = 32, AllowExtraSpaces = 64, CommaSeparatedLetterNumberPairs = 128 }
}
