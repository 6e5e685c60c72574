/*
 * Mock-mode flag plus a typed config lookup limited to reference types.
 */
namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface IConfigurationService
{
    bool IsMockMode { get; }

    TConfig Get<TConfig>() where TConfig : class;
}
