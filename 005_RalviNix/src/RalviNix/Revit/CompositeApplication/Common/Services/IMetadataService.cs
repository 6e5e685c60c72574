/*
 * Returns the application Type and its IApplicationInfo metadata.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface IMetadataService
{
    Type GetApplicationType();

    IApplicationInfo GetApplicationInfo();
}
