/*
 * Checks FabricationPartService's shared parameters for fabrication parts. The first test caches a
 * Ductwork group whose "Duct" service lists "Rect Duct" as a condition, then maps a parameter to
 * that service's Width dimension. It raises a DocumentChanged event for the part through
 * FabricationPartUpdateEventHandler and expects the part's width in the parameter. The second test
 * creates Length and Angle parameters and checks their order.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using RalviNix.SmartAnnotation.ExternalEvents;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests.Settings
{
    public class FabricationParameterTests
    {
        [Fact]
        public void A_parameter_mapped_to_a_service_dimension_is_created_and_filled_when_the_part_changes()
        {
            var document = TemplateTests.Project();
            var part = document.Add(new FabricationPart { Category = new Category(BuiltInCategory.OST_FabricationDuctwork) });
            // This type name is the same string as the Conditions entry given to the cached "Duct"
            // service below.
            part.AddParameter(new Parameter(BuiltInParameter.ELEM_TYPE_PARAM, StorageType.String)).Set("Rect Duct");
            // A width of 1.5 in linear units is the value later expected in the shared parameter.
            part.DimensionValues[new FabricationDimensionDefinition("Width", FabricationDimensionUnitType.LinearUnits)] = 1.5;
            // Each test gets a new temporary shared-parameter file, so parameters created in other
            // tests do not appear.
            var application = new Autodesk.Revit.ApplicationServices.Application { SharedParametersFilename = Path.GetTempFileName() };
            var storage = new SettingsStorage(document);
            storage.CacheFabricationServices([new FabricationGroupModel("Ductwork") { Services = { new FabricationServiceButtonModel { Title = "Duct", Conditions = ["Rect Duct"] } } }]);
            var service = new FabricationPartService(document, application);

            var model = FabricationSharedParameterModel.Create("SNO_Duct_Width", "Duct", "Width");
            model.Category = BuiltInCategory.OST_FabricationDuctwork;
            model.UnitType = FabricationDimensionUnitType.LinearUnits;
            service.CreateNewParameter(model);
            // A change to the part reaches the updater through the DocumentChanged handler's external event.
            var host = new RevitHost.Host(typeof(FabricationPartService).Assembly.Location);
            // The active UIDocument is set to the same document that the change event names.
            host.Application.ActiveUIDocument = new Autodesk.Revit.UI.UIDocument(document) { Application = host.Application };
            // The change lists only the part as modified, with no added or deleted ids; the
            // handler is disposed after Raise.
            using (var handler = new FabricationPartUpdateEventHandler())
                handler.Raise(new DocumentChangedEventArgs(document, [], [part.Id], []));

            // Exactly one shared parameter must exist, mapped to service "Duct" and dimension
            // "Width".
            var created = service.GetSharedParameters().Single();
            Assert.Equal(("Duct", "Width"), (created.Service, created.Dimension));
            // The parameter is looked up on the part by its GUID, and its value must equal the
            // part's Width of 1.5.
            Assert.Equal(1.5, part.get_Parameter(created.Guid).AsDouble());
        }

        [Fact]
        public void Parameters_mapped_to_length_and_angle_dimensions_are_created_with_their_specs()
        {
            var service = new FabricationPartService(TemplateTests.Project(), new Autodesk.Revit.ApplicationServices.Application { SharedParametersFilename = Path.GetTempFileName() });
            // The setting window offers the shared file's parameters as Length and Angle (GetAvailableSharedFileParameters).
            foreach (var unitType in new[] { FabricationDimensionUnitType.Length, FabricationDimensionUnitType.Angle })
            {
                var model = FabricationSharedParameterModel.Create("SNO_Duct_" + unitType, "Duct", unitType.ToString());
                model.Category = BuiltInCategory.OST_FabricationDuctwork;
                model.UnitType = unitType;
                service.CreateNewParameter(model);
            }

            // The comparison is ordered: Length must come before Angle, as they were created.
            Assert.Equal(new[] { FabricationDimensionUnitType.Length, FabricationDimensionUnitType.Angle }, service.GetSharedParameters().Select(p => p.UnitType).ToArray());
        }
    }
}
