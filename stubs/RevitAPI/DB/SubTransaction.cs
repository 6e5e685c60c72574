// Stand-in for Revit's Autodesk.Revit.DB.SubTransaction: a part of a transaction.
namespace Autodesk.Revit.DB
{
    public class SubTransaction : IDisposable
    {
        public SubTransaction(Document document)
        {
            Document = document;
        }
        public Document Document { get; }
        public TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;
        public TransactionStatus Start() => Status = TransactionStatus.Started;
        public TransactionStatus Commit() => Status = TransactionStatus.Committed;
        public TransactionStatus RollBack() => Status = TransactionStatus.RolledBack;
        public void Dispose()
        {
        }
    }
}
