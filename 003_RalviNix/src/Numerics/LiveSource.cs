using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models;

namespace Numerics
{
    /// <summary>
    /// The symbols the user imported, in the "Symbols" folder of the app data folder; a change in
    /// that folder asks the owner to save.
    /// </summary>
    internal class LiveSource : ISymbolProvider, IDisposable
    {
        public delegate void ChangeCallback(string parentNodeName);

        private readonly FileSystemWatcher _watcher;

        public LiveSource()
        {
            Root = SymbolFolder.UserRoot;
            Directory.CreateDirectory(Root);
            _watcher = new FileSystemWatcher(Root) { IncludeSubdirectories = true, EnableRaisingEvents = true };
            _watcher.Created += OnChanged;
            _watcher.Deleted += OnChanged;
        }

        public event ChangeCallback SaveRequest;

        public string Root { get; }

        public IEnumerable<SymbolModel> GetSymbols(BuiltInCategory category) => SymbolFolder.Read(Root, category);

        private void OnChanged(object sender, FileSystemEventArgs e) =>
            SaveRequest?.Invoke(Path.GetFileName(Path.GetDirectoryName(e.FullPath)));

        public void Dispose() => _watcher.Dispose();
    }
}
