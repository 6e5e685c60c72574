// Stand-in for Revit's Autodesk.Revit.DB.Transaction: tracks its status; the document records it.
namespace Autodesk.Revit.DB
{
    public class Transaction : IDisposable
    {
        private readonly Document _document;

        public Transaction(Document document, string name = null)
        {
            _document = document;
            Name = name;
        }

        public string Name { get; private set; }
        public TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;

        public TransactionStatus Start()
        {
            Status = TransactionStatus.Started;
            _document.Transactions.Add(this);
            return Status;
        }

        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }

        public TransactionStatus Commit() => Status = TransactionStatus.Committed;

        public TransactionStatus RollBack() => Status = TransactionStatus.RolledBack;

        public bool HasStarted() => Status == TransactionStatus.Started;

        public void Dispose()
        {
            if (Status == TransactionStatus.Started)
                RollBack();
        }
    }
}
