/*
 * Opens a reader over USB serial on the port named by the first argument (default /dev/ttyACM0)
 * and exits with 1 if init fails. It then prints the reader's identity, runs one UHF inventory
 * printing each tag's EPC bytes and RSSI, and reads one barcode before disposing the device.
 */
using JalteVik;
using MelvariaAPI;
using System;

// Exemple : ouvre le lecteur sur le port donné, affiche son identité, fait un inventaire et lit un code-barres
class Example
{
    static int Main(string[] args)
    {
        EVLAVIO_Device device = new EVLAVIO_Device();
        if (!device.init(ComType.USB_SERIAL, args.Length > 0 ? args[0] : "/dev/ttyACM0"))
        {
            Console.WriteLine("No reader on this port");
            return 1;
        }
        Console.WriteLine(device.Name + " PN " + device.PN + " SN " + device.SN + " " + device.Version);

        EpcC1G2InventoryResult[] tags = device.UHFReader.SingleInventory();
        // A null inventory result prints no tags.
        foreach (EpcC1G2InventoryResult tag in tags ?? new EpcC1G2InventoryResult[0])
            Console.WriteLine("Tag " + BitConverter.ToString(tag.EcpCode) + " RSSI " + tag.RSSI);

        Console.WriteLine("Show a barcode to the reader...");
        FullBareCode code = device.Scanner.ReadBarcode();
        Console.WriteLine(code.Type + " " + (code.Data == null ? "" : System.Text.Encoding.ASCII.GetString(code.Data)));

        device.dispose();
        return 0;
    }
}
