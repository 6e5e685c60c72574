/*
 * Checks setting templates. One test saves a template through SettingsStorage and reads it back
 * with SettingTemplateParser; the others run the V0-to-V1 and V1-to-V2 migrations on template
 * JSON. Project builds a document with a unique path and a ProjectInformation element, a setup
 * that the other test classes in this folder also use.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.Models.SettingTemplate.Migrations;
using RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;
using RalviNix.SmartAnnotation.Repositories;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests.Settings
{
    /// <summary>
    /// SettingsTemplateRepository (through TagTypeRepository) and MigrationV2ToV3 read ElementTypeRepository's category
    /// table, which reads the hidden table ja.wn: the tests start beneath it, at the storage, the parser and the first two migrations.
    /// </summary>
    public class TemplateTests
    {
        internal static Document Project()
        {
            var document = RevitHost.Program.CreateDocument();
            // A new GUID gives each document a distinct path.
            document.PathName = "/projects/" + System.Guid.NewGuid() + ".rvt";
            // The ProjectInfo element is added to the document first and then set as its
            // ProjectInformation.
            document.ProjectInformation = document.Add(new ProjectInfo());
            return document;
        }

        [Fact]
        public void A_saved_template_is_read_back_from_the_project_folder()
        {
            var document = Project();
            var template = new SettingTemplateModel { Name = "Ducts", TagAlignmentMode = TagAlignmentMode.Strict, TagSettings = [new TagSettingModel { TagId = 7 }] };

            // The template is written through one SettingsStorage and read through another, so the
            // round trip goes through the stored data rather than an instance.
            new SettingsStorage(document).SetInfo(template);

            var file = new SettingsStorage(document).LoadSettingTemplate("Ducts");
            // Parse works on the stored file's Content text, with the document and an
            // ElementTypeRepository passed to the parser.
            var read = new SettingTemplateParser(document, new ElementTypeRepository(document)).Parse(file.Content);
            Assert.Equal("Ducts", read.Name);
            Assert.Equal(TagAlignmentMode.Strict, read.TagAlignmentMode);
            Assert.Equal(7, read.TagSettings.Single().TagId);
        }

        [Fact]
        public void V0_to_V1_sets_both_directions_moves_the_leader_mode_to_each_tag_and_lists_text_families()
        {
            var document = Project();
            document.Add(new TextNoteType { FamilyName = "Text", Name = "2.5mm" });
            // Json.NET accepts the single-quoted names and strings. The V0 template sets a leader
            // mode at template level and DirectionFilter 0 on its one tag.
            var v0 = JsonConvert.DeserializeObject<SettingTemplateModelV0>(
                "{'Name':'Old','TagLeaderMode':1,'MaskedFamilies':[],'TagSettings':[{'TagId':3,'ElementCategoryId':-2008000,'DirectionFilter':0}]}");

            var v1 = new MigrationV0ToV1(document, new ElementTypeRepository(document), null).Migrate(v0);

            var tag = v1.TagSettings.Single();
            // DirectionFilter 0 in V0 comes out with both directions set: RiserDropper and Normal.
            Assert.Equal(ElementDirectionV0.RiserDropper | ElementDirectionV0.Normal, tag.DirectionFilter);
            // The template-level leader mode moves to the tag as Always, and the template's own
            // mode becomes Auto.
            Assert.Equal(TagLeaderMode.Always, tag.TagLeaderMode);
            Assert.Equal(TagLeaderMode.Auto, v1.TagLeaderMode);
            // MaskedFamilies was empty in V0; after migration it lists the "Text" family of the
            // document's text note type.
            Assert.Equal("Text", v1.MaskedFamilies.Single().Name);
        }

        [Fact]
        public void V1_to_V2_turns_masked_families_into_families_to_avoid_and_adds_offset_to_horizontal()
        {
            var v1 = JsonConvert.DeserializeObject<SettingTemplateModelV1>(
                "{'Version':'1','MaskLinkElements':true,'MaskedFamilies':[{'Name':'Text','Selected':true},{'Name':'Tags','Selected':false}]," +
                "'TagSettings':[{'TagId':3,'DirectionFilter':4}],'DimensionSettings':[{'DirectionFilter':2}]}");

            var v2 = new MigrationV1ToV2().Migrate(v1);

            Assert.True(v2.AvoidLinkElements);
            // Selection is inverted: "Text" was masked (Selected true) and "Tags" was not, so only
            // "Tags" ends up selected among the families to avoid.
            Assert.Equal(new[] { "Tags" }, v2.FamiliesToAvoid.Where(f => f.Selected).Select(f => f.Name));
            // DirectionFilter 4 in V1 becomes Normal | Offset in V2.
            Assert.Equal(ElementDirection.Normal | ElementDirection.Offset, v2.TagSettings.Single().DirectionFilter);
            // Each dimension setting receives a MinDistanceFilter of 0.01, which is absent from
            // the V1 JSON.
            Assert.Equal(0.01, v2.DimensionSettings.Single().MinDistanceFilter);
        }
    }
}
