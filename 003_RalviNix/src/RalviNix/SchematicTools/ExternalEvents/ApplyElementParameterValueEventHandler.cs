/*
 * Writes edited parameter values back to Revit elements through a Revit external event. Raise
 * stores the list and signals the event, and Revit later calls Execute, which writes every value
 * inside one transaction. Each value that was written has its IsModified flag cleared, so the same
 * list objects show afterwards which edits did not take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;

namespace RalviNix.SchematicTools.ExternalEvents
{
  public class ApplyElementParameterValueEventHandler : IExternalEventHandler, IDisposable
  {
    private readonly ExternalEvent _externalEvent;
    private IList<IEditableParameterValue> _parameterValues;

    public ApplyElementParameterValueEventHandler()
    {
      _externalEvent = ExternalEvent.Create(this);
    }

    public void Execute(UIApplication app)
    {
      // A null or empty list returns before any transaction is started or any message box is
      // shown.
      if (_parameterValues == null || !_parameterValues.Any())
      {
        return;
      }
      var doc = app.ActiveUIDocument.Document;
      using (var trans = new Transaction(doc))
      {
        trans.Start(Resources.ApplyParameterTransactionName);
        foreach (var pValue in _parameterValues)
        {
          var element = doc.GetElement(new ElementId(pValue.Node.Id));
          // SetValue's result decides whether the value counts as applied. A failed write keeps
          // IsModified set, but it neither stops the loop nor rolls back the transaction.
          if (pValue.BuiltInParameter.SetValue(element, pValue.Value))
          {
            pValue.IsModified = false;
          }
        }
        trans.Commit();
      }
      // The success message is shown after commit whenever the list was non-empty, even if some
      // writes returned false.
      MessageBox.Show(Resources.ApplyParameterSuccessMessage, Resources.ApplyParameterSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public void Raise(IList<IEditableParameterValue> parameterValues)
    {
      // The list is kept by reference until Execute runs, so any changes made to it in between are
      // what gets applied.
      _parameterValues = parameterValues;
      _externalEvent.Raise();
    }

    public string GetName() => Resources.ApplyElementParameterValueEventHandler;

    public void Dispose()
    {
      _externalEvent.Dispose();
    }
  }
}
