/*
 * Holds a bindable list of checkable family types and a flag for including linked elements.
 */
using RalviNix.SmartAnnotation.Models;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class MaskFamiliesViewModel : BaseViewModel
    {
        public BindingList<FamilyTypeSelectViewModel> Families { get; set; }

        public bool IncludeLinkElements { get; set; }
    }
}
