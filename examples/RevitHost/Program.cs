/*
 * Loads a Revit add-in assembly and calls OnStartup on each concrete IExternalApplication in it.
 * It then prints the ribbon those calls built and raises ApplicationInitialized. When a command is
 * named, it also runs that command on a small model and prints what was recorded. Main calls Start
 * before Run, so the ribbon buttons that Run reads for availability classes already exist. Every
 * call into add-in code goes through Report, so an exception is printed and the run goes on.
 */
using System.IO;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    /// <summary>
    /// RevitHost ADDIN.dll [COMMAND [AVAILABILITY]]: loads the add-in, starts it, raises
    /// ApplicationInitialized and runs COMMAND (a class name, full or short) on a small model.
    /// AVAILABILITY names the availability class when no ribbon button registered the command.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: RevitHost ADDIN.dll [COMMAND [AVAILABILITY]]");
                return 2;
            }

            var host = new Host(args[0]);
            host.Start();
            // With a command, Succeeded exits 0 and any other result, such as Cancelled from a
            // refused availability check, exits 1; a third argument is only a fallback
            // availability class.
            if (args.Length > 1)
                return host.Run(args[1], CreateDocument(), args.Length > 2 ? args[2] : null) == Result.Succeeded ? 0 : 1;
            return 0;
        }

        /// <summary>
        /// A project with one level and its floor plan open, and a text note type, the default for new notes.
        /// </summary>
        public static Document CreateDocument()
        {
            var document = new Document { Title = "Host model" };
            document.Add(new TextNoteType { FamilyName = "Text", Name = "2.5mm Arial" });
            var level = document.Add(new Level { Name = "Level 1" });
            document.ActiveView = document.Add(new View { Name = "Level 1", ViewType = ViewType.FloorPlan, GenLevel = level });
            // Empties the record of created elements, so the type, level and view added above are
            // not listed as made by the command.
            document.Created.Clear();
            return document;
        }
    }

    public class Host
    {
        private readonly Assembly _assembly;

        public Host(string addinPath)
        {
            _assembly = Assembly.LoadFrom(Path.GetFullPath(addinPath));
            // As Revit does, an add-in's dependencies are looked for beside the add-in, whatever version is asked.
            var addinFolder = Path.GetDirectoryName(_assembly.Location);
            AppDomain.CurrentDomain.AssemblyResolve += (_, args) =>
            {
                var file = Path.Combine(addinFolder, new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            Ui = new UIControlledApplication();
            Application = new UIApplication { Application = new Autodesk.Revit.ApplicationServices.Application { LoginUserId = "host-user", Username = "host" } };
            // A static assignment, so it is shared by the whole process and a second Host would
            // replace it.
            ExternalEvent.Application = Application;
        }

        public UIControlledApplication Ui { get; }
        public UIApplication Application { get; }

        /// <summary>
        /// OnStartup of every IExternalApplication of the add-in, then ApplicationInitialized.
        /// </summary>
        public void Start()
        {
            // Each type is created through its parameterless constructor inside its own Report, so
            // one failing OnStartup does not stop the others.
            foreach (var type in LoadableTypes().Where(t => Implements<IExternalApplication>(t)))
            {
                Console.WriteLine("OnStartup " + type.FullName);
                Report(() => Console.WriteLine("  Result: " + ((IExternalApplication)Activator.CreateInstance(type)).OnStartup(Ui)));
            }

            // Printed after all OnStartup calls, so every panel they made is shown, and before
            // ApplicationInitialized, so later changes are not.
            PrintRibbon();
            Console.WriteLine("ApplicationInitialized");
            Report(() => Ui.ControlledApplication.RaiseApplicationInitialized(Application.Application));
        }

        /// <summary>
        /// Runs a command class on the document as Revit does: its availability class first, then
        /// Execute; prints what the stand-in recorded.
        /// </summary>
        public Result Run(string commandName, Document document, string availabilityClassName = null)
        {
            // A UIDocument the caller set up on this document (its selection) is kept.
            var uiDocument = Application.ActiveUIDocument?.Document == document ? Application.ActiveUIDocument : new UIDocument(document) { Application = Application };
            // Set before the availability check and Execute, so both reach this UIDocument through
            // Application.
            Application.ActiveUIDocument = uiDocument;
            var commandType = FindType(commandName);
            var button = Ui.Panels.SelectMany(p => p.GetItems()).OfType<PushButton>().FirstOrDefault(b => b.ClassName == commandType.FullName);
            // The button's availability class wins; the argument is used only when there is no
            // button or the button names none.
            availabilityClassName = button?.AvailabilityClassName ?? availabilityClassName;
            Console.WriteLine("Command " + commandType.FullName + (button == null ? " (no ribbon button)" : " (button " + button.Name + ")"));

            if (!string.IsNullOrEmpty(availabilityClassName))
            {
                var availability = (IExternalCommandAvailability)Activator.CreateInstance(FindType(availabilityClassName));
                // Stays false when IsCommandAvailable throws, so a throw counts as a refusal and
                // Run returns Cancelled.
                var available = false;
                Report(() => available = availability.IsCommandAvailable(Application, new CategorySet()));
                Console.WriteLine("  " + availabilityClassName + ".IsCommandAvailable: " + available);
                if (!available)
                {
                    Console.WriteLine("  refused: the command is not available");
                    return Result.Cancelled;
                }
            }

            var message = string.Empty;
            // Failed remains when creating the command or Execute throws; message keeps whatever
            // Execute set before throwing, since it is passed by ref.
            var result = Result.Failed;
            Report(() =>
            {
                var command = (IExternalCommand)Activator.CreateInstance(commandType);
                result = command.Execute(new ExternalCommandData { Application = Application }, ref message, new ElementSet());
            });
            Console.WriteLine("  Result: " + result);
            Console.WriteLine("  message: " + message);
            PrintRecord(document);
            return result;
        }

        /// <summary>
        /// An exact full name is tried first; otherwise the first loadable type with that short or
        /// full name is taken, so two classes sharing a short name resolve to whichever GetTypes
        /// lists first, and First throws when none match.
        /// </summary>
        private Type FindType(string name) =>
            _assembly.GetType(name) ?? LoadableTypes().First(t => t.Name == name || t.FullName == name);

        /// <summary>
        /// The add-in's types that load here; those deriving from WPF types do not under Mono.
        /// </summary>
        private IEnumerable<Type> LoadableTypes()
        {
            try
            {
                return _assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Types that failed to load are null entries here; the others are still usable.
                return ex.Types.Where(t => t != null);
            }
        }

        private static bool Implements<T>(Type type)
        {
            try
            {
                return typeof(T).IsAssignableFrom(type) && !type.IsAbstract;
            }
            catch (TypeLoadException)
            {
                // A type whose base types cannot load is skipped rather than ending the scan.
                return false;
            }
        }

        private void PrintRibbon()
        {
            Console.WriteLine("Ribbon:" + (Ui.Panels.Count == 0 ? " (no panel)" : string.Empty));
            foreach (var panel in Ui.Panels)
            {
                Console.WriteLine("  panel " + panel.Name);
                foreach (var item in panel.Items)
                {
                    // A null item prints as a separator and a list as one stacked row, e.g. stack:
                    // A -> Ns.A | B -> Ns.B; anything else is cast to RibbonItem.
                    if (item == null)
                        Console.WriteLine("    ---");
                    else if (item is IList<RibbonItem> stack)
                        Console.WriteLine("    stack: " + string.Join(" | ", stack.Select(Describe)));
                    else
                        Console.WriteLine("    " + Describe((RibbonItem)item));
                }
            }
        }

        /// <summary>
        /// A push button prints its text, class, availability class and a hidden mark, e.g. Run
        /// -&gt; Ns.Cmd [available: Ns.Avail] (hidden); other items print only their Name.
        /// </summary>
        private static string Describe(RibbonItem item) => item is PushButton b
            ? $"{b.ItemText} -> {b.ClassName}" + (b.AvailabilityClassName != null ? $" [available: {b.AvailabilityClassName}]" : "") + (b.Visible ? "" : " (hidden)")
            : item.Name;

        private static void PrintRecord(Document document)
        {
            Console.WriteLine("  transactions: " + string.Join(", ", document.Transactions.Select(t => $"{t.Name} ({t.Status})")));
            Console.WriteLine("  made: " + string.Join(", ", document.Created.Select(id => Label(document, id))));
            // Repeated changes are collapsed by Distinct, which relies on ElementId equality; made
            // entries are listed as recorded.
            Console.WriteLine("  changed: " + string.Join(", ", document.Modified.Distinct().Select(id => Label(document, id))));
            Console.WriteLine("  deleted: " + string.Join(", ", document.Deleted));
            Console.WriteLine("  dialogs: " + string.Join(" / ", TaskDialog.Shown));
        }

        /// <summary>
        /// An id the document no longer resolves prints bare; otherwise it is followed by the
        /// element's class name and Name.
        /// </summary>
        private static string Label(Document document, ElementId id) =>
            document.GetElement(id) is Element e ? $"{id} {e.GetType().Name} {e.Name}" : id.ToString();

        private static void Report(Action action)
        {
            // Exceptions are caught and printed, never rethrown, so the caller continues with
            // whatever state the action left.
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // Reflection calls wrap the add-in's exception in TargetInvocationException,
                // possibly several times; unwrapping reaches the innermost one.
                while (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                Console.WriteLine("  stopped by " + ex.GetType().FullName + ": " + ex.Message);
                // Only the first six stack lines are printed; a null trace prints none.
                foreach (var frame in (ex.StackTrace ?? string.Empty).Split('\n').Take(6))
                    Console.WriteLine("    " + frame.Trim());
            }
        }
    }
}
