using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Models.Schematic.Repository;

namespace RalviNix.SchematicTools.Parameters
{
    /// <summary>
    /// Base of the parameters the schematic shows: values are looked up per node, and an edge
    /// shows the values of the nodes along it. Parameters of one kind and name are equal.
    /// </summary>
    public abstract class AbstractParameter : IElementParameter
    {
        protected AbstractParameter(Document document)
        {
            Document = document;
            DocumentRepository = new ElementRepository(document);
        }

        protected Document Document { get; }

        protected IElementRepository DocumentRepository { get; }

        public abstract string ShortName { get; }

        public abstract string FullName { get; }

        public virtual bool IsEditable => false;

        public virtual bool AllowExport => true;

        public abstract IParameterValue LookupValue(ISchematicNode node);

        public virtual IEnumerable<IParameterValue> LookupValue(ISchematicEdge edge) => edge.MedianNodes.Select(LookupValue).ToList();

        public override bool Equals(object obj) => obj is AbstractParameter other && other.GetType() == GetType() && other.FullName == FullName;

        public override int GetHashCode() => (GetType().Name + FullName).GetHashCode();

        public override string ToString() => FullName;
    }
}
