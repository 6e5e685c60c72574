/*
 * Supplies the WinRT type signature string for the Windows.Foundation.Point structure, for interop
 * code that identifies a structure by its signature.
 */
using System.Numerics;
using System.Runtime.ExceptionServices;
using WinRT;
using static ModernWpf.Interop.InteropUtilities;

#pragma warning disable CS0169
#pragma warning disable CS0649

namespace ABI.Windows.Foundation
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.Specialized;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Numerics;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.InteropServices.WindowsRuntime;
    using global::System.Threading;
    using global::WinRT;
    using global::WinRT.Interop;
    static class Point
    {
        /// <summary>
        /// In the WinRT signature grammar each f4 stands for one 32-bit float field, so Point is
        /// described as two floats in declaration order.
        /// </summary>
        public static string GetGuidSignature() => "struct(Windows.Foundation.Point;f4;f4)";
    }
}
