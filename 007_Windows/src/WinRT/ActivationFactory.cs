// Stand-in for older CsWinRT's WinRT.ActivationFactory<T> (the served WinRT.Runtime 2.2 has only the non-generic ActivationFactory): the activation factory of runtime class T.
namespace WinRT
{
    internal static class ActivationFactory<T>
    {
        private static readonly BaseActivationFactory _factory = new BaseActivationFactory(typeof(T).Namespace!, typeof(T).FullName!);

        public static IObjectReference As(global::System.Guid iid) => _factory._As(iid);

        public static I AsInterface<I>() => _factory.AsInterface<I>();

        public static ObjectReference<I> ActivateInstance<I>()
        {
            global::System.IntPtr instancePtr = new global::ABI.WinRT.Interop.IActivationFactory(_factory._As(Interop.IID.IID_IActivationFactory)).ActivateInstance();
            return ObjectReference<I>.Attach(ref instancePtr, Interop.IID.IID_IInspectable);
        }
    }
}
