/*
 * Sets three PrinterInfo properties from the arguments or from defaults. It prints each change by
 * looking up the changed property by name and reading its current value.
 */
using System;
using TorteNia.Printers;

namespace TorteNia.Printers.Example
{
	// Usage: example [NAME] [SERIAL] [REMAINING_MEDIA]
	class Program
	{
		static void Main(string[] args)
		{
			PrinterInfo printer = new PrinterInfo();
			printer.PropertyChanged += (sender, e) =>
				Console.WriteLine(e.PropertyName + " = " + typeof(PrinterInfo).GetProperty(e.PropertyName).GetValue(sender));

			printer.Name = args.Length > 0 ? args[0] : "Printer 1";
			printer.SerialNumber = args.Length > 1 ? args[1] : "0000001";
			printer.RemainingMedia = args.Length > 2 ? int.Parse(args[2]) : 400;
		}
	}
}
