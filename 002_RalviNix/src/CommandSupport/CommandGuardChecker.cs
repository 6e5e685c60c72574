/*
 * Decides whether a command may run by reading the guard attributes declared directly on its class
 * (inherited ones are not read) and requiring every guard to allow it; a command with no guards is
 * available.
 */
using System.Linq;
using RalviNix.RevitBox.Revit.Command;
using RalviNix.RevitBox.Revit.Command.Guards;

// ReSharper disable once CheckNamespace
namespace CommandSupport {
    class CommandGuardChecker : ICommandAvailability {
        public bool IsAvailable(ICommandInfo i) {
            var guards = i.CommandType
                .GetCustomAttributes(typeof(IRevitCommandGuard), false)
                .Cast<IRevitCommandGuard>().ToArray();

            if (!guards.Any())
                return true;

            // All stops at the first guard that refuses, so later guards are not asked.
            return guards.All(x => x.CanExecute(i));
        }
    }
}
