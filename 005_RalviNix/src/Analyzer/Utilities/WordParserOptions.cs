namespace Analyzer.Utilities
{
    using System;

    /// <summary>
    /// Word splitting options. Default behavior is to not ignore mnemonics or indicators and
    /// to not split compound words.
    /// </summary>
    [Flags]
    internal enum WordParserOptions
    {
        /// <summary>
        /// Default behavior - does not ignore mnemonics or indicators, and does not split
        /// compound words like headlong, slingshot, tunic, etc.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Ignore mnemonics or indicators such as a leading encoding indicator such as
        /// m_(member variable), s_(static variable), p(pointer), c_(constant), and k_(constant).
        /// </summary>
        IgnoreMnemonicsIndicators = 0x1,

        /// <summary>
        /// Splits compound words into individual word parts. For example, CompWordCanBeSplit into
        /// Comp, Word, Can, Be, Split.
        /// </summary>
        SplitCompoundWords = 0x2
    }
}
