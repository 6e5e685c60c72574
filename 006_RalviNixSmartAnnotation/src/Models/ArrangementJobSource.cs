/*
 * Three job sources with implicit values: Ui=0, Batch=1, Lite=2.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum ArrangementJobSource
    {
        Ui,
        Batch,
        Lite
    }
}
