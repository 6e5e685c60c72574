// Stand-in for CsWinRT's WinRT.DelegateExtensions (internal in the served WinRT.Runtime 2.2): invokes an ABI delegate and throws for a failing HRESULT.
namespace WinRT
{
    internal static class DelegateExtensions
    {
        public static void DynamicInvokeAbi(this global::System.Delegate del, object[] invoke_params)
        {
            global::System.Runtime.InteropServices.Marshal.ThrowExceptionForHR((int)del.DynamicInvoke(invoke_params)!);
        }
    }
}
