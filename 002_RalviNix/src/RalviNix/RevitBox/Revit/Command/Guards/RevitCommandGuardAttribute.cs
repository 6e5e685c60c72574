/*
 * Base for guard attributes on command classes; several may be stacked on one class, and
 * subclasses of that class do not inherit them.
 */
using System;

namespace RalviNix.RevitBox.Revit.Command.Guards {
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public abstract class RevitCommandGuardAttribute : Attribute, IRevitCommandGuard {
        public abstract bool CanExecute(ICommandInfo commandInfo);
    }
}
