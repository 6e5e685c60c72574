// Stand-in for ModernWpf's TypedEventHandler: an event handler with a typed sender.
namespace ModernWpf.Controls
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}
