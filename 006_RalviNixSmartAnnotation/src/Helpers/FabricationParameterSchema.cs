/*
 * Stores (service, dimension) pairs on an element as one JSON string in an extensible storage
 * field. Every change reads the whole list, edits it in memory and writes it back as a new entity,
 * so the last write replaces the list. The schema is looked up by its fixed GUID and built on
 * first use. Writes go through SetEntity, which needs an open transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.Helpers
{
    /// <summary>
    /// The fabrication (service, dimension) pairs a shared parameter stands for, kept in an
    /// extensible storage entity on its SharedParameterElement (a JSON list in one text field).
    /// Calls that write need an open transaction.
    /// </summary>
    public static class FabricationParameterSchema
    {
        /// <summary>
        /// Entities are found by this id, so data written under any other id is not read.
        /// </summary>
        private static readonly Guid SchemaGuid = new Guid("7d1c4f0e-5b7a-4c1e-9a8e-3f2b6d9c1a45");
        private const string SchemaName = "SanoFabricationParameterMappings";
        private const string PairsField = "Pairs";

        public static bool TryGetMappings(Element element, out List<(string Service, string Dimension)> pairs)
        {
            pairs = Read(element);
            // Read never returns null, so pairs is always a list, and the list is empty when
            // nothing is stored.
            return pairs.Count > 0;
        }

        public static void AddOrReplaceMapping(Element element, string service, string dimension)
        {
            var pairs = Read(element);
            // Tuple equality means an exact repeat is not added twice, but the same service with a
            // new dimension is added next to the old pair.
            if (!pairs.Contains((service, dimension)))
                pairs.Add((service, dimension));
            Write(element, pairs);
        }

        /// <summary>
        /// True when no mapping is left on the element afterwards.
        /// </summary>
        public static bool RemoveMapping(Element element, string service, string dimension)
        {
            var pairs = Read(element);
            pairs.RemoveAll(p => p.Service == service && p.Dimension == dimension);
            Write(element, pairs);
            return pairs.Count == 0;
        }

        public static void RemoveAllMappings(Element element)
        {
            // Writes an empty JSON array instead of removing the entity; Read turns that array
            // back into an empty list.
            Write(element, new List<(string Service, string Dimension)>());
        }

        public static void SetMappings(Element element, IEnumerable<(string Service, string Dimension)> pairs)
        {
            Write(element, pairs.ToList());
        }

        private static List<(string Service, string Dimension)> Read(Element element)
        {
            var entity = element.GetEntity(GetSchema());
            var text = entity.IsValid() ? entity.Get<string>(PairsField) : null;
            if (string.IsNullOrEmpty(text)) return new List<(string Service, string Dimension)>();
            // The text is a JSON array of two-string arrays such as [["S","D"]], where element 0
            // is the service and element 1 the dimension.
            return JsonConvert.DeserializeObject<List<string[]>>(text).Select(p => (p[0], p[1])).ToList();
        }

        private static void Write(Element element, List<(string Service, string Dimension)> pairs)
        {
            var entity = new Entity(GetSchema());
            entity.Set(PairsField, JsonConvert.SerializeObject(pairs.Select(p => new[] { p.Service, p.Dimension })));
            element.SetEntity(entity);
        }

        private static Schema GetSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null) return schema;
            var builder = new SchemaBuilder(SchemaGuid);
            builder.SetSchemaName(SchemaName);
            builder.AddSimpleField(PairsField, typeof(string));
            // Finish registers the schema, so later Lookup calls find it and skip the build.
            return builder.Finish();
        }
    }
}
