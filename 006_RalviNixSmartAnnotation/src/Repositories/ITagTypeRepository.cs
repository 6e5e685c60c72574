/*
 * Exposes tag type collections read-only, plus a lookup of TagTypeModel keyed by a long.
 */
using System.Collections.Generic;
using RalviNix.SmartAnnotation.Models;

using System.Linq;

namespace RalviNix.SmartAnnotation.Repositories
{
    public interface ITagTypeRepository
    {
        IReadOnlyCollection<TagTypeModel> TargetCategoryTagFamilySymbolList { get; }
        IReadOnlyCollection<TagTypeModel> DocumentMultiCategoryTagFamilySymbolList { get; }
        IReadOnlyCollection<TagTypeModel> DocumentTagTypes { get; }
        /// <summary>
        /// An ILookup returns an empty sequence for a missing key rather than throwing.
        /// </summary>
        ILookup<long, TagTypeModel> TagTypesLookup { get; }
    }
}
