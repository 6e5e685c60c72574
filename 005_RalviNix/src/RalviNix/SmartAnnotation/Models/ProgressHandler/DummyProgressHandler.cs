/*
 * Partial implementation of the progress handler interface with an empty parameterless
 * constructor.
 */
using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Models.ProgressHandler
{
    internal partial class DummyProgressHandler : IActionProgressHandler
    {
        public DummyProgressHandler()
        {
        }
    }
}
