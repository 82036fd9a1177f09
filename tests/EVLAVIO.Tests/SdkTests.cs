/*
 * Drives EVLAVIO_Device end to end against the EvlavioReader process, which ReaderStub starts once
 * for the whole class. Every test therefore talks to the same reader, and shares its tag memory,
 * settings and identity. xunit creates a new SdkTests per test, so the constructor opens a fresh
 * device on the stub's port and Dispose closes it. The assembly-wide DisableTestParallelization in
 * FrameTests keeps tests from using that one port at once. Reader-side events (barcodes, buttons,
 * trigger) are injected as lines on the stub's standard input, and the SDK events they cause are
 * awaited with Wait.
 */
using JalteVik;
using MelvariaAPI;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace EVLAVIO.Tests
{
    // Une courte vérification par usage du SDK, contre le lecteur de remplacement
    public class SdkTests : IClassFixture<ReaderStub>, IDisposable
    {
        /// <summary>
        /// The IClassFixture instance is shared by every test of the class, so state a test leaves
        /// in the stub is seen by later tests.
        /// </summary>
        readonly ReaderStub reader;
        readonly EVLAVIO_Device device = new EVLAVIO_Device();
        /// <summary>
        /// Each is 24 hex digits, so 12 bytes, matching the EpcLength of 12 checked in the
        /// inventory test; TagA and TagB differ only in their last byte.
        /// </summary>
        static readonly byte[] TagA = Hex("E2801160600002040000A1B1"), TagB = Hex("E2801160600002040000A1B2"), TagC = Hex("3005FB63AC1F3681EC880468");

        /// <summary>
        /// Runs before each test; if init fails here, the test fails before its body runs.
        /// </summary>
        public SdkTests(ReaderStub reader)
        {
            this.reader = reader;
            Assert.True(device.init(ComType.USB_SERIAL, reader.Port));
        }

        public void Dispose()
        {
            device.dispose();
        }

        /// <summary>
        /// Reads two hex digits per byte, so "E280" gives {0xE2, 0x80}; a trailing odd digit is
        /// dropped by the integer division.
        /// </summary>
        static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        /// <summary>
        /// Polls up to 300 times at 10 ms, about 3 s, for a field set by an event handler on
        /// another thread; Volatile.Read makes that write visible. It returns null when nothing
        /// arrives in time.
        /// </summary>
        static T Wait<T>(ref T received) where T : class
        {
            for (int i = 0; i < 300 && Volatile.Read(ref received) == null; i++)
                Thread.Sleep(10);
            return received;
        }

        [Fact]
        public void OpensTheReaderOnlyOnItsSerialPort()
        {
            EVLAVIO_Device other = new EVLAVIO_Device();
            // Each failing init uses the wrong transport for a serial name, a TCP endpoint, or a
            // serial port that the stub does not serve.
            Assert.False(other.init(ComType.TCP, reader.Port));
            Assert.False(other.init(IPAddress.Loopback, 4001));
            Assert.False(other.init(ComType.USB_SERIAL, "/dev/ttyACM99"));
            Assert.True(device.DoNothing());
            // After dispose, commands fail instead of reaching the still-running stub.
            device.dispose();
            Assert.False(device.DoNothing());
        }

        [Fact]
        public void ReadsTheReaderIdentity()
        {
            Assert.Equal("EVLAVIO", device.Name);
            Assert.Equal("EVL-U2D-16", device.PN);
            // The serial is the one the fixture passed to the stub's command line.
            Assert.Equal("TEST0001", device.SN);
            Assert.Equal("V1.32", device.Version);

            // plusieurs fils à la fois : chacun reçoit la réponse à sa commande
            string[] serials = new string[900];
            // Each of 3 threads fills every third slot from its own start t, so 300 slots each and
            // no shared slot. A response delivered to the wrong caller would leave a name where a
            // serial belongs.
            Thread[] others = Enumerable.Range(0, 3).Select(t => new Thread(() => { for (int i = t; i < serials.Length; i += 3) serials[i] = device.SN; })).ToArray();
            foreach (Thread other in others)
                other.Start();
            // These Name requests run while the three threads issue SN requests, so replies from
            // concurrent commands must be told apart.
            for (int i = 0; i < 300; i++)
                Assert.Equal("EVLAVIO", device.Name);
            foreach (Thread other in others)
                other.Join();
            Assert.All(serials, sn => Assert.Equal("TEST0001", sn));
            Assert.Equal("BT V2.10", device.BluetoothFirmVersion);
        }

        [Fact]
        public void ReadsBarcodesSynchronouslyAndAsynchronously()
        {
            device.Scanner.ReadTimeout = 2500;
            Assert.Equal(2500, device.Scanner.ReadTimeout);
            // 20 is refused with an exception, and the next assert shows the earlier 2500 is kept.
            Assert.Throws<InvalidOperationException>(() => device.Scanner.ReadTimeout = 20);
            Assert.Equal(2500, device.Scanner.ReadTimeout);

            // The barcode is sent 300 ms later, while ReadBarcode is already blocking and well
            // within the 2500 ms timeout.
            new Thread(() => { Thread.Sleep(300); reader.Send("barcode EAN_13 4006381333931"); }).Start();
            FullBareCode code = device.Scanner.ReadBarcode();
            Assert.Equal(BareCodeType.EAN_13, code.Type);
            Assert.Equal("4006381333931", Encoding.ASCII.GetString(code.Data));

            object received = null;
            device.Scanner.AsynchronousBarcodeReceived += c => received = c;
            reader.Send("barcode QR_CODE https://evlavio.example");
            // The barcode is sent without a pending read, so it arrives through the asynchronous
            // event instead.
            FullBareCode scanned = (FullBareCode)Wait(ref received);
            Assert.Equal(BareCodeType.QR_CODE, scanned.Type);
            Assert.Equal("https://evlavio.example", Encoding.ASCII.GetString(scanned.Data));

            device.Scanner.ReadTimeout = 600; // rien devant le lecteur : non trouvé à la fin du temps de lecture
            Assert.Equal(BareCodeType.NO_FOUND, device.Scanner.ReadBarcode().Type);
        }

        [Fact]
        public void SetsAndReadsBackTheRadioSettings()
        {
            AC_UHFReader uhf = device.UHFReader;
            // Sets every radio setting first and reads them all back after, so each value must be
            // held by the reader, not only returned by the last call.
            uhf.Antenna = EpcC1G2Antenna.PortBRight;
            uhf.QValue = EpcC1G2QValue.Q7;
            EpcC1G2Modulation modulation = new EpcC1G2Modulation { Frequency = EpcC1G2LinkFrequency._320, LinkModulation = EpcC1G2DownLinkModulation.M4, Ration = EpcC1G2DiviseRation._43 };
            uhf.Modulation = modulation;
            uhf.RSSI = false;
            uhf.Counter = true;
            uhf.Ton = 70000;
            uhf.Toff = 250;
            uhf.RFPower = 20;
            uhf.HopeTable = new uint[] { 902750, 915250 };

            Assert.Equal(EpcC1G2Antenna.PortBRight, uhf.Antenna);
            Assert.Equal(EpcC1G2QValue.Q7, uhf.QValue);
            Assert.Equal(modulation, uhf.Modulation);
            Assert.False(uhf.RSSI);
            Assert.True(uhf.Counter);
            Assert.Equal(70000u, uhf.Ton);
            Assert.Equal(250u, uhf.Toff);
            Assert.Equal(20u, uhf.RFPower);
            Assert.Equal(new uint[] { 902750, 915250 }, uhf.HopeTable);

            RFPowerRange range = uhf.GetRFPowerRange();
            Assert.Throws<InvalidOperationException>(() => uhf.RFPower = range.max + 1u); // refusé par le lecteur
            // The refused set leaves the earlier 20 in place.
            Assert.Equal(20u, uhf.RFPower);
            Assert.Equal(new[] { EpcC1G2Antenna.PortALeft, EpcC1G2Antenna.PortBRight }, uhf.GetAvailableAntenna());
            Assert.Equal(16, uhf.GetAvailableQValue().Length);
            // Distinct() ensures the 24 modulations are all different values.
            Assert.Equal(24, uhf.GetAvailableModulation().Distinct().Count());
            Assert.Contains(EpcC1G2InventoryParameter.Session1, uhf.GetAvailableInventoryParameter());
        }

        [Fact]
        public void ReadsWritesAndLocksTagMemory()
        {
            AC_UHFReader uhf = device.UHFReader;
            byte[] value = null;
            // The last number counts 16-bit words: 4 words give the 8 bytes expected next.
            Assert.Equal(ResponseError.NoError, uhf.ReadMemory(TagA, EpcC1G2Bank.TID, 0, 0, 4, ref value));
            Assert.Equal(Hex("E2801160200074CF"), value);

            // Writes one word at word address 2 with password 0; the read-back asks for 1 word at
            // the same address, so 2 bytes.
            Assert.Equal(ResponseError.NoError, uhf.WriteMemory(TagA, EpcC1G2Bank.USER, 0, 2, new byte[] { 0xCA, 0xFE }));
            uhf.ReadMemory(TagA, EpcC1G2Bank.USER, 0, 2, 1, ref value);
            Assert.Equal(new byte[] { 0xCA, 0xFE }, value);

            // USER verrouillée en écriture : il faut le mot de passe d'accès
            Assert.Equal(ResponseError.WrongPassword, uhf.LockMemory(TagA, new byte[] { 0x00, 0x08, 0x02 }, 0x12345678));
            Assert.Equal(ResponseError.NoError, uhf.LockMemory(TagA, new byte[] { 0x00, 0x08, 0x02 }, 0x22222222));
            // Password 0 no longer opens USER; the same write with the access password succeeds.
            Assert.Equal(ResponseError.MemoryLocked, uhf.WriteMemory(TagA, EpcC1G2Bank.USER, 0, 2, new byte[] { 0, 1 }));
            Assert.Equal(ResponseError.NoError, uhf.WriteMemory(TagA, EpcC1G2Bank.USER, 0x22222222, 2, new byte[] { 0, 1 }));

            Assert.Equal(ResponseError.NoError, uhf.PermalockMemory(TagA, 1, EpcC1G2Bank.USER, 0x22222222, 0, 16, 0x0080));
            // After the permalock, a write at word 8 is refused even with the correct access
            // password.
            Assert.Equal(ResponseError.MemoryLocked, uhf.WriteMemory(TagA, EpcC1G2Bank.USER, 0x22222222, 8, new byte[] { 0, 1 }));
            // Words 0 to 3 of TID read fine above, but 4 words from word 2 run past its end.
            Assert.Equal(ResponseError.MemoryOverrun, uhf.ReadMemory(TagA, EpcC1G2Bank.TID, 0, 2, 4, ref value));

            Assert.Equal(ResponseError.NoError, uhf.Untraceable(TagC, 0, Ubit.Assert, EPCVisibility.Hide, 4, TIDVisibility.Hide, USERVisibility.Undefine, ReadRange.Normal));
            // After the call, TagC is addressed by its first 8 bytes only, and its hidden TID
            // answers MemoryLocked.
            Assert.Equal(ResponseError.MemoryLocked, uhf.ReadMemory(TagC.Take(8).ToArray(), EpcC1G2Bank.TID, 0, 0, 4, ref value));

            Assert.Equal(ResponseError.WrongPassword, uhf.Kill(TagB, 0x22222222));
            Assert.Equal(ResponseError.NoError, uhf.Kill(TagB, 0x11111111));
            // A killed tag no longer answers at all.
            Assert.Equal(ResponseError.TagNotFound, uhf.ReadMemory(TagB, EpcC1G2Bank.TID, 0, 0, 4, ref value));
        }

        [Fact]
        public void InventoriesTagsOnceContinuouslyAndOnTrigger()
        {
            AC_UHFReader uhf = device.UHFReader;
            EpcC1G2InventoryResult[] tags = uhf.SingleInventory();
            // RSSI is negative here even though the radio test switched uhf.RSSI off earlier.
            Assert.Contains(tags, t => t.EcpCode.SequenceEqual(TagA) && t.EpcLength == 12 && t.RSSI < 0);
            // No EPC appears twice in one inventory.
            Assert.Equal(tags.Length, tags.Select(t => BitConverter.ToString(t.EcpCode)).Distinct().Count());

            EpcC1G2InventoryResult[] continuous = null, button = null;
            uhf.AsynchronousContinuousInventory += r => continuous = r;
            uhf.AsynchronousButtonInventory += r => button = r;
            Assert.Equal(ResponseError.NoError, uhf.StartCoutinuousInventory());
            Assert.Contains(Wait(ref continuous), t => t.EcpCode.SequenceEqual(TagA));
            Assert.Equal(ResponseError.NoError, uhf.StopCoutinuousInventory());
            // The 300 ms pause lets events already on their way land before the field is cleared;
            // the following 500 ms must then stay silent.
            Thread.Sleep(300);
            continuous = null;
            Thread.Sleep(500);
            Assert.Null(continuous);

            // The trigger line makes the stub start a button inventory, which should find as many
            // tags as the single inventory.
            reader.Send("trigger");
            Assert.Equal(tags.Length, Wait(ref button).Length);
        }

        // une liaison où le lecteur ne répond plus
        class SilentCom : AC_Com
        {
            /// <summary>
            /// Event accessors ignore every handler, so none of these events can ever be raised.
            /// </summary>
            public override event DisconnectedDevice DisconnectedDeviceEvent { add { } remove { } }
            public override event SynchronousCommandSent SynchronousCommandEventSent { add { } remove { } }
            public override event SynchronousResponseReceived SynchronousResponseFrameReceived { add { } remove { } }
            public override event AsynchronousFrameReceived AsynchronousEventInformationFrameReceived { add { } remove { } }
            public override event InvalidFrameReceived InvalidFrameInformationReceived { add { } remove { } }
            public override void close() { }
            /// <summary>
            /// Every command fails without filling the response, as if the reader never answered.
            /// </summary>
            public override bool SendSynchronousCommandAnWaitReply(SynchronousCommandFrame CommandFram, ref SynchronousResponseFrame ResponseFrame, int Timeout) { return false; }
        }

        [Fact]
        public void DrivesInputsOutputsLedsAndButtons()
        {
            ReaderIHM silent = new ReaderIHM();
            // With no answer to the GPIO queries, ReaderIHM learns no inputs, buttons or LEDs and
            // Init returns false.
            Assert.False(silent.Init(new SilentCom())); // entrées et sorties sans réponse : ni boutons ni LED
            // A GPIO update fed directly to an uninitialised ReaderIHM must pass without an
            // exception.
            silent.AsyncronousFrameReceivedMethode(new AsynchronousFrame { AEI = AsynchronousEventInformation.UPDATE_GPIO, DATA = new byte[] { 1, 1 } });
            Assert.False(silent.LinkButtonEvent(1, b => { }));
            AC_ReaderIHM ihm = device.ReaderIHM;
            Assert.Equal(new byte[] { 1, 2 }, ihm.Inputs.Select(io => io.Id));
            Assert.Equal(new[] { "LED1", "LED2", "LED3" }, ihm.Leds.Select(l => l.Name));
            Assert.Equal(new[] { "TRIGGER", "SCAN" }, ihm.Buttons.Select(b => b.Name));
            Assert.Contains(ihm.Outputs, io => io.Name == "BUZZER");

            Assert.True(ihm.SetGPIOOutputValue(2, IOValue.ON));
            Assert.Equal(IOValue.ON, ihm.GetGPIOOutputValue(2));
            // 0x40 is not an output id of the reader, and LED 7 below is beyond its three LEDs, so
            // both return false.
            Assert.False(ihm.SetGPIOOutputValue(0x40, IOValue.ON));
            Assert.True(ihm.SetLEDColor(1, new LedColor { Red = 255, Brightness = 50 }));
            Assert.False(ihm.SetLEDColor(7, new LedColor()));

            MelvariaAPI.Button changed = null;
            ButtonStateChange handler = b => changed = b;
            // Button 2 is the second button; the input check after the press shows it is read
            // through input 2.
            Assert.True(ihm.LinkButtonEvent(2, handler));
            Assert.False(ihm.LinkButtonEvent(9, handler));
            reader.Send("button 2 press");
            Assert.Equal(ButtonStatus.PRESSED, Wait(ref changed).Status);
            Assert.Equal(IOValue.ON, ihm.GetGPIOInputValue(2));
            // After unlinking, the release still updates Buttons[1].Status, but the handler is not
            // called.
            Assert.True(ihm.UnlinkButtonEvent(2, handler));
            changed = null;
            reader.Send("button 2 release");
            Thread.Sleep(300);
            Assert.Null(changed);
            Assert.Equal(ButtonStatus.RELEASED, ihm.Buttons[1].Status);
        }

        [Fact]
        public void SetsBuzzerVibratorLedAndButtonModes()
        {
            AC_ReaderIHM ihm = device.ReaderIHM;
            ihm.BuzzerMode = BuzzerModes.CONSTANTLY_ON;
            ihm.VibratorMode = VibratorModes.CONSTANTLY_OFF;
            ihm.LED1Mode = LED1Modes.CONSTANTLY_ON;
            ihm.LED2Mode = LED2Modes.CONSTANTLY_OFF;
            ihm.LED3Mode = LED3Modes.ON_READ;
            ihm.BarcodeButtonMode = BarcodeButtonModes.AUTO_SENSE;
            ihm.RFIDButtonMode = RFIDButtonModes.CONTINUOUS_READ;
            Assert.Equal(BuzzerModes.CONSTANTLY_ON, ihm.BuzzerMode);
            Assert.Equal(VibratorModes.CONSTANTLY_OFF, ihm.VibratorMode);
            Assert.Equal(LED1Modes.CONSTANTLY_ON, ihm.LED1Mode);
            Assert.Equal(LED2Modes.CONSTANTLY_OFF, ihm.LED2Mode);
            Assert.Equal(LED3Modes.ON_READ, ihm.LED3Mode);
            Assert.Equal(BarcodeButtonModes.AUTO_SENSE, ihm.BarcodeButtonMode);
            Assert.Equal(RFIDButtonModes.CONTINUOUS_READ, ihm.RFIDButtonMode);

            // Buzzer, vibrator and LED1 offer every value of their enums.
            Assert.Equal(Enum.GetValues(typeof(BuzzerModes)), ihm.GetAvailableBuzzerModes());
            Assert.Equal(Enum.GetValues(typeof(VibratorModes)), ihm.GetAvailableVibratorModes());
            Assert.Equal(Enum.GetValues(typeof(LED1Modes)), ihm.GetAvailableLED1Modes());
            // The assert amounts to LED2 and LED3 together offering 6 modes.
            Assert.Equal(3, ihm.GetAvailableLED2Modes().Length + ihm.GetAvailableLED3Modes().Length - 3);
            Assert.Equal(5, ihm.GetAvailableBarcodeButtonModes().Length);
            Assert.Equal(3, ihm.GetAvailableRFIDButtonModes().Length);
            Assert.Equal(ErrorCode.NOERROR, ihm.BuzzerTone(ihm.GetAvailableBuzzerTones().Last()));
            Assert.Equal(ErrorCode.NOERROR, ihm.VibratorTone(ihm.GetAvailableVibratorTones().Last()));
            // 9 is not an accepted tone, so the reader answers INVALID_PARAMETER instead of
            // NOERROR.
            Assert.Equal(ErrorCode.INVALID_PARAMETER, ihm.BuzzerTone((BuzzerTones)9));
        }

        [Fact]
        public void SetsKeyboardEmulatorSettings()
        {
            AC_ReaderIHM ihm = device.ReaderIHM;
            ihm.KeyboardEmulatorPrefixRFID = "[R";
            ihm.KeyboardEmulatorSuffixRFID = "R]";
            ihm.KeyboardEmulatorPrefix2D = "<2D";
            // An empty suffix must round-trip as an empty string.
            ihm.KeyboardEmulatorSuffix2D = "";
            ihm.KeyboardReverseCapsLock = 1;
            ihm.KeyboardEmulatorPartialEPCStart = 4;
            ihm.KeyboardEmulatorPartialEPCLenght = 8;
            ihm.KeyboardEmulatorEndingString = KeyboardEmulatorEndingStrings.TAB;
            ihm.KeyboardEmulatorFormat = KeyboardEmulatorFormats.ASCII_CODE19;
            ihm.KeyboardEmulatorReadMode = KeyboardEmulatorReadModes.csEPCAccess;
            ihm.KeyboardEmulatorEncoding = KeyboardEmulatorEncodings.ASCII;

            Assert.Equal("[R", ihm.KeyboardEmulatorPrefixRFID);
            Assert.Equal("R]", ihm.KeyboardEmulatorSuffixRFID);
            Assert.Equal("<2D", ihm.KeyboardEmulatorPrefix2D);
            Assert.Equal("", ihm.KeyboardEmulatorSuffix2D);
            Assert.Equal(1, ihm.KeyboardReverseCapsLock);
            Assert.Equal(4, ihm.KeyboardEmulatorPartialEPCStart);
            Assert.Equal(8, ihm.KeyboardEmulatorPartialEPCLenght);
            Assert.Equal(KeyboardEmulatorEndingStrings.TAB, ihm.KeyboardEmulatorEndingString);
            Assert.Equal(KeyboardEmulatorFormats.ASCII_CODE19, ihm.KeyboardEmulatorFormat);
            Assert.Equal(KeyboardEmulatorReadModes.csEPCAccess, ihm.KeyboardEmulatorReadMode);
            Assert.Equal(KeyboardEmulatorEncodings.ASCII, ihm.KeyboardEmulatorEncoding);

            Assert.Equal(4, ihm.GetAvailableKeyboardEmulatorEndingStrings().Length);
            Assert.Equal(2, ihm.GetAvailableKeyboardEmulatorFormats().Length);
            // ALL_SIMULTANEAOUS exists in the enum but is not offered by this reader.
            Assert.DoesNotContain(KeyboardEmulatorReadModes.ALL_SIMULTANEAOUS, ihm.GetAvailableKeyboardEmulatorReadModes());
            Assert.Equal(2, ihm.GetAvailableKeyboardEmulatorEncodings().Length);
        }

        [Fact]
        public void SavesAndRestoresFactorySettings()
        {
            AC_ReaderIHM ihm = device.ReaderIHM;
            ihm.KeyboardEmulatorPrefix2D = "saved";
            // The save stores the current settings for the next reader start.
            Assert.Equal(ErrorCode.NOERROR, ihm.SaveFactorySetting());
            ihm.KeyboardEmulatorPrefix2D = "changed";
            // Load brings back factory defaults, not the saved values: an empty prefix and RFPower
            // 27.
            Assert.Equal(ErrorCode.NOERROR, ihm.LoadFactorySetting());
            Assert.Equal("", ihm.KeyboardEmulatorPrefix2D);
            Assert.Equal(27u, device.UHFReader.RFPower);
            Assert.Equal(new byte[] { 1, 2, 3 }, ihm.GetAvailableClasses());
            Assert.Equal(5, ihm.GetAvailableCommands((byte)ClassCode.UHF).Length);
            // Closes this device before a second stub is started on another port.
            device.dispose();

            // le réglage sauvé est celui du prochain démarrage du lecteur
            using (ReaderStub restarted = new ReaderStub("/dev/ttyACM8", "TEST0002", "", reader.SettingsFile))
            {
                // The new stub has a new port and serial but reuses the first stub's settings
                // file, so it starts with the saved prefix.
                EVLAVIO_Device other = new EVLAVIO_Device();
                Assert.True(other.init(ComType.USB_SERIAL, restarted.Port));
                Assert.Equal("saved", other.ReaderIHM.KeyboardEmulatorPrefix2D);
                other.dispose();
            }
        }

        [Fact]
        public void ReportsEachCommandSent()
        {
            // Records the last frame passed to SynchronousCommandEventSent; it stays null until a
            // command goes out.
            SynchronousCommandFrame? sent = null;
            device.Com.SynchronousCommandEventSent += f => sent = f;
            // Reading SN sends a SerialNB command of the SYSTEM class, closed by the same EOF 0x04
            // as the frames in FrameTests.
            Assert.Equal("TEST0001", device.SN);
            Assert.Equal(ClassCode.SYSTEM, sent.Value.CCL);
            Assert.Equal(CommandCode.SerialNB, sent.Value.CCO);
            Assert.Equal(0x04, sent.Value.EOF);
        }
    }
}
