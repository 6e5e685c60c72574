/*
 * Gathers the parameters a user can pick for export and filters them by typed text. The
 * constructor fills one set from graph elements, a chain of node-derived values, system name and
 * type, and room and space parameters. It then restores the user's activated choices by full name,
 * so that restore must run last. Activating and deactivating keep a capped set, save its full
 * names as JSON in user settings and notify subscribers, and all the lookup methods search the
 * same set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools;
using RalviNix.SchematicTools.Controls.Editors;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using Newtonsoft.Json;
using ExportProperties;
using Numerics;
using BuiltInParameter = RalviNix.SchematicTools.Parameters.BuiltInParameter;

namespace App.Spreadsheets
{
    internal class ParameterSuggestionProvider : ISuggestionProvider
    {
        public delegate void ParameterSelectedHandler(IElementParameter p);

        public delegate void ParameterValueHandler(IElementParameter p, object value);

        /// <summary>
        /// All known parameters; duplicates are avoided through the set and explicit Contains
        /// checks, so whether two parameter objects count as equal depends on their own equality.
        /// </summary>
        private readonly HashSet<IElementParameter> parameters;
        private readonly Document document;
        private readonly HashSet<IElementParameter> activatedParameters;

        private readonly ElementGraph graph;
        /// <summary>
        /// Element type ids already scanned, so each type contributes parameters only once.
        /// </summary>
        private readonly HashSet<ElementId> processedTypeIds;

        private ParameterSelectedHandler selectedHandler;

        private ParameterValueHandler valueChangedHandler;

        /// <summary>
        /// Cap on activated parameters, checked only when activating; the restore at construction
        /// does not apply it.
        /// </summary>
        private const int MaxActivatedParameters = 6;

        public void AddSelectedHandler(ParameterSelectedHandler value)
        {
            ParameterSelectedHandler previous;
            ParameterSelectedHandler current = selectedHandler;
            // The same lock-free compare-and-retry loop as the other handler methods: the new
            // delegate is stored only if the field is unchanged since it was read.
            do
            {
                previous = current;
                ParameterSelectedHandler combined = (ParameterSelectedHandler)Delegate.Combine((Delegate)previous, (Delegate)value);
                current = System.Threading.Interlocked.CompareExchange(ref selectedHandler, combined, previous);
            }
            while ((object)current != previous);
        }

        public void RemoveSelectedHandler(ParameterSelectedHandler value)
        {
            ParameterSelectedHandler previous;
            ParameterSelectedHandler current = selectedHandler;
            do
            {
                previous = current;
                ParameterSelectedHandler remaining = (ParameterSelectedHandler)Delegate.Remove((Delegate)previous, (Delegate)value);
                current = System.Threading.Interlocked.CompareExchange(ref selectedHandler, remaining, previous);
            }
            while ((object)current != previous);
        }

        public void AddValueChangedHandler(ParameterValueHandler value)
        {
            ParameterValueHandler previous;
            ParameterValueHandler current = valueChangedHandler;
            do
            {
                previous = current;
                ParameterValueHandler combined = (ParameterValueHandler)Delegate.Combine((Delegate)previous, (Delegate)value);
                current = System.Threading.Interlocked.CompareExchange(ref valueChangedHandler, combined, previous);
            }
            while ((object)current != previous);
        }

        public void RemoveValueChangedHandler(ParameterValueHandler value)
        {
            ParameterValueHandler previous;
            ParameterValueHandler current = valueChangedHandler;
            do
            {
                previous = current;
                ParameterValueHandler remaining = (ParameterValueHandler)Delegate.Remove((Delegate)previous, (Delegate)value);
                current = System.Threading.Interlocked.CompareExchange(ref valueChangedHandler, remaining, previous);
            }
            while ((object)current != previous);
        }

        /// <summary>
        /// Returns the live set, not a copy; changes made through it are neither capped nor saved.
        /// </summary>
        public HashSet<IElementParameter> ActivatedParameters => activatedParameters;

        public ParameterSuggestionProvider(ElementGraph graph, ISchematicNode schematicNode, Document document)
        {
            this.graph = graph;
            this.document = document;
            parameters = new HashSet<IElementParameter>();
            activatedParameters = new HashSet<IElementParameter>();
            processedTypeIds = new HashSet<ElementId>();
            AddGraphParameters(graph);
            AddNodeParameters(schematicNode);
            AddSystemParameters();
            LoadActivatedParameters();
        }

        void LoadActivatedParameters()
        {
            // Saved names that no longer match any collected parameter are skipped silently but
            // stay in the saved list.
            foreach (string name in GetSavedParameterNames())
            {
                IElementParameter p = FindByFullName(name);
                if (p != null)
                {
                    activatedParameters.Add(p);
                }
            }
        }

        List<string> GetSavedParameterNames()
        {
            // An empty setting means nothing is saved yet.
            if (string.IsNullOrEmpty(UserSettings.Default.ActivatedParamaters))
            {
                return new List<string>();
            }
            else
            {
                return JsonConvert.DeserializeObject<List<string>>(UserSettings.Default.ActivatedParamaters);
            }
        }

        /// <summary>
        /// Replays the selection event for every activated parameter, for example after a new
        /// subscriber attaches.
        /// </summary>
        public void NotifyActivatedParameters()
        {
            foreach (IElementParameter parameter in activatedParameters)
            {
                selectedHandler?.Invoke(parameter);
            }
        }

        /// <summary>
        /// Finds the first parameter that is an instance of the given type; with several of that
        /// type, set order decides which.
        /// </summary>
        public void ActivateByType(Type type)
        {
            IElementParameter parameter = FindByType(type);
            ActivateByName(parameter.FullName);
        }

        public void DeactivateByType(Type type, object value)
        {
            IElementParameter parameter = FindByType(type);
            DeactivateByName(parameter.FullName, value);
        }

        public void ActivateByName(string v)
        {
            // With six already active, the request is ignored without notice.
            if (activatedParameters.Count >= MaxActivatedParameters)
            {
                return;
            }

            IElementParameter parameter = FindByFullName(v);
            // An already active parameter returns early, so it is neither saved twice nor
            // announced again.
            if(activatedParameters.Contains(parameter))
            {
                return;
            }
            activatedParameters.Add(parameter);
            // The saved list is reread from settings and appended to, rather than rebuilt from the
            // set, so names saved earlier but now unmatched are kept.
            List<string> names = GetSavedParameterNames();
            names.Add(parameter.FullName);
            UserSettings.Default.ActivatedParamaters = JsonConvert.SerializeObject(names);
            UserSettings.Default.Save();
            selectedHandler?.Invoke(parameter);
        }

        public void DeactivateByName(string v, object value)
        {
            IElementParameter parameter = FindByFullName(v);
            activatedParameters.Remove(parameter);
            List<string> names = GetSavedParameterNames();
            names.Remove(parameter.FullName);
            UserSettings.Default.ActivatedParamaters = JsonConvert.SerializeObject(names);
            UserSettings.Default.Save();
            // Deactivation raises the value event with the caller's value, not the selection
            // event.
            valueChangedHandler?.Invoke(parameter, value);
        }

        void AddSystemParameters()
        {
            parameters.Add(new SystemName(document));
            parameters.Add(new SystemType(document));
            // Rooms and spaces are each sampled once for laminar and once for turbulent flow.
            AddRoomParameters(FlowRegime.Laminar);
            AddRoomParameters(FlowRegime.Turbulent);
            AddSpaceParameters(FlowRegime.Laminar);
            AddSpaceParameters(FlowRegime.Turbulent);
        }

        /// <summary>
        /// Each derived parameter is built on the one before: air flow gives velocity, velocity
        /// gives velocity pressure and friction loss, and friction loss gives the pressure drop.
        /// </summary>
        void AddNodeParameters(ISchematicNode schematicNode)
        {
            AirFlowParameter airFlow = new AirFlowParameter(document, graph, schematicNode);
            parameters.Add(airFlow);
            VelocityParameter velocity = new VelocityParameter(document, airFlow);
            parameters.Add(velocity);
            VelocityPressureParameter velocityPressure = new VelocityPressureParameter(document, velocity);
            parameters.Add(velocityPressure);
            FrictionLossParameter frictionLoss = new FrictionLossParameter(document, velocity);
            parameters.Add(frictionLoss);
            // Roughness is fed by the friction loss parameter, while hydraulic diameter stands
            // alone.
            parameters.Add(new RoughnessSettings(document, frictionLoss));
            parameters.Add(new HydraulicDiameterParameter(document));
        }

        void AddRoomParameters(FlowRegime roomType)
        {
            RoomCollector collector = new RoomCollector(document);
            // Only the first room of this regime is read, and its parameters stand for all rooms
            // of that regime; a null room list or no match adds nothing.
            RoomInfo room = collector.Rooms?.FirstOrDefault(r => r.RoomType == roomType);

            if (room == null)
            {
                return;
            }

            foreach (Parameter s in room.Room.Parameters)
            {
                RoomParameter roomParameter = new RoomParameter(document, s, roomType);
                if (!parameters.Contains(roomParameter))
                {
                    parameters.Add(roomParameter);
                }
            }
        }

        void AddSpaceParameters(FlowRegime roomType)
        {
            SpaceCollector collector = new SpaceCollector(document);
            // Same pattern as rooms, except that each space parameter also keeps the collector.
            SpaceInfo space = collector.Spaces?.FirstOrDefault(r => r.SpaceType == roomType);

            if (space == null)
            {
                return;
            }

            foreach (Parameter s in space.Space.Parameters)
            {
                SpaceParameter spaceParameter = new SpaceParameter(document, s, collector, roomType);
                if (!parameters.Contains(spaceParameter))
                {
                    parameters.Add(spaceParameter);
                }
            }
        }

        void AddGraphParameters(ElementGraph graph)
        {
            foreach (Element element in graph.AllElements)
            {
                AddElementParameters(element);
            }
        }

        void AddElementParameters(Element element)
        {
            // The category id is cast straight to the built-in enumeration, so each parameter is
            // tagged with its element's category.
            BuiltInCategory category = (BuiltInCategory)element.Category.Id.IntegerValue;
            ElementId typeId = element.GetTypeId();

            // Only the first element of each type is scanned, so instance parameters of later
            // elements of a shared type are not collected.
            if (processedTypeIds.Contains(typeId))
            {
                return;
            }
            processedTypeIds.Add(typeId);

            foreach (Parameter h in element.Parameters)
            {
                if (ParameterExtensions.HasDataType(h))
                {
                    BuiltInParameter v = new RalviNix.SchematicTools.Parameters.BuiltInParameter(category, h, document);
                    if (!parameters.Contains(v))
                    {
                        // A parameter is offered only if it has a data type and is either editable
                        // or already shows a value, which drops read-only empty fields.
                        if (v.IsEditable || !string.IsNullOrEmpty(h.AsValueString()) || !string.IsNullOrEmpty(h.AsString()))
                        {
                            parameters.Add(v);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Untyped wrapper around the filter for the suggestion interface.
        /// </summary>
        public IEnumerable GetSuggestions(string filter)
        {
            return FilterSuggestions(filter);
        }

        public IEnumerable<IElementParameter> GetParameters()
        {
            return parameters;
        }

        public IEnumerable<IElementParameter> FilterSuggestions(string filter)
        {
            // Upper-cased, space-split tokens must all appear in the parameter's text: "air vel"
            // keeps a parameter whose text contains both AIR and VEL in any order. An empty filter
            // gives one empty token, which matches every exportable parameter.
            string[] tokens = filter.ToUpper().Split(' ');
            return parameters.Where(p => p.AllowExport).Where(p => tokens.All(token => p.ToString().ToUpper().Contains(token)));
        }

        public IElementParameter FindByFullName(string v)
        {
            // Returns null when no parameter has that full name; the first match wins if names
            // repeat.
            return parameters.FirstOrDefault(p => p.FullName == v);
        }

        public IElementParameter FindByType(Type type)
        {
            return parameters.FirstOrDefault(type.IsInstanceOfType);
        }
    }
}
