/*
 * Holds one row of an annotation job: a Revit view, with the setting template, action and
 * arrangement mode to apply to it, plus the option lists the row offers. Changing the action can
 * force the arrangement mode, and Status tracks whether the view is still a valid object in the
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.ViewModels;

public class AnnotationJobRequestViewModel : BaseViewModel
{

    public View View { get; }
    public string ViewTitle { get; }
    public string ViewType { get; }

    public List<AnnotationJobAction> Actions { get; }
    public List<ArrangementMode> ArrangementModes { get; }
    public List<SettingTemplateModel> SettingTemplates { get; }

    private SettingTemplateModel _settingTemplate;
    public SettingTemplateModel SelectedTemplate
    {
        get => _settingTemplate;
        set
        {
            _settingTemplate = value;
            OnPropertyChanged( nameof( SelectedTemplate ) );
        }
    }

    private AnnotationJobAction _action;
    public AnnotationJobAction Action
    {
        get => _action;
        set
        {
            _action = value;
            // When the new action does not create tags, the arrangement choice is disabled and the
            // mode is forced to AllTags. Switching back to a tag-creating action keeps AllTags
            // until the user changes it.
            if ( !ArrangementOptionIsEnabled )
            {
                ArrangementMode = ArrangementMode.AllTags;
            }
            OnPropertyChanged( nameof( Action ) );
            OnPropertyChanged( nameof( ArrangementOptionIsEnabled ) );
        }
    }

    private ArrangementMode _arrangementMode;
    public ArrangementMode ArrangementMode
    {
        get => _arrangementMode;
        set
        {
            _arrangementMode = value;
            OnPropertyChanged( nameof( ArrangementMode ) );
        }
    }

    public bool ArrangementOptionIsEnabled => Action.CreatesTags();

    private bool _status;
    public bool Status
    {
        get => _status;
        set
        {
            // An unchanged value returns early, so no PropertyChanged event is raised.
            if( _status == value ) return;

            _status = value;
            OnPropertyChanged( nameof( Status ) );
        }
    }

    public void RefreshStatus()
    {
        // True only when View is non-null and still a valid Revit object; for example it becomes
        // false once the view has been deleted.
        Status = View?.IsValidObject ?? false;
    }

    public AnnotationJobRequestViewModel(View view, List<SettingTemplateModel> settingTemplates, SettingTemplateModel selectedTemplate, AnnotationJobAction action, ArrangementMode arrangementMode )
    {
        View = view;
        ViewTitle = view.Title;
        ViewType = view.GetViewTypeTitle();
        SettingTemplates = settingTemplates;
        SelectedTemplate = selectedTemplate;
        // The mode is set before Action, so the Action setter can still override it to AllTags
        // when the action creates no tags.
        ArrangementMode = arrangementMode;
        Action = action;

        // The DebugeShapes action is left out of the options this row offers.
        Actions = Enum.GetValues( typeof( AnnotationJobAction ) )
            .Cast<AnnotationJobAction>()
            .Where( a => a != AnnotationJobAction.DebugeShapes )
            .ToList();
        ArrangementModes = Enum.GetValues( typeof( ArrangementMode ) ).Cast<ArrangementMode>().ToList();
        RefreshStatus();
    }
}
