/*
 * Printer type enumeration with no members, so its only value is the default, 0.
 */
namespace TorteNia.Printers.Definitions
{
	public enum PrinterTypes
	{
	}
}
