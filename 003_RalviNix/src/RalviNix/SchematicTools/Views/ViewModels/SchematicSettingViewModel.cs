using System;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.RevitBox.Mvvm;
using RalviNix.SchematicTools.ExternalEvents;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Views;
using RalviNix.SchematicTools.Views.ViewContext;
using Numerics;

namespace RalviNix.SchematicTools.Views.ViewModels
{
    /// <summary>
    /// The settings window: the families of the model with their K values, kept in the symbol
    /// settings file; imported symbols reload the rows. Closing saves what was changed.
    /// </summary>
    internal class SchematicSettingViewModel : BaseViewModel, IDisposable
    {
        private readonly IExternalEvents _events;
        private readonly SchematicBrowserService _browserService;
        private readonly IViewContext _context;
        private readonly SchematicExporter _store;
        private double _hvacDefaultSlopeVisibility;

        public SchematicSettingViewModel(Document document, IExternalEvents events, SchematicBrowserService browserService, IViewContext context)
        {
            _events = events;
            _browserService = browserService;
            _context = context;
            _store = new SchematicExporter(document);
            _store.SubscribeChanged(OnStoreChanged);
            ImportSymbolCommand = new RelayCommand<SchematicParameterViewModel>(row => ImportSymbol(row.Category.Category), row => row != null, new IssueHandler());
            Load();
        }

        /// <summary>
        /// Imports a symbol for the category of the chosen row (the window's Add button).
        /// </summary>
        public RelayCommand<SchematicParameterViewModel> ImportSymbolCommand { get; }

        public ObservableCollection<SchematicParameterViewModel> Parameters { get; } = new ObservableCollection<SchematicParameterViewModel>();

        /// <summary>
        /// Slope below which a duct is drawn as level.
        /// </summary>
        public double HvacDefaultSlopeVisibility
        {
            get => _hvacDefaultSlopeVisibility;
            set
            {
                _hvacDefaultSlopeVisibility = value;
                OnPropertyChanged(nameof(HvacDefaultSlopeVisibility));
            }
        }

        /// <summary>
        /// Asks for a family file and imports it as a symbol of the category.
        /// </summary>
        public void ImportSymbol(BuiltInCategory category)
        {
            var path = _browserService.BrowseFamilyFile();
            if (!string.IsNullOrEmpty(path))
                _events.ImportSymbolEvent.Raise(path, category);
        }

        public void Save()
        {
            if (Parameters.Any(p => p.Family.IsModified))
                _store.SavePages(Parameters.Select(p => p.Category).Distinct().ToList());
        }

        private void Load()
        {
            Parameters.Clear();
            foreach (var page in _store.BuildPages())
                foreach (var family in page.Families)
                    Parameters.Add(new SchematicParameterViewModel(page, family));
        }

        private void OnStoreChanged() => _context.Invoke(Load);

        public void Dispose()
        {
            Save();
            _store.UnsubscribeChanged(OnStoreChanged);
            _store.Dispose();
        }
    }
}
