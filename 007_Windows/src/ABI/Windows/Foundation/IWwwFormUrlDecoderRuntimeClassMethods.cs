// Written for 007: ABI.Windows.Foundation.IWwwFormUrlDecoderRuntimeClassMethods is internal in the served SDK projection; GetFirstValueByName calls the native method (vtable slot 6).
namespace ABI.Windows.Foundation
{
    internal static class IWwwFormUrlDecoderRuntimeClassMethods
    {
        public static unsafe string GetFirstValueByName(global::WinRT.IObjectReference _obj, string name)
        {
            var ThisPtr = _obj.ThisPtr;
            // Pinnable and the fixed block keep name pinned while slot 6 reads it; slot 6 is the
            // first after the six slots of IUnknown and IInspectable.
            global::WinRT.MarshalString.Pinnable __name = new(name);
            // Starts at zero, so the finally block has a defined value to free if the call throws.
            global::System.IntPtr __retval = default;
            try
            {
                fixed (void* ___name = __name)
                {
                    global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr*, int>**)ThisPtr)[6](ThisPtr, global::WinRT.MarshalString.GetAbi(ref __name), &__retval));
                }
                return global::WinRT.MarshalString.FromAbi(__retval);
            }
            finally
            {
                // Frees the returned HSTRING after FromAbi has copied it into a managed string,
                // and also when anything above throws.
                global::WinRT.MarshalString.DisposeAbi(__retval);
            }
        }
    }
}
