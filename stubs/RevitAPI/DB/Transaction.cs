// Stand-in for Revit's Autodesk.Revit.DB.Transaction: a named change to the document; tracks its status, the document records it.
namespace Autodesk.Revit.DB
{
    public class Transaction : IDisposable
    {
        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();
        public Transaction(Document document, string name = null)
        {
            Document = document;
            Name = name;
        }
        public Document Document { get; }
        public string Name { get; set; }
        public TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;
        public bool IsValidObject => true;
        public TransactionStatus Start()
        {
            Document.Transactions.Add(this);
            Document.Record($"Transaction started: {Name}");
            return Status = TransactionStatus.Started;
        }
        public TransactionStatus Start(string name)
        {
            Name = name;
            return Start();
        }
        public TransactionStatus Commit()
        {
            Document.Record($"Transaction committed: {Name}");
            return Status = TransactionStatus.Committed;
        }
        /// <summary>
        /// Only records the rollback and sets the status; unlike Revit, nothing added to the
        /// document is undone.
        /// </summary>
        public TransactionStatus RollBack()
        {
            Document.Record($"Transaction rolled back: {Name}");
            return Status = TransactionStatus.RolledBack;
        }
        public string GetName() => Name;
        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;
        public void Dispose()
        {
            if (Status == TransactionStatus.Started)
                RollBack();
        }

        /// <summary>Hands the document's pending failures to the preprocessor, then commits.</summary>
        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            _failureHandlingOptions = options;
            var preprocessor = options?.FailuresPreprocessor;
            if (preprocessor != null && Document.PendingFailures.Count > 0)
            {
                var accessor = new FailuresAccessor();
                accessor.Messages.AddRange(Document.PendingFailures);
                Document.PendingFailures.Clear();
                // Whatever the preprocessor does, the commit follows; in Revit, a rollback result
                // from it ends the transaction rolled back.
                preprocessor.PreprocessFailures(accessor);
            }
            return Commit();
        }
    }
}
