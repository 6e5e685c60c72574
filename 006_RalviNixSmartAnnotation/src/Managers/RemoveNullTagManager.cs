using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using Serilog;
using static RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Managers;

public class RemoveNullTagManager : IRemoveNullTagManager
{
    private readonly Document _doc;
    private readonly ILogger _logger;
    private readonly Dictionary<ElementId, IEnumerable<string>> _tagsSampleText;
    
    public RemoveNullTagManager(Document document, ILogger logger)
    {
        _doc = document;
        _tagsSampleText = [];
        _logger = logger;
    }

    public void RemoveNullTags(IEnumerable<ElementId> tagIds, SettingTemplateModel settingTemplate)
    {
        // A lookup is used because one tag type can have several settings, each covering different
        // host family types.
        var tagSettings = settingTemplate.TagSettings.ToLookup(t => t.TagId);

        List<ElementId> nullTags = [];

        foreach (var tagId in tagIds)
        {
            var tag = _doc.GetElement(tagId);
            var tagProxy = tag.ProxyTag();

            if (tagProxy is null)
                continue;

            long tagTypeId = tagProxy.GetTypeId().GetIDValue();
            var linkRevitElement = _doc.GetLinkElement(tagProxy.TaggedElementId);
            long hostElementTypeId = linkRevitElement?
                .GetTypeId()?.GetIDValue() ?? ElementId.InvalidElementId.GetIDValue();
            bool elementHasNoType = hostElementTypeId == ElementId.InvalidElementId.GetIDValue();

            // A host element with no type matches the first setting for the tag type, whatever
            // family types it selects.
            var tagSetting = tagSettings[tagTypeId].FirstOrDefault(t => elementHasNoType ||
                t.FamilyTypes.Any(x => x.Selected && x.Id == hostElementTypeId));

            bool flag_1 = tagSetting?.RemoveTagOptions.HasFlag(RemoveNullTagOption.RemoveNullTags) ?? false;
            bool flag_2 = tagSetting?.RemoveTagOptions.HasFlag(RemoveNullTagOption.RemoveZeroTags) ?? false;

            if (flag_1 && IsTagEmpty(tagProxy))
            {
                nullTags.Add(tagId);
                // linkRevitElement may be null here when the tagged element is not found; the
                // null-forgiving operator only silences the warning.
                _logger.LogAnnotationEvent(linkRevitElement!, $"{TagLogKey}{tagTypeId}{LogNullTagsMessage}");
            }
            else if (flag_2 && IsTagZero(tagProxy))
            {
                nullTags.Add(tagId);
                _logger.LogAnnotationEvent(linkRevitElement!, $"{TagLogKey}{tagTypeId}{LogZeroTagsMessage}");
            }
            else
                _logger.LogAnnotationEvent(linkRevitElement!, $"{TagLogKey}{tagTypeId}{LogNotNullTagsMessage}");
        }

        // All deletions happen in one transaction after the scan, so deleting one tag cannot
        // change the elements still being read.
        DeleteTags(nullTags);
    }

    public void RemoveNullTagsFromDocument(IEnumerable<ElementId> tagIds)
    {
        List<ElementId> emptyTags = [];
        foreach (var tagId in tagIds)
        {
            var tag = _doc.GetElement(tagId);
            var tagProxy = tag.ProxyTag();

            if (tagProxy is null)
                continue;

            // With no settings, a tag is removed when it is either empty or zero.
            if (IsTagEmpty(tagProxy))
                emptyTags.Add(tagId);
            else if (IsTagZero(tagProxy))
                emptyTags.Add(tagId);
        }

        DeleteTags(emptyTags);
    }

    public void RemoveTags(IEnumerable<ElementId> tagIds)
    {
        DeleteTags(tagIds);
    }

    private void DeleteTags(IEnumerable<ElementId> nullTags)
    {
        using var t = new Transaction(_doc, RemoveTagsTransactionTitle);
        t.Start();

        foreach (var tagId in nullTags)
        {
            // Elements that cannot be deleted are skipped rather than aborting the whole
            // transaction.
            if (DocumentValidation.CanDeleteElement(_doc, tagId))
            {
                _doc.Delete(tagId);
            }
        }

        t.Commit();
    }

    internal bool IsTagZero(ITagProxy tagProxy)
    {
        try
        {
            if (tagProxy is SpotTagProxy)
            {
                var (tagPreText, tagSuffixText) = Tag.GetTagTextWithoutPreAndSuffix(tagProxy.Element as SpotDimension);
                // Only the digits are kept, so "0.00 m" parses as "000" and counts as zero.
                var preTextDigits = tagPreText.Where(char.IsDigit).ToArray();
                var suffixTextDigits = tagSuffixText.Where(char.IsDigit).ToArray();

                // Despite the name, the flag is true when the digits did parse, i.e. the text is
                // not empty of digits.
                var isPreTextDigitsEmpty = double.TryParse(new string(preTextDigits), out double preTextDigitsValue);
                var isSuffixTextDigitsEmpty = double.TryParse(new string(suffixTextDigits), out double suffixTextDigitsValue);

                var isPreTextDigitsZero = isPreTextDigitsEmpty && preTextDigitsValue.IsAlmostEqual(0, 0.001);
                var isSuffixTextDigitsZero = isSuffixTextDigitsEmpty && suffixTextDigitsValue.IsAlmostEqual(0, 0.001);

                // When one side has no digits, the result depends on the other side alone; when
                // both have digits, both must be zero.
                if (!isPreTextDigitsEmpty)
                    return isSuffixTextDigitsZero;
                if (!isSuffixTextDigitsEmpty)
                    return isPreTextDigitsZero;
                else
                    return (isPreTextDigitsZero) && (isSuffixTextDigitsZero);
            }
            else
            {
                var tagTextDigits = tagProxy.TagText.Where(char.IsDigit).ToArray();
                // An exact zero is required here, unlike the tolerance of 0.001 used for spot
                // tags.
                return double.TryParse(new string(tagTextDigits), out double value) 
                    && value == 0;
            }   
        }
        catch (Exception ex)
        {
            _logger.Warning(ex, ProcessTagErrorMessage);
            return false;
        }
    }

    internal bool IsTagEmpty(ITagProxy tagProxy)
    {
        try
        {
            if(tagProxy is null)
                return false;

            // Whitespace-only text is treated as empty by the core check.
            string tagText = (tagProxy.TagText ?? string.Empty).Trim();
            var sampleLabels = tagProxy
                is IndependentTagProxy indepTagProxy ?
                GetCachedSampleTextLabels(indepTagProxy, tagProxy.GetTypeId()):
                null;

            return IsTagEmptyCore(tagText, sampleLabels);
        }
        catch (Exception ex)
        {
            _logger.Warning(ex, ProcessTagSampleTextErrorMessage);
            return false;
        }
    }

    /// <summary>
    /// A tag counts as empty if its text is blank, or if any sample label shows the tag lost a part
    /// of its template.
    /// </summary>
    internal static bool IsTagEmptyCore(string tagText, IEnumerable<string>? sampleLabels)
    {
        if (string.IsNullOrWhiteSpace(tagText))
            return true;
        if (sampleLabels == null)
            return false;

        foreach(string sampleText in sampleLabels!)
        {
            if(IsTagEmptyByWhitespaceMiddle(tagText, sampleText))
                return true;
            if(IsTagEmptyByEdgeMatch(tagText, sampleText))
                return true;   
            if(IsTagEmptyByMultiParamChrome(tagText, sampleText))
                return true;
        }

        return false;
    }

    internal static bool IsTagEmptyByWhitespaceMiddle(string tagText, string sampleText)
    {
        if (string.IsNullOrEmpty(tagText) || string.IsNullOrEmpty(sampleText))
            return false;
        // A tag at least as long as its template cannot have had anything dropped.
        if (tagText.Length >= sampleText.Length)
            return false;

        // Find the longest common prefix (comparing chars from the start).
        int prefixLen = 0;
        while (prefixLen < tagText.Length && prefixLen < sampleText.Length
            && tagText[prefixLen] == sampleText[prefixLen])
        {
            prefixLen++;
        }

        // Find the longest common suffix (comparing chars from the end).
        int suffixLen = 0;
        int ti = tagText.Length - 1;
        int si = sampleText.Length - 1;
        // The suffix scan stops at prefixLen on both strings so prefix and suffix never overlap;
        // e.g. "A  B" against "A x B" gives prefix 2, suffix 2.
        while (ti - suffixLen >= prefixLen && si - suffixLen >= prefixLen
            && tagText[ti - suffixLen] == sampleText[si - suffixLen])
        {
            suffixLen++;
        }

        // Real separators live at the edges of the template. Without at least one
        // shared char at each edge, any whitespace slice would be misread as
        // "separator" and spuriously classify the tag as empty.
        if (prefixLen == 0 || suffixLen == 0)
            return false;

        // Extract the differential middle region from tagText: whatever is
        // between the shared prefix and the shared suffix.
        int middleLen = tagText.Length - prefixLen - suffixLen;
        // Guards against overlap making the middle length negative.
        if (middleLen < 0)
            return false;

        string middle = tagText.Substring(prefixLen, middleLen);
        return string.IsNullOrWhiteSpace(middle);
    }

    /// <summary>
    /// Detects a tag that is only the start or the end of its template, cut at a word or symbol
    /// boundary; "Area:" against "Area:12" matches.
    /// </summary>
    internal static bool IsTagEmptyByEdgeMatch(string tagText, string sampleText)
    {
        if (string.IsNullOrEmpty(tagText) || string.IsNullOrEmpty(sampleText))
            return false;
        if (tagText.Length >= sampleText.Length)
            return false;

        // tagText is a prefix of sampleText: check the boundary between the
        // shared part and the part of the template that is missing.
        if (sampleText.StartsWith(tagText, StringComparison.Ordinal))
        {
            int prefixLen = tagText.Length;
            // This is the last shared char, read from the template, which equals the tag's last
            // char.
            char tagLastChar = sampleText[prefixLen - 1];
            char sampleNextChar = sampleText[prefixLen];
            if ((!char.IsLetterOrDigit(tagLastChar) && char.IsLetterOrDigit(sampleNextChar))
                || (char.IsLetter(tagLastChar) && char.IsDigit(sampleNextChar) && IsAllLetters(tagText)))
                return true;
        }

        // tagText is a suffix of sampleText: check the boundary between the
        // missing part of the template and the shared part.
        if (sampleText.EndsWith(tagText, StringComparison.Ordinal))
        {
            int suffixLen = tagText.Length;
            int suffixStart = sampleText.Length - suffixLen;
            char sampleBeforeChar = sampleText[suffixStart - 1];
            char tagFirstChar = sampleText[suffixStart];
            if ((char.IsLetterOrDigit(sampleBeforeChar) && !char.IsLetterOrDigit(tagFirstChar))
                || (char.IsDigit(sampleBeforeChar) && char.IsLetter(tagFirstChar) && IsAllLetters(tagText)))
                return true;
        }

        return false;
    }

    internal static bool IsTagEmptyByMultiParamChrome(string tagText, string sampleText)
    {
        if (string.IsNullOrEmpty(tagText) || string.IsNullOrEmpty(sampleText))
            return false;

        // Tag must be strictly shorter than the template - otherwise it is the
        // tag's own rendering (no zero groups collapsed away).
        if (tagText.Length >= sampleText.Length)
            return false;

        // Both strings are walked together; on a mismatch the template is skipped forward until it
        // again matches the tag's current char.
        int tagIndex = 0;
        int sampleIndex = 0;
        bool anyZeroCollapsed = false;

        while (tagIndex < tagText.Length && sampleIndex < sampleText.Length)
        {
            if (tagText[tagIndex] == sampleText[sampleIndex])
            {
                tagIndex++;
                sampleIndex++;
                continue;
            }

            // Mismatch between the two strings - a zero parameter was collapsed.
            // Require a separator character (non-alphanumeric) in the template
            // right before the mismatch position, so we don't absorb characters
            // that belong to a different suffix-match case. For tagText="Area"
            // vs sampleText="Area 0m^2 = 0in^2", this ensures the '0' is
            // preceded by ' ' rather than by another letter.
            bool precededBySeparator = sampleIndex > 0 && !char.IsLetterOrDigit(sampleText[sampleIndex - 1]);
            if (!precededBySeparator)
                return false;

            // Skip the template characters that would have rendered the
            // collapsed parameter plus their preceding separator.
            while (sampleIndex < sampleText.Length && sampleText[sampleIndex] != tagText[tagIndex])
                sampleIndex++;

            anyZeroCollapsed = true;

            // If we're not at the end of the template after skipping, the
            // character that matched tagText[tagIndex] must be a whole word
            // boundary - otherwise tagText[tagIndex] is a fragment of a longer
            // alphanumeric run in the template (e.g. tagText="Area" vs
            // sampleText="Areas") and this is not a genuine zero-param match.
            if (sampleIndex < sampleText.Length && char.IsLetterOrDigit(sampleText[sampleIndex]))
            {
                bool precededBySeparatorForContinue = sampleIndex == 0
                    || !char.IsLetterOrDigit(sampleText[sampleIndex - 1]);
                if (!precededBySeparatorForContinue)
                    return false;
            }
        }

        // Every tag char must be matched and at least one template group skipped; template text
        // left over after the loop is ignored.
        return tagIndex == tagText.Length && anyZeroCollapsed;
    }

    private static bool IsAllLetters(string s)
    {
        foreach (char c in s)
        {
            if (!char.IsLetter(c))
                return false;
        }
        return true;
    }


    private IEnumerable<string> GetCachedSampleTextLabels(IndependentTagProxy tagProxy, ElementId tagTypeId)
    {
        // Without a usable type id the labels are read every time and not cached.
        if(tagTypeId == null || tagTypeId == ElementId.InvalidElementId)
        {
            var sampleLabels = tagProxy.GetSampleTextLabels()?.ToList();
            return sampleLabels ?? [];
        }

        // Results are cached per tag type for the life of this manager, so later template changes
        // are not seen.
        if (!_tagsSampleText.ContainsKey(tagTypeId))
        {
            var sampleLabels = tagProxy.GetSampleTextLabels()?.ToList();
            var sampleTextLabels = sampleLabels ?? [];
            _tagsSampleText.Add(tagTypeId, sampleTextLabels);
        }

        return _tagsSampleText[tagTypeId];
    }
}
