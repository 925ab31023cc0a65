/*
 * Defines a three-member enumeration of family values.
 */
using Caltalix.Ucprobe.Common;
using System.Windows;
using Caltalix.Ucprobe.ApplicationSystem.Tools.CustomVersion.Pelrebex;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools.CustomVersion.Pelrebex
{
    /// <summary>
    /// None is first, so default-initialized values read as None.
    /// </summary>
    public enum XMC_Family { None, XMC_1000, XMC_4000};
}
