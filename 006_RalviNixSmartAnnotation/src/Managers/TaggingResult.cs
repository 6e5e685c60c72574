/*
 * Pairs the sets of new and old tag ids from a tagging run. Empty builds a new pair of empty sets
 * on each access, so callers never share one instance.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Managers
{
    public class TaggingResult
    {
        public TaggingResult(HashSet<ElementId> newTags, HashSet<ElementId> oldTags)
        {
            NewTags = newTags;
            OldTags = oldTags;
        }

        public static TaggingResult Empty => new TaggingResult(new HashSet<ElementId>(), new HashSet<ElementId>());

        public HashSet<ElementId> OldTags { get; }

        public HashSet<ElementId> NewTags { get; }
    }
}
