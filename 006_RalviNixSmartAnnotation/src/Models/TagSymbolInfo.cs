/*
 * Wraps a tag FamilySymbol for display and selection lists. Name builds a "Family:Type" label or
 * "None" when no symbol is set. AutoRotate decides whether the tag should rotate from a family
 * parameter and from a fixed set of category ids. CreateDuctTagSymbolList turns a collection of
 * symbols into wrappers.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.Models
{
    public class TagSymbolInfo
    {
        public TagSymbolInfo(FamilySymbol currentSymbol)
        {
            TagSymbol = currentSymbol;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FamilySymbol tagSymbol;
        public FamilySymbol TagSymbol
        {
            get { return tagSymbol; }
            set { tagSymbol = value; }
        }

        public string Name
        {
            get { return GetDisplayName(); }
        }

        public int TagId
        {
            // Unlike Name, this has no null check, so it throws when TagSymbol is null.
            get { return TagSymbol.Id.IntegerValue; }
        }

        public bool RotateWithComponent
        {
            get
            {
                // The null-conditional makes a missing parameter compare null to 1, which yields
                // false.
                return TagSymbol.Family.get_Parameter(BuiltInParameter.FAMILY_ALLOW_CUT_WITH_VOIDS)?.AsInteger() == 1;
            }
        }

        public bool AutoRotate
        {
            get
            {
                if (RotateWithComponent) return true;

                // Checked only when RotateWithComponent is false; any of these three category ids
                // forces true.
                if (TagSymbol.Category.Id.IntegerValue == -2000485)
                    return true;
                if (TagSymbol.Category.Id.IntegerValue == -2000480)
                    return true;
                if (TagSymbol.Category.Id.IntegerValue == -2005020)
                    return true;

                return false;
            }
        }



        private string GetDisplayName()
        {
            if (TagSymbol == null) return "None";
            // A family "A" with type "B" gives "A:B".
            return TagSymbol.FamilyName + ":" + TagSymbol.Name;
        }

        public static ObservableCollection<TagSymbolInfo> CreateDuctTagSymbolList(
            ObservableCollection<FamilySymbol> familySymbolList)
        {
            var tagSymbolList = new ObservableCollection<TagSymbolInfo>();

            foreach (FamilySymbol famSym in familySymbolList)
            {
                // Builds one wrapper per symbol in input order; an empty input gives an empty
                // collection.
                tagSymbolList.Add(new TagSymbolInfo(famSym));
            }

            return tagSymbolList;
        }
    }
}
