/*
 * Single callback that receives an Exception and returns nothing to the caller.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common;

public interface IErrorHandler
{
    void Error(Exception exp);
}
