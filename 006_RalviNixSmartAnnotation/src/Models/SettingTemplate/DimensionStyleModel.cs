/*
 * Pairs a dimension style id with its title; Default builds a fresh instance with id -1 on every
 * access.
 */
namespace RalviNix.SmartAnnotation.Models.SettingTemplate;

public class DimensionStyleModel
{
    public long Id { get; set; }
    public string Title { get; set; }
    public DimensionStyleModel(long id, string title)
    {
        Id = id;
        Title = title;
    }
    public static DimensionStyleModel Default => new(-1, "Default");
}
