using System;

namespace RalviNix.RevitBox.Mvvm.Interfaces
{
    /// <summary>
    /// Exception handler.
    /// </summary>
    public interface IErrorHandler
    {
        /// <summary>
        /// Handles given exception.
        /// </summary>
        /// <param name="exp">Exception to handle</param>
        void Error(Exception exp);
    }
}
