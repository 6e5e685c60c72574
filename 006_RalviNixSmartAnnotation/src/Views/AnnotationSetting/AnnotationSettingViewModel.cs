/*
 * Drives the annotation setting dialog. It loads setting templates from the Revit document: those
 * with dimension settings for DimensionAndArrange, and those with tag settings for every other
 * action. It preselects the default template and swaps the embedded control between a tagging
 * choice, an arrange choice and a prompt to create a template. Selecting a template refreshes the
 * warning panels and whether Start is enabled. The tag setting and template generation commands
 * open a modal SettingUI and then call Init again to reload the list. Start validates the chosen
 * template, stores it as the document default and raises OnSetDialogResult(true), while
 * GetSettingModel packs the choices for the caller.
 */
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.ExternalEvents;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.Validation;
using RalviNix.SmartAnnotation.ViewModels;
using RelayCommand = RalviNix.RevitBox.Mvvm.RelayCommand;
using IRelayCommand = RalviNix.RevitBox.Mvvm.Interfaces.IRelayCommand;
using ValidationResult = RalviNix.SmartAnnotation.Validation.ValidationResult;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views.AnnotationSetting
{
    public class AnnotationSettingViewModel : BaseViewModel
    {
        private Visibility _tagSettingWaningPanelVisibility;
        private Visibility _familyTypesMissingVisibility;
        private Visibility _typesNotExistsVisibility;
        private UserControl _userControl;
        private IEnumerable<SettingTemplateModel> _settingTemplates;
        private SettingTemplateModel _selectedTemplate;
        private readonly UIDocument _uiDocument;
        private readonly Autodesk.Revit.DB.Document _document;
        private readonly AnnotationJobAction _annotationAction;
        private readonly ISettingsTemplateRepository _settingsTemplateRepository;
        private readonly SettingTemplateValidator _validator;
        private readonly IMessageBoxService _messageBox;
        private readonly IIssueHandler _issueHandler;
        private readonly IBackgroundEventHandler _backgroundEventHandler;

        public Visibility TagSettingWaningPanelVisibility
        {
            get => _tagSettingWaningPanelVisibility;
            set
            {
                _tagSettingWaningPanelVisibility = value;
                OnPropertyChanged(nameof(TagSettingWaningPanelVisibility));
            }
        }

        public Visibility FamilyTypesMissingVisibility
        {
            get => _familyTypesMissingVisibility; set
            {
                _familyTypesMissingVisibility = value;
                OnPropertyChanged(nameof(FamilyTypesMissingVisibility));
            }
        }

        public Visibility TypesNotExistsVisibility
        {
            get => _typesNotExistsVisibility;
            set
            {
                _typesNotExistsVisibility = value;
                OnPropertyChanged(nameof(TypesNotExistsVisibility));
            }
        }

        public Visibility GenerateSettingTemplateVisibility { get; }

        public UserControl CurrentView
        {
            get => _userControl;
            set
            {
                _userControl = value;
                OnPropertyChanged(nameof(CurrentView));
            }
        }

        public IEnumerable<SettingTemplateModel> SettingTemplates
        {
            get => _settingTemplates;
            private set
            {
                _settingTemplates = value;
                OnPropertyChanged(nameof(SettingTemplates));
            }
        }

        /// <summary>
        /// Null is ignored, so once a template is chosen the selection can only move to another
        /// template; an empty list in Init therefore keeps the previous selection.
        /// </summary>
        public SettingTemplateModel SelectedSettingTemplate
        {
            get => _selectedTemplate;
            set
            {
                if (value == null) return;
                _selectedTemplate = value;
                OnPropertyChanged(nameof(SelectedSettingTemplate));
                // StartCommand can only run with a template selected, so its enabled state is
                // refreshed here.
                StartCommand.NotifyCanExecuteChanged();

                // The outer warning panel is visible when either check hits; e.g. loaded family
                // type true and missing tag types false gives FamilyTypesMissing Visible,
                // TypesNotExists Collapsed and the panel Visible.
                var isFamilyTypeLoaded = _selectedTemplate.IsNewFamilyTypeLoaded();
                var containsMissingTagTypes = _selectedTemplate.ContainsMissingTagTypes();
                FamilyTypesMissingVisibility = isFamilyTypeLoaded ? Visibility.Visible : Visibility.Collapsed;
                TypesNotExistsVisibility = containsMissingTagTypes ? Visibility.Visible : Visibility.Collapsed;
                TagSettingWaningPanelVisibility = isFamilyTypeLoaded || containsMissingTagTypes
                        ? Visibility.Visible
                        : Visibility.Collapsed;
            }
        }

        public double ViewHeight { get; set; }
        public string ViewTitle { get; set; }
        public bool ArrangeOnlyNewTags { get; set; }
        public bool ArrangeAllTag { get; set; }
        public IRelayCommand StartCommand { get; }
        public IRelayCommand TagSettingCommand { get; }
        public IRelayCommand GenerateTemplateCommand { get; }
        /// <summary>
        /// True when the action does not create tags; it picks the smaller dialog height and the
        /// arrange selection control.
        /// </summary>
        private bool ActionArrangesExistingAnnotationsOnly => !_annotationAction.CreatesTags();

        public string StartButtonTitle { get; set; }
        public int ButtonWidth { get; set; }


        public AnnotationSettingViewModel(
            UIDocument uiDocument,
            AnnotationJobAction annotationAction,
            IMessageBoxService messageBox,
            IIssueHandler issueHandler,
            IBackgroundEventHandler backgroundEventHandler)
        {

            _uiDocument = uiDocument;
            _document = _uiDocument.Document;
            _annotationAction = annotationAction;
            _messageBox = messageBox;

            // DimensionAndArrange starts with only new tags arranged; every other action starts
            // with all tags arranged.
            if (annotationAction == AnnotationJobAction.DimensionAndArrange)
            {
                ArrangeOnlyNewTags = true;
            }
            else
            {
                ArrangeAllTag = true;
            }



            // With nothing selected in Revit the button shows the select elements title and is
            // widened from 60 to 120 to fit it.
            bool selectionExists = uiDocument.Selection.GetElementIds().Any();
            StartButtonTitle = selectionExists ? Properties.Resources.StartButtonTitle : Properties.Resources.SelectElementsButtonTitle;
            ButtonWidth = selectionExists ? 60 : 120;



            StartCommand = new RelayCommand(Start, () => SelectedSettingTemplate != null);
            TagSettingCommand = new RelayCommand(OpenTagSettingsView);
            GenerateTemplateCommand = new RelayCommand(GenerateTagSettings);

            // The settings repository and the validator share one tag type repository over the
            // same document.
            var tagTypeRepository = new TagTypeRepository(_document);
            _settingsTemplateRepository = new SettingsTemplateRepository(_document, tagTypeRepository: tagTypeRepository);
            _validator = new SettingTemplateValidator(tagTypeRepository);


            // The generate template button is hidden for DimensionAndArrange.
            GenerateSettingTemplateVisibility = annotationAction == AnnotationJobAction.DimensionAndArrange ? Visibility.Collapsed : Visibility.Visible;
            ViewHeight = ActionArrangesExistingAnnotationsOnly ? 180 : 250;
            ViewTitle = annotationAction.GetEnumDescription();
            // Init needs the repository and the action to be set already.
            Init();

            _issueHandler = issueHandler;
            _backgroundEventHandler = backgroundEventHandler;
        }
        internal delegate void SetDialogResult(bool result);
        internal event SetDialogResult OnSetDialogResult;

        /// <summary>
        /// Only ArrangeOnlyNewTags is read, so ArrangeAllTag has no effect of its own: both flags
        /// false still yields AllTags.
        /// </summary>
        internal Models.AnnotationSetting GetSettingModel()
        {


            // Arranging only new tags maps to OnlyNewTags; every other case maps to AllTags.
            Models.AnnotationSetting setting = new Models.AnnotationSetting
            {
                Action = _annotationAction,
                ArrangementMode = ArrangeOnlyNewTags ? ArrangementMode.OnlyNewTags : ArrangementMode.AllTags,
                SettingTemplate = _selectedTemplate,
            };

            return setting;
        }

        /// <summary>
        /// Only the first error is shown to the user; false stops Start before anything is saved.
        /// </summary>
        private bool ValidateSettingTemplate(SettingTemplateModel settingTemplate)
        {
            ValidationResult valRes = _validator.Validate(settingTemplate);
            if (!valRes.IsValid)
            {
                ValidationFailure validationFailure = valRes.Errors.FirstOrDefault();
                _messageBox.Show(validationFailure?.Message, "Settings is not valid", "Ok", Exceptions.SettingErrors.ErrorLevel.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the template list from the repository each time, so it also serves as the
        /// refresh after a settings dialog closes.
        /// </summary>
        private void Init()
        {
            if (_annotationAction == AnnotationJobAction.DimensionAndArrange)
                SettingTemplates = _settingsTemplateRepository.GetSettingTemplates().Where(t => t.ContainsDimensionSettings).ToList();
            else
                SettingTemplates = _settingsTemplateRepository.GetSettingTemplates().Where(t => t.ContainsTagSettings).ToList();

            // OrderByDescending on the bool puts default templates first while keeping repository
            // order among equals; an empty list gives null, which the setter ignores.
            SelectedSettingTemplate = SettingTemplates.OrderByDescending(t => t.IsDefault).FirstOrDefault();
            // With no matching template the dialog offers template creation instead of an action
            // choice.
            if (SettingTemplates.Any())
            {
                UserControl userControl;
                if (!ActionArrangesExistingAnnotationsOnly)
                    userControl = new TaggingActionSelectView();
                else
                    userControl = new ArrangeActionSelectView();

                CurrentView = userControl;
            }
            else
            {
                CurrentView = new CreateSettingTemplateView();
            }
        }

        /// <summary>
        /// Opens the settings UI modally on the current template; after it closes, Init reloads the
        /// templates, since they may have been edited. Any exception is reported to support rather
        /// than rethrown.
        /// </summary>
        private void OpenTagSettingsView()
        {
            try
            {
                var settingUi = new SettingUI(_uiDocument, _issueHandler, _backgroundEventHandler);
                if (SelectedSettingTemplate != null) settingUi.SetActiveTemplate(SelectedSettingTemplate);
                settingUi.ShowDialog();
                Init();
            }
            catch (Exception ex)
            {
                _issueHandler.SendFeedbackToSupport(GetType().Name, ex);
            }

        }
        /// <summary>
        /// Same flow as OpenTagSettingsView, but asks the settings UI to generate a template before
        /// it is shown.
        /// </summary>
        private void GenerateTagSettings()
        {

            try
            {
                var settingUi = new SettingUI(_uiDocument, _issueHandler, _backgroundEventHandler);
                settingUi.RequestTemplateGeneration();
                settingUi.ShowDialog();
                Init();
            }
            catch (Exception ex)
            {
                _issueHandler.SendFeedbackToSupport(GetType().Name, ex);
            }
        }

        /// <summary>
        /// Saving the name as default makes the next Init preselect this template.
        /// </summary>
        private void Start()
        {
            if (!ValidateSettingTemplate(SelectedSettingTemplate)) return;
            _settingsTemplateRepository.SetDefaultSettingTemplate(SelectedSettingTemplate.Name);
            OnSetDialogResult?.Invoke(true);
        }
    }
}
