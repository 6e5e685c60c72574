/*
 * Turns stored setting-template JSON into the current SettingTemplateModel by reading its Version
 * field and chaining migrations from that version upward. A missing or version-0 template goes V0
 * to V1 to V2 to V3, version 1 starts at V1 to V2, version 2 needs only V2 to V3, and any other
 * value is deserialized directly. Parse then switches IsChainDimension off on whatever comes back.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models.SettingTemplate.Migrations;
using RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;
using RalviNix.SmartAnnotation.Repositories;
using Newtonsoft.Json.Linq;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate;

internal class SettingTemplateParser : ISettingTemplateParser
{
    private readonly Document _document;
    private readonly IElementTypeRepository _elementTypeRepository;
    private readonly SettingTemplateModel _defaultSettingTemplate;
    public SettingTemplateParser(Document document, IElementTypeRepository elementTypeRepository)
    {
        _document = document;
        _elementTypeRepository = elementTypeRepository;
    }

    public SettingTemplateModel Parse(string json)
    {
        var st = ParseInternal(json);
        // Only the flag reset is guarded; whatever ParseInternal returns, null included, is passed
        // on to the caller.
        if (st != null)
        {
            // Make Sure there is no ChainDimension
            st.IsChainDimension = false;
        }
        return st;
    }

    private SettingTemplateModel ParseInternal(string json)
    {
        // Malformed JSON or a root that is not an object throws here and propagates out of Parse.
        var jObject = JObject.Parse(json);
        // A missing Version key yields null through the null-conditional; a non-string value is
        // turned into its text form.
        var version = jObject[nameof(SettingTemplateModel.Version)]?.ToString();

        // Templates with no Version field at all are handled as version 0.
        if (version is null or Constants.Version0)
        {
            var v0 = jObject.ToObject<SettingTemplateModelV0>()!;
            var v1 = new MigrationV0ToV1(_document,
                                         _elementTypeRepository,
                                 _defaultSettingTemplate).Migrate(v0);
            // Each migration consumes the previous one's output, so the steps must run in this
            // order.
            var v2 = new MigrationV1ToV2().Migrate(v1);
            var v3 = new MigrationV2ToV3(_elementTypeRepository).Migrate(v2);
            return v3;
        }

        if (version == Constants.Version1)
        {
            var v1 = jObject.ToObject<SettingTemplateModelV1>()!;
            var v2 = new MigrationV1ToV2().Migrate(v1);
            var v3 = new MigrationV2ToV3(_elementTypeRepository).Migrate(v2);
            return v3;
        }

        if (version == Constants.Version2)
        {
            var v2 = jObject.ToObject<SettingTemplateModelV2>()!;
            var v3 = new MigrationV2ToV3(_elementTypeRepository).Migrate(v2);
            return v3;
        }

        // Any version not matched above, including unknown values, is deserialized as the current
        // model with no migration.
        return jObject.ToObject<SettingTemplateModel>()!;
    }
}
