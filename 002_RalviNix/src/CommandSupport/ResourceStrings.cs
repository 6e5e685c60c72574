/*
 * Exposes texts as static fields filled from StringTable when the class is first used; several
 * fields call the same getter, so they receive whatever that getter returns on each call.
 */
using System.Diagnostics.CodeAnalysis;
using Strings;

namespace CommandSupport {
    /// <summary>
    /// Keeps this class out of code coverage reports.
    /// </summary>
    [ExcludeFromCodeCoverage]
    static class ResourceStrings {
        /// <summary>
        /// Static initializers run once, in declaration order, on first access to any field; if a
        /// getter throws, the runtime raises TypeInitializationException and later accesses to the
        /// class fail the same way.
        /// </summary>
        public static string Text01 = StringTable.GetText0();
        public static string Text02 = StringTable.GetText1();
        /// <summary>
        /// Text03 calls GetText0 again rather than reading Text01; the fields match only if that
        /// getter returns the same text on both calls.
        /// </summary>
        public static string Text03 = StringTable.GetText0();
        public static string Text04 = StringTable.GetText2();
        /// <summary>
        /// Text04 through Text08 each make their own call to GetText2, and Text27 and Text28 call
        /// it again later.
        /// </summary>
        public static string Text05 = StringTable.GetText2();
        public static string Text06 = StringTable.GetText2();
        public static string Text07 = StringTable.GetText2();
        public static string Text08 = StringTable.GetText2();
        public static string Text09 = StringTable.GetText3();
        public static string Text10 = StringTable.GetText4();
        public static string Text11 = StringTable.GetText5();
        public static string Text12 = StringTable.GetText6();
        /// <summary>
        /// Text13 to Text16 share GetText7, which Text25 and Text26 also use.
        /// </summary>
        public static string Text13 = StringTable.GetText7();
        public static string Text14 = StringTable.GetText7();
        public static string Text15 = StringTable.GetText7();
        public static string Text16 = StringTable.GetText7();
        public static string Text17 = StringTable.GetText8();
        public static string Text18 = StringTable.GetText8();
        public static string Text19 = StringTable.GetText9();
        public static string Text20 = StringTable.GetText10();
        public static string Text21 = StringTable.GetText11();
        public static string Text22 = StringTable.GetText11();
        public static string Text23 = StringTable.GetText12();
        public static string Text24 = StringTable.GetText13();
        public static string Text25 = StringTable.GetText7();
        public static string Text26 = StringTable.GetText7();
        public static string Text27 = StringTable.GetText2();
        public static string Text28 = StringTable.GetText2();
        public static string Text29 = StringTable.GetText14();
        public static string Text30 = StringTable.GetText4();
        public static string Text31 = StringTable.GetText5();
        /// <summary>
        /// The fields are not readonly, so any later assignment replaces the text for every reader
        /// from then on.
        /// </summary>
        public static string Text32 = StringTable.GetText0();
        public static string Text33 = StringTable.GetText15();
    }
}
