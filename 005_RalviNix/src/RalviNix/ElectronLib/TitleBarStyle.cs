/*
 * Two title bar options: the default style or a hidden one.
 */
namespace RalviNix.ElectronLib;

internal enum TitleBarStyle
{
    Default,
    Hidden
}
