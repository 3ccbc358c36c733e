/*
 * Orientations a screen may allow: all, landscape only or portrait only.
 */
namespace PrivoDex.Core.ApiLib.Models
{
    public enum InterfaceOrientation
    {
        All,
        Landscape,
        Portrait,
    }
}
