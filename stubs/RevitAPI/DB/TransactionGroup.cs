// Stand-in for Revit's Autodesk.Revit.DB.TransactionGroup: groups transactions; tracks its status.
namespace Autodesk.Revit.DB
{
    public class TransactionGroup : IDisposable
    {
        public TransactionGroup(Document document, string name = null)
        {
            Document = document;
            Name = name;
        }
        public Document Document { get; }
        public string Name { get; set; }
        public TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;
        public TransactionStatus Start()
        {
            Document.Record($"Transaction group started: {Name}");
            return Status = TransactionStatus.Started;
        }
        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }
        /// <summary>
        /// Revit merges the group into one undo step; here only the recorded text differs from
        /// Commit.
        /// </summary>
        public TransactionStatus Assimilate()
        {
            Document.Record($"Transaction group assimilated: {Name}");
            return Status = TransactionStatus.Committed;
        }
        public TransactionStatus Commit()
        {
            Document.Record($"Transaction group committed: {Name}");
            return Status = TransactionStatus.Committed;
        }
        /// <summary>
        /// Revit undoes the group's transactions; this only records.
        /// </summary>
        public TransactionStatus RollBack()
        {
            Document.Record($"Transaction group rolled back: {Name}");
            return Status = TransactionStatus.RolledBack;
        }
        public void Dispose()
        {
            if (Status == TransactionStatus.Started)
                RollBack();
        }
    }
}
