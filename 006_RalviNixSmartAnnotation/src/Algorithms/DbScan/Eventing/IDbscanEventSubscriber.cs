/*
 * Subscribe returns a task that completes with a value of type TR.
 */
using System.Threading.Tasks;

namespace RalviNix.SmartAnnotation.Algorithms.DbScan.Eventing
{
    public interface IDbscanEventSubscriber<TR>
    {
        Task<TR> Subscribe();
    }
}
