/*
 * Lists the Windows releases the program can tell apart, grouped into the 9x and NT families.
 */
#region Namespaces
using System.Windows.Forms;
#endregion
namespace Quatevia.ePMSI.Tools
{
    public enum WindowsVersion
    {
        /// <summary>
        /// Uncalculated is zero, so it is the default value of any new field of this type.
        /// </summary>
        Uncalculated=0,
        Unknown=1,
        //WIN 9x
        Windows95=2,
        Windows98SecondEdition=3,
        Windows98=4,
        WindowsMe=5,
        //WIN NT
        WindowsNT3_51=6,
        WindowsNT4=7,
        Windows2000=8,
        WindowsXP=9,
    }
}
