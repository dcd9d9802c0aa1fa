/*
 * Sets each of nine PrinterInfo properties once. It checks that PropertyChanged fires once per
 * set, in the same order, carrying that property's own name.
 */
using System.Collections.Generic;
using TorteNia.Printers;
using Xunit;

public class PrinterInfoTests
{
    [Fact]
    public void EachPropertyRaisesPropertyChangedWithItsOwnName()
    {
        var printer = new PrinterInfo();
        var changed = new List<string>();
        printer.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

        printer.Name = "Printer 1";
        printer.RemainingMedia = 400;
        // PrinterStatus has no members, so default, 0, is the only value to assign.
        printer.Status = default;
        printer.SerialNumber = "0000001";
        printer.PaperType = 2;
        printer.LifeCounter = 1000;
        printer.FirmwareVer = "1.0";
        printer.ColorDataVer = "2.0";
        printer.LastPrinterStatusChange = System.DateTime.Now;

        Assert.Equal(new[] { "Name", "RemainingMedia", "Status", "SerialNumber", "PaperType", "LifeCounter",
            "FirmwareVer", "ColorDataVer", "LastPrinterStatusChange" }, changed);
    }
}
