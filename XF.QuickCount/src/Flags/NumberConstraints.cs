/*
 * Bit flags, each a distinct power of two, so constraints can be combined.
 */
namespace XF.QuickCount.Flags
{
    using System;

    [Flags]
    public enum NumberConstraints
    {
        OnlyNaturalNumbers = 1,
        AllowZeroFirst = 2,
        AllowDecimal = 4,
        AllowSendZero = 8,
        AllowNegation = 16
    }
}
