/*
 * Init takes a Revit Application; GetRevitAccount returns the account info.
 */
using Autodesk.Revit.ApplicationServices;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface IRevitAccountService
{
    IRevitAccountInfo GetRevitAccount();

    void Init(Application application);
}
