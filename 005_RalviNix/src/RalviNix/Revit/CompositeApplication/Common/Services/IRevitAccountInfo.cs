/*
 * Revit login user id and username, both nullable strings.
 */
namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface IRevitAccountInfo
{
    string? RevitLoginUserId { get; }

    string? RevitUsername { get; }
}
