/*
 * Lists the Revit links loaded into a document and pairs each with an Active flag, persisted per
 * document as JSON in the app data folder. Loading reads the saved list, walks the live link
 * instances and matches saved entries by name. Saving writes the list and raises a static change
 * notification shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools;
using Newtonsoft.Json;
using Numerics;
using RalviNix.SchematicTools.Managers;

namespace App.Spreadsheets
{
    internal class LinkManager
    {
        public delegate void ChangedHandler();

        /// <summary>
        /// Static, so subscribers hear saves from any LinkManager, whatever document it serves.
        /// </summary>
        private static ChangedHandler changed;
        private readonly Document document;

        public static void AddChangedHandler(ChangedHandler value)
        {
            ChangedHandler previous;
            ChangedHandler current = changed;
            // Lock-free update: the combined delegate is stored only if the field still holds the
            // value read, and if another thread changed it the loop retries with the new value.
            do
            {
                previous = current;
                ChangedHandler combined = (ChangedHandler)Delegate.Combine((Delegate)previous, (Delegate)value);
                current = System.Threading.Interlocked.CompareExchange(ref changed, combined, previous);
            }
            while ((object)current != previous);
        }

        public static void RemoveChangedHandler(ChangedHandler value)
        {
            ChangedHandler previous;
            ChangedHandler current = changed;
            do
            {
                previous = current;
                ChangedHandler remaining = (ChangedHandler)Delegate.Remove((Delegate)previous, (Delegate)value);
                current = System.Threading.Interlocked.CompareExchange(ref changed, remaining, previous);
            }
            while ((object)current != previous);
        }

        public LinkManager(Document document)
        {
            this.document = document;
        }

        List<RevitLinkInstance> GetLinkInstances()
        {
            return new FilteredElementCollector(document)
                .OfCategory(BuiltInCategory.OST_RvtLinks)
                .WhereElementIsNotElementType()
                .Cast<RevitLinkInstance>()
                .ToList();
        }

        public IList<LinkFileModel> GetActiveLinkFiles()
        {
            return GetAllLinkFiles().Where(linkFile => linkFile.Active).ToList();
        }

        public IList<LinkFileModel> GetAllLinkFiles()
        {
            return EnumerateLinkFiles().ToList();
        }

        /// <summary>
        /// Lazy iterator: each enumeration rereads the settings file and collects the link
        /// instances again.
        /// </summary>
        IEnumerable<LinkFileModel> EnumerateLinkFiles()
        {
            List<LinkFileModel> linkFileModels = LoadSavedLinkFiles();

            foreach (RevitLinkInstance linkInstance in GetLinkInstances())
            {
                Document linkDocument = linkInstance.GetLinkDocument();
                // Links whose document is not loaded are skipped, so they drop out of any list
                // later saved from these results.
                if (linkDocument != null)
                {
                    // Matching is by instance name; a link never saved defaults to active, and
                    // instances sharing a name all take the flag of the first saved entry.
                    LinkFileModel saved = linkFileModels.FirstOrDefault(p => p.Name == linkInstance.Name);
                    yield return new LinkFileModel()
                    {
                        Name = linkInstance.Name,
                        Active = saved?.Active ?? true,
                        Path = linkDocument.PathName,
                        Document = linkDocument,
                        LinkInstance = linkInstance
                    };
                }
            }
        }

        List<LinkFileModel> LoadSavedLinkFiles()
        {
            string filePath = GetSettingsFilePath();
            if (!File.Exists(filePath))
            {
                return new List<LinkFileModel>();
            }
            else
            {
                return JsonConvert.DeserializeObject<List<LinkFileModel>>(File.ReadAllText(filePath));
            }
        }

        public void SaveLinkFiles(IEnumerable<LinkFileModel> linkFiles)
        {
            // Only Name and Active are serialized; the other properties are marked to be ignored.
            string json = JsonConvert.SerializeObject(linkFiles);
            File.WriteAllText(GetSettingsFilePath(), json);
            changed?.Invoke();
        }

        string GetSettingsFilePath()
        {
            // The file name joins the document title with a further component, so two documents
            // with the same title share one settings file.
            return Path.Combine(AppResources.GetAppDataFolder(), document.Title + eb.ComponentName);
        }
    }
}
