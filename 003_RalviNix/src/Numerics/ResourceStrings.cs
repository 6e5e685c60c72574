/*
 * Holds thirty-three public static strings, each filled by its own call to a method on
 * ea.CoordinateFormat when the type initializes. With no static constructor, the runtime runs
 * these initializers in declaration order at some point before the first field is read. Many
 * fields share a method: d() backs ten fields, F() backs eight, and C() and h() back two each. The
 * fields are not readonly, so any code can reassign one after initialization.
 */
namespace Numerics
{
    /// <summary>
    /// Coverage tools that honor this attribute leave the whole class out of their reports.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal static class ResourceStrings
    {
        /// <summary>
        /// Every field gets the value from its own call, even when another field calls the same
        /// method.
        /// </summary>
        public static string LookupString01 =
            ea.CoordinateFormat.C();

        public static string LookupString02 =
            ea.CoordinateFormat.c();

        public static string LookupString03 =
            ea.CoordinateFormat.D();

        public static string LookupString04 =
            ea.CoordinateFormat.d();

        /// <summary>
        /// LookupString04 through LookupString08 all come from separate calls to d().
        /// </summary>
        public static string LookupString05 =
            ea.CoordinateFormat.d();

        public static string LookupString06 =
            ea.CoordinateFormat.d();

        public static string LookupString07 =
            ea.CoordinateFormat.d();

        public static string LookupString08 =
            ea.CoordinateFormat.d();

        public static string LookupString09 =
            ea.CoordinateFormat.E();

        public static string LookupString10 =
            ea.CoordinateFormat.d();

        public static string LookupString11 =
            ea.CoordinateFormat.d();

        public static string LookupString12 =
            ea.CoordinateFormat.e();

        /// <summary>
        /// LookupString13 through LookupString16 come from F(), as do LookupString19,
        /// LookupString25 and LookupString26.
        /// </summary>
        public static string LookupString13 =
            ea.CoordinateFormat.F();

        public static string LookupString14 =
            ea.CoordinateFormat.F();

        public static string LookupString15 =
            ea.CoordinateFormat.F();

        public static string LookupString16 =
            ea.CoordinateFormat.F();

        public static string LookupString17 =
            ea.CoordinateFormat.f();

        public static string LookupString18 =
            ea.CoordinateFormat.f();

        public static string LookupString19 =
            ea.CoordinateFormat.F();

        public static string LookupString20 =
            ea.CoordinateFormat.G();

        public static string LookupString21 =
            ea.CoordinateFormat.g();

        public static string LookupString22 =
            ea.CoordinateFormat.H();

        public static string LookupString23 =
            ea.CoordinateFormat.h();

        public static string LookupString24 =
            ea.CoordinateFormat.I();

        public static string LookupString25 =
            ea.CoordinateFormat.F();

        public static string LookupString26 =
            ea.CoordinateFormat.F();

        public static string LookupString27 =
            ea.CoordinateFormat.d();

        public static string LookupString28 =
            ea.CoordinateFormat.d();

        public static string LookupString29 =
            ea.CoordinateFormat.h();

        public static string LookupString30 =
            ea.CoordinateFormat.i();

        public static string LookupString31 =
            ea.CoordinateFormat.J();

        /// <summary>
        /// This field calls the same method as LookupString01, but it still gets the result of its
        /// own call.
        /// </summary>
        public static string LookupString32 =
            ea.CoordinateFormat.C();

        public static string LookupString33 =
            ea.CoordinateFormat.j();
    }
}
