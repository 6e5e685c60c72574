// Written for 007: ABI.Windows.Foundation.IDeferralMethods is internal in the served SDK projection; Complete calls IDeferral's native Complete (vtable slot 6).
namespace ABI.Windows.Foundation
{
    internal static class IDeferralMethods
    {
        public static unsafe void Complete(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int>**)ThisPtr)[6](ThisPtr));
        }
    }
}
