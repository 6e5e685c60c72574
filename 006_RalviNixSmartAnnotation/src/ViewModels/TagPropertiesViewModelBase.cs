/*
 * Interfaces for data binding: ISelectableType is a list entry with a three-state Selected,
 * ISelectableTypeWithDefaultValue adds a default, and ITagPropertiesViewModel exposes tag options
 * and filter lists with property change notification. Most options are nullable, so each can also
 * be null.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Models;

using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public interface ISelectableType
    {
        string Title { get; }
        bool Highlighted { get;  }
        /// <summary>
        /// Selected is bool?, so it takes true, false or null, while Highlighted is read-only.
        /// </summary>
        bool? Selected { get; set; }
    }

    public interface ISelectableTypeWithDefaultValue : ISelectableType
    {
        bool DefaultValue { get; }
    }

    public interface ITagPropertiesViewModel : INotifyPropertyChanged
    {
        string Title { get; }

        bool? TagClustering { get; set; }
        bool? AllowTagOverlapHost { get; set; }
        bool? RemoveNullTags { get; set; }
        bool? RemoveZeroTags { get; set; }

        /// <summary>
        /// The spot options are nullable too, and SpotRelativeLevel is held as a Revit ElementId.
        /// </summary>
        SpotDisplayElevationOption? SpotDisplayElevation { get; set; }
        bool? IsSpotElevationTag { get; set; }
        bool? IsRelativeSpotElevation { get; set; }
        ElementId SpotRelativeLevel { get; set; }

        /// <summary>
        /// Minimum length of element to ignore tagging
        /// </summary>
        double? MinLengthToIgnore { get; set; }

        /// <summary>
        /// Minimum size of element to ignore tagging
        /// </summary>
        public double? MinSizeToIgnore { get; set; }

        bool? Alternate { get; set; }

        /// <summary>
        /// Distance is a nullable integer, unlike the nullable bool flags around it.
        /// </summary>
        int? Distance { get; set; }

        bool? ParameterAlternate { get; set; }

        bool? TagTextAlternate { get; set; }

        bool? ElementDirectionAlternate { get; set; }

        bool? StartEndRouteAlternate { get; set; }

        /// <summary>
        /// Unlike the nullable options, these two are plain bool and are never null.
        /// </summary>
        bool IsAllowedToRotate { get; set; }

        bool IsAllowedToModifyLeader { get; set; }

        bool? TagElementsInAssembly { get; set; }

        bool? TagElementsInNestedFamilies { get; set; }

        bool? TagElementsInAssociatedLevelOnly { get; set; }
        bool? SingleTagPerRack { get; set; }

        TagRotationSetting? TagRotation { get; set; }

        TagLeaderMode? TagLeaderMode { get; set; }

        ElementFilterModel ElementFilter { get; set; }

        /// <summary>
        /// The parameter list and the counter parameter can be replaced as whole objects through
        /// their setters.
        /// </summary>
        List<ElementParameterModel> ElementParameters { get; set; }
        ElementParameterModel TagClusterCounterParameter { get; set; }

        /// <summary>
        /// These BindingLists are getter-only, so the list instance stays fixed while its contents
        /// change, and BindingList raises ListChanged on each edit.
        /// </summary>
        BindingList<MepSystemTypeViewModel> SystemTypeFilter { get; }
        BindingList<FabricationServiceViewModel> FabricationServiceFilter { get; }
        BindingList<WireShapeModel> WireShapeFilter { get; }
        BindingList<ElementDirectionModel> DirectionFilter { get; }
        BindingList<ElementTypeSelect> ElementTypes { get; }
    }
}
