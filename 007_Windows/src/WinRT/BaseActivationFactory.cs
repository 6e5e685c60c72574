// Stand-in for older CsWinRT's WinRT.BaseActivationFactory (absent from the served WinRT.Runtime 2.2): a runtime class's activation factory, fetched on first use through the runtime's ActivationFactory.
namespace WinRT
{
    internal class BaseActivationFactory
    {
        private readonly string _typeFullName;
        private IObjectReference? _IActivationFactory;

        public BaseActivationFactory(string typeNamespace, string typeFullName) => _typeFullName = typeFullName;

        private IObjectReference Factory => _IActivationFactory ??= ActivationFactory.Get(_typeFullName);

        public I AsInterface<I>() => Factory.AsInterface<I>();

        public IObjectReference _As(global::System.Guid iid) => Factory.As(iid);
    }
}
