/*
 * Defines the frame layouts for synchronous commands, synchronous replies and asynchronous events,
 * the class, command, error and event codes they carry, and the abstract classes a concrete SDK
 * implements. A command is named by a class code plus a command code, but its reply carries only
 * an error code and data. AC_Com therefore pairs the two in SendSynchronousCommandAnWaitReply,
 * while unrequested traffic comes out through its events. AC_Device holds one connection and three
 * sub-readers (2D scanner, UHF reader, IHM for buttons, LEDs, buzzer and keyboard emulation). Each
 * sub-reader takes an AC_Com in its own Init, so all of them can use the same link.
 */
using System;
using System.Net;

// API abstraite commune aux lecteurs : les classes du SDK (JalteVik) l'implémentent
namespace MelvariaAPI
{
    #region Trames

    /// <summary>
    /// The value goes in the first field of each frame struct, SOF or STX, so one byte tells a
    /// command or reply apart from an event.
    /// </summary>
    public enum FrameType
    {
        SYN = 0x01, // réponse synchrone (et commande)
        ASY = 0x02  // évènement asynchrone
    }

    /// <summary>
    /// CCL picks the subsystem and CCO the command inside it. The same CCO serves several classes,
    /// as Get (0x01) does for SYSTEM and INVENTORY, so a command is identified only by the pair.
    /// </summary>
    public struct SynchronousCommandFrame
    {
        public byte SOF;
        public ClassCode CCL;
        public CommandCode CCO;
        public ushort LEN;
        public byte[] DATA;
        public ushort CRC;
        public byte EOF;
    }

    /// <summary>
    /// ERR takes the place of CCL and CCO, so a reply does not say which command it answers.
    /// Matching it rests on sending one command and waiting for its reply.
    /// </summary>
    public struct SynchronousResponseFrame
    {
        public byte SOF;
        public ErrorCode ERR;
        public ushort LEN;
        public byte[] DATA;
        public ushort CRC;
        public byte EOF;
    }

    /// <summary>
    /// AEI says which event the data belongs to: barcode, GPIO change, trigger press or continuous
    /// inventory.
    /// </summary>
    public struct AsynchronousFrame
    {
        public byte STX;
        public AsynchronousEventInformation AEI;
        public ushort LEN;
        public byte[] DATA;
        public ushort CRC;
        public byte EOF;
    }

    /// <summary>
    /// Values are sparse (0x01, 0x10, 0x11, 0x20, 0x30). Casting any other byte gives an unnamed
    /// value rather than failing, so a received byte needs Enum.IsDefined to be known as a class.
    /// </summary>
    public enum ClassCode
    {
        IHM = 0x01,       // IHM : boutons, LEDs, buzzer, vibreur, émulation clavier
        SYSTEM = 0x10,
        BlueTooth = 0x11,
        INVENTORY = 0x20, // lecteur 2D
        UHF = 0x30
    }

    /// <summary>
    /// Codes fall in blocks: 0x00 to 0x06 for SYSTEM, BlueTooth and INVENTORY, 0x10 to 0x29 for
    /// UHF, and 0x40 to 0x7C for IHM.
    /// </summary>
    public enum CommandCode
    {
        // SYSTEM, BlueTooth, INVENTORY
        DoNothing = 0x00,
        Get = 0x01,
        Set = 0x02,
        Start = 0x03,
        PARTNO = 0x04,
        SerialNB = 0x05,
        Version = 0x06,

        // UHF
        GetEpcC1G2Antenna = 0x10,
        /// <summary>
        /// From 0x10 to 0x1B each setting has its Get at an even code and its Set at the next odd
        /// one, e.g. GetEpcC1G2RFPower 0x18 and SetEpcC1G2RFPower 0x19.
        /// </summary>
        SetEpcC1G2Antenna = 0x11,
        GetEpcC1G2QValue = 0x12,
        SetEpcC1G2QValue = 0x13,
        GetEpcC1G2Modulation = 0x14,
        SetEpcC1G2Modulation = 0x15,
        GetEpcC1G2Misc = 0x16,
        SetEpcC1G2Misc = 0x17,
        GetEpcC1G2RFPower = 0x18,
        SetEpcC1G2RFPower = 0x19,
        GetEpcC1G2Frequency = 0x1A,
        SetEpcC1G2Frequency = 0x1B,
        GetEpcC1G2InventoryParams = 0x1C,
        GetAvailableEpcC1G2Antenna = 0x1D,
        GetEpcC1G2AvailableModulations = 0x1E,
        GetEpcC1G2AvailableQs = 0x1F,
        GetEpcC1G2RFPowerRange = 0x20,
        KillMemory = 0x21,
        LockMemory = 0x22,
        PermaLockMemory = 0x23,
        ReadMemory = 0x24,
        WriteMemory = 0x25,
        SingleEpcInventory = 0x26,
        StartEpcC1G2ConInventory = 0x27,
        StopEpcC1G2ConInventory = 0x28,
        EpcUntraceable = 0x29,

        // IHM
        GetAllGpioOutput = 0x40,
        GetAllGpioInput = 0x41,
        GetGpioOutputValue = 0x42,
        GetGpioInputStateChk = 0x43,
        SetGpioValue = 0x44,
        SetLedColorNrg = 0x45,
        /// <summary>
        /// The same pairing holds from 0x46 to 0x69, even Get and then odd Set, e.g. GetBuzzerMode
        /// 0x46 and SetBuzzerMode 0x47, up to GetKeyboardEmulatorEncoding 0x68 and
        /// SetKeyboardEmulatorEncoding 0x69.
        /// </summary>
        GetBuzzerMode = 0x46,
        SetBuzzerMode = 0x47,
        GetVibratorMode = 0x48,
        SetVibratorMode = 0x49,
        GetBarcodeButtonMode = 0x4A,
        SetBarcodeButtonMode = 0x4B,
        GetRFIDButtonMode = 0x4C,
        SetRFIDButtonMode = 0x4D,
        GetLED1Mode = 0x4E,
        SetLED1Mode = 0x4F,
        GetLED2Mode = 0x50,
        SetLED2Mode = 0x51,
        GetLED3Mode = 0x52,
        SetLED3Mode = 0x53,
        GetKeyboardEmulatorPrefixRfid = 0x54,
        SetKeyboardEmulatorPrefixRfid = 0x55,
        GetKeyboardEmulatorSuffixRfid = 0x56,
        SetKeyboardEmulatorSuffixRfid = 0x57,
        GetKeyboardEmulatorPrefix2D = 0x58,
        SetKeyboardEmulatorPrefix2D = 0x59,
        GetKeyboardEmulatorSuffix2D = 0x5A,
        SetKeyboardEmulatorSuffix2D = 0x5B,
        GetKeyboardEmulatorReverseCapsLock = 0x5C,
        SetKeyboardEmulatorReverseCapsLock = 0x5D,
        GetKeyboardEmulatorPartialEPCStart = 0x5E,
        SetKeyboardEmulatorPartialEPCStart = 0x5F,
        GetKeyboardEmulatorPartialEPCLenght = 0x60,
        SetKeyboardEmulatorPartialEPCLenght = 0x61,
        GetKeyboardEmulatorEndingString = 0x62,
        SetKeyboardEmulatorEndingString = 0x63,
        GetKeyboardEmulatorFormat = 0x64,
        SetKeyboardEmulatorFormat = 0x65,
        GetKeyboardEmulatorReadMode = 0x66,
        SetKeyboardEmulatorReadMode = 0x67,
        GetKeyboardEmulatorEncoding = 0x68,
        SetKeyboardEmulatorEncoding = 0x69,
        GetAllBuzzerModes = 0x6A,
        GetAllBuzzerTones = 0x6B,
        GetAllVibratorModes = 0x6C,
        GetAllVibratorTones = 0x6D,
        GetAllBarcodeButtonModes = 0x6E,
        GetAvailableRfidButtonModes = 0x6F,
        GetLED1Modes = 0x70,
        GetLED2Modes = 0x71,
        GetLED3Modes = 0x72,
        GetAvailableClasses = 0x73,
        GetAvailableCommands = 0x74,
        GetAvailableKeyboardEmulatorEndingString = 0x75,
        GetAvailableKeyboardEmulatorFormat = 0x76,
        GetAvailableKeyboardEmulatorReadMode = 0x77,
        GetAvailableKeyboardEmulatorEncoding = 0x78,
        PlayBuzzerTone = 0x79,
        PlayVibratorTone = 0x7A,
        LoadFactorySetting = 0x7B,
        SaveFactorySetting = 0x7C
    }

    // Champ ERR d'une réponse synchrone
    public enum ErrorCode
    {
        /// <summary>
        /// Codes 0x00 to 0x04 concern the frame or command itself, and 0x10 to 0x13 the tag that a
        /// UHF operation addressed.
        /// </summary>
        NOERROR = 0x00,
        CRC_ERROR = 0x01,
        EOF_ERROR = 0x02,
        UNKNOWN_COMMAND = 0x03,
        INVALID_PARAMETER = 0x04,
        TAG_NOT_FOUND = 0x10,
        WRONG_PASSWORD = 0x11,
        MEMORY_LOCKED = 0x12,
        MEMORY_OVERRUN = 0x13
    }

    // Résultat d'une opération sur un tag : mêmes valeurs que ErrorCode
    public enum ResponseError
    {
        /// <summary>
        /// Each member is defined from its ErrorCode counterpart, so a cast between the two enums
        /// keeps the meaning. For example, (ResponseError)ErrorCode.TAG_NOT_FOUND is TagNotFound,
        /// 0x10. A code with no counterpart casts to an unnamed value.
        /// </summary>
        NoError = (int)ErrorCode.NOERROR,
        CrcError = (int)ErrorCode.CRC_ERROR,
        EofError = (int)ErrorCode.EOF_ERROR,
        UnknownCommand = (int)ErrorCode.UNKNOWN_COMMAND,
        InvalidParameter = (int)ErrorCode.INVALID_PARAMETER,
        TagNotFound = (int)ErrorCode.TAG_NOT_FOUND,
        WrongPassword = (int)ErrorCode.WRONG_PASSWORD,
        MemoryLocked = (int)ErrorCode.MEMORY_LOCKED,
        MemoryOverrun = (int)ErrorCode.MEMORY_OVERRUN
    }

    public enum AsynchronousEventInformation
    {
        SCAN_BARECODE = 0x01,
        UPDATE_GPIO = 0x02,
        EventWhenPressTriggerButton = 0x03,
        EventWhenContinuousEpcC1G2Inventory = 0x04
    }

    #endregion

    #region Délégués

    /// <summary>
    /// Passes the connection whose device went away, so one handler can serve several AC_Com
    /// instances.
    /// </summary>
    public delegate void DisconnectedDevice(AC_Com com);
    public delegate void SynchronousCommandSent(SynchronousCommandFrame frame);
    public delegate void SynchronousResponseReceived(SynchronousResponseFrame frame);
    public delegate void AsynchronousFrameReceived(AsynchronousFrame frame);
    public delegate void InvalidFrameReceived(byte[] frame);
    public delegate void AsynchronousBarcodeRead(FullBareCode barcode);
    public delegate void AsynchronousInventoryDelegate(EpcC1G2InventoryResult[] tags);
    public delegate void ButtonStateChange(Button button);

    #endregion

    #region Device

    /// <summary>
    /// Tells init(ComType, string) how to read its description; the example passes a serial port
    /// name such as /dev/ttyACM0 with USB_SERIAL.
    /// </summary>
    public enum ComType
    {
        USB_SERIAL,
        TCP
    }

    public enum DeviceType
    {
        EVLAVIO
    }

    /// <summary>
    /// One link to a reader. The events report link loss, each command sent, each reply, each
    /// asynchronous frame and each invalid frame as raw bytes; close ends the link.
    /// </summary>
    public abstract class AC_Com
    {
        public abstract event DisconnectedDevice DisconnectedDeviceEvent;
        public abstract event SynchronousCommandSent SynchronousCommandEventSent;
        public abstract event SynchronousResponseReceived SynchronousResponseFrameReceived;
        public abstract event AsynchronousFrameReceived AsynchronousEventInformationFrameReceived;
        public abstract event InvalidFrameReceived InvalidFrameInformationReceived;

        public abstract void close();
        /// <summary>
        /// The reply is written into ResponseFrame through ref. Besides the bool result, its ERR
        /// still has to be read, since a delivered reply can carry a code such as UNKNOWN_COMMAND.
        /// </summary>
        public abstract bool SendSynchronousCommandAnWaitReply(SynchronousCommandFrame CommandFram, ref SynchronousResponseFrame ResponseFrame, int Timeout);
    }

    /// <summary>
    /// All four properties have public setters, so a concrete device assigns its connection and
    /// sub-readers itself. Each sub-reader's Init takes an AC_Com, which lets the three share the
    /// device's link.
    /// </summary>
    public abstract class AC_Device
    {
        public AC_Com Com { get; set; }
        public AC_2DScanner Scanner { get; set; }
        public AC_UHFReader UHFReader { get; set; }
        public AC_ReaderIHM ReaderIHM { get; set; }

        public abstract void dispose();
        public abstract bool init(ComType OpenComType, string OpenComDescription);
        /// <summary>
        /// Every parameter here has a default, so a call to init() with no arguments binds to this
        /// overload, not to the ComType one.
        /// </summary>
        public abstract bool init(IPAddress ipAddress = null, int nPort = 0);

        public abstract string Name { get; }
        public abstract string PN { get; }
        public abstract string SN { get; }
        public abstract string Version { get; }
        public abstract bool DoNothing();

        /// <summary>
        /// These return only a bool, so the version, identifier, power or antenna they concern is
        /// not a return value of the method.
        /// </summary>
        public abstract bool GetFirmwareVersion(byte btReadId);
        public abstract bool GetReaderIdentifier(byte btReadId);
        public abstract bool SetOutputPower(byte btReadId, byte[] btOutputPower);
        public abstract bool GetOutputPower(byte btReadId);
        public abstract bool SetReaderAntGroup(byte btReadId, byte groupId);
        public abstract bool GetWorkAntenna(byte btReadId);
        public abstract bool SetWorkAntenna(byte btReadId, byte btWorkAntenna);
    }

    #endregion

    #region Lecteur 2D

    /// <summary>
    /// NO_FOUND (0x00) and INVALID_DATA (0xFF) are outcomes rather than symbologies, so the Type of
    /// a FullBareCode also tells whether a read produced a code.
    /// </summary>
    public enum BareCodeType
    {
        NO_FOUND = 0x00,
        QR_CODE = 0x01,
        DATA_MATRIX = 0x02,
        CODE_128 = 0x03,
        EAN_13 = 0x04,
        INVALID_DATA = 0xFF
    }

    /// <summary>
    /// default(FullBareCode) has Type NO_FOUND (0) and Data null; the example checks Data for null
    /// before decoding it as ASCII.
    /// </summary>
    public struct FullBareCode
    {
        public BareCodeType Type;
        public byte[] Data;
    }

    public abstract class AC_2DScanner
    {
        public abstract event AsynchronousBarcodeRead AsynchronousBarcodeReceived;

        public abstract bool Init(AC_Com com);
        /// <summary>
        /// A UInt16, so the value ranges from 0 to 65535.
        /// </summary>
        public abstract UInt16 ReadTimeout { get; set; }
        public abstract FullBareCode ReadBarcode();
        public abstract FullBareCode ReadBarcode(int Timeout);
    }

    #endregion

    #region Lecteur UHF

    /// <summary>
    /// Numbered from 1 (0x01, 0x02), so default(EpcC1G2Antenna) is 0, which names no port.
    /// </summary>
    public enum EpcC1G2Antenna
    {
        PortALeft = 0x01,
        PortBRight = 0x02
    }

    public enum EpcC1G2QValue
    {
        /// <summary>
        /// Implicit values run from 0 to 15, so (EpcC1G2QValue)4 is Q4 and any number above 15
        /// casts to an unnamed value.
        /// </summary>
        Q0, Q1, Q2, Q3, Q4, Q5, Q6, Q7, Q8, Q9, Q10, Q11, Q12, Q13, Q14, Q15
    }

    public enum EpcC1G2InventoryParameter
    {
        Session0 = 0x00,
        Session1 = 0x01,
        Session2 = 0x02,
        Session3 = 0x03
    }

    /// <summary>
    /// Names start with an underscore because identifiers cannot begin with a digit. Each value
    /// equals its number, so (int)EpcC1G2LinkFrequency._640 is 640, and EpcC1G2DiviseRation below
    /// follows the same rule.
    /// </summary>
    public enum EpcC1G2LinkFrequency
    {
        _160 = 160,
        _256 = 256,
        _320 = 320,
        _400 = 400,
        _500 = 500,
        _640 = 640
    }

    public enum EpcC1G2DownLinkModulation
    {
        FM0,
        FM1,
        M2,
        M4
    }

    public enum EpcC1G2DiviseRation
    {
        _8 = 8,
        _43 = 43
    }

    /// <summary>
    /// Groups three link settings into one value, used both by the Modulation property and by the
    /// list from GetAvailableModulation.
    /// </summary>
    public struct EpcC1G2Modulation
    {
        public EpcC1G2LinkFrequency Frequency;
        public EpcC1G2DownLinkModulation LinkModulation;
        public EpcC1G2DiviseRation Ration;
    }

    public struct RFPowerRange
    {
        public byte min;
        public byte max;
        public byte step;
    }

    /// <summary>
    /// Numbers follow the EPC Class 1 Gen 2 memory banks: 0 reserved (kill and access passwords), 1
    /// EPC, 2 TID, 3 user memory.
    /// </summary>
    public enum EpcC1G2Bank
    {
        Reserved = 0x00,
        EPC = 0x01,
        TID = 0x02,
        USER = 0x03
    }

    /// <summary>
    /// RSSI is signed so that readings below zero fit. EcpCode holds the EPC, EpcLength bytes of
    /// it, e.g. 12 bytes for a 96-bit EPC.
    /// </summary>
    public struct EpcC1G2InventoryResult
    {
        public byte Counter;
        public sbyte RSSI;
        public ushort EpcLength; // en octets
        public byte[] EcpCode;
    }

    /// <summary>
    /// Ubit and the four enums after it each start with Undefine at 0, so a zero-initialised value
    /// means Undefine rather than any visibility or range choice.
    /// </summary>
    public enum Ubit { Undefine, Assert }
    public enum EPCVisibility { Undefine, Hide }
    public enum TIDVisibility { Undefine, Hide, ShortenWith96Bit }
    public enum USERVisibility { Undefine, Hide }
    public enum ReadRange { Undefine, Normal, Reduce }

    /// <summary>
    /// SingleInventory returns its tags, but the Start and Stop calls for a continuous inventory
    /// return only a ResponseError. In this interface, tags from a continuous run or a button press
    /// can reach callers only through the two AsynchronousInventoryDelegate events.
    /// </summary>
    public abstract class AC_UHFReader
    {
        public abstract event AsynchronousInventoryDelegate AsynchronousContinuousInventory;
        public abstract event AsynchronousInventoryDelegate AsynchronousButtonInventory;

        public abstract bool Init(AC_Com com);

        public abstract EpcC1G2Antenna Antenna { get; set; }
        public abstract EpcC1G2QValue QValue { get; set; }
        public abstract EpcC1G2Modulation Modulation { get; set; }
        public abstract bool RSSI { get; set; }
        public abstract bool Counter { get; set; }
        public abstract uint Ton { get; set; }
        public abstract uint Toff { get; set; }
        public abstract uint RFPower { get; set; }
        public abstract uint[] HopeTable { get; set; }

        public abstract EpcC1G2InventoryParameter[] GetAvailableInventoryParameter();
        public abstract EpcC1G2Antenna[] GetAvailableAntenna();
        public abstract EpcC1G2Modulation[] GetAvailableModulation();
        public abstract EpcC1G2QValue[] GetAvailableQValue();
        public abstract RFPowerRange GetRFPowerRange();

        /// <summary>
        /// Each tag operation picks its tag by EPC bytes and carries a 32-bit password. It reports
        /// its outcome as a ResponseError, such as TagNotFound or WrongPassword.
        /// </summary>
        public abstract ResponseError Kill(byte[] EPC, uint KillPassword);
        public abstract ResponseError LockMemory(byte[] EPC, byte[] LMA, uint AccessPassword);
        public abstract ResponseError PermalockMemory(byte[] EPC, byte readlock, EpcC1G2Bank Bank, uint AccessPassword, ushort MaskStartAddess, byte MaskRange, ushort MaskValue);
        /// <summary>
        /// NumberOfWord counts 16-bit Gen 2 words, so one byte allows at most 255 words (510
        /// bytes); the data read comes back through the ref array.
        /// </summary>
        public abstract ResponseError ReadMemory(byte[] EPC, EpcC1G2Bank Bank, uint AccessPassword, ushort StartAddress, byte NumberOfWord, ref byte[] ReadMemoryValue);
        public abstract ResponseError WriteMemory(byte[] EPC, EpcC1G2Bank Bank, uint AccessPassword, ushort StartAddress, byte[] DataToWrite);
        public abstract ResponseError Untraceable(byte[] EPC, uint AccessPassword, Ubit UbitStatus, EPCVisibility EPCVisibilityStatus, byte NewEPCLength, TIDVisibility TIDVisibilityStatus, USERVisibility USERVisibilityStatus, ReadRange ReadRangeStatus);

        public abstract EpcC1G2InventoryResult[] SingleInventory();
        public abstract ResponseError StartCoutinuousInventory();
        public abstract ResponseError StopCoutinuousInventory();
    }

    #endregion

    #region IHM

    public enum IOValue { OFF = 0, ON = 1 }

    public enum ButtonStatus { RELEASED, PRESSED }

    public class IO
    {
        public byte Id;
        public string Name;
    }

    /// <summary>
    /// A struct, so assigning it to Led.Color or passing it to SetLEDColor copies all four bytes.
    /// </summary>
    public struct LedColor
    {
        public byte Red;
        public byte Green;
        public byte Blue;
        public byte Brightness;
    }

    public class Led
    {
        public byte Id;
        public string Name;
        public LedColor Color;
    }

    public class Button
    {
        public byte Id;
        public string Name;
        public ButtonStatus Status;
        public event ButtonStateChange StateChange;

        /// <summary>
        /// Does not change Status, so whoever changes the state sets Status first and then calls
        /// this. Handlers receive the Button itself and read Id and Status from it.
        /// </summary>
        public void StatusChanged()
        {
            // With no handler attached, nothing happens.
            if (StateChange != null)
                StateChange(this);
        }
    }

    /// <summary>
    /// These mode and tone enums number their members from 0, e.g. BuzzerModes.ON_READ is 1 and
    /// BarcodeButtonModes.NO_ACTIVATION is 4.
    /// </summary>
    public enum BuzzerModes { CONSTANTLY_OFF, ON_READ, CONSTANTLY_ON }
    public enum VibratorModes { CONSTANTLY_OFF, ON_READ, CONSTANTLY_ON }
    public enum BuzzerTones { SHORT_BEEP, LONG_BEEP, DOUBLE_BEEP }
    public enum VibratorTones { SHORT_VIBRATION, LONG_VIBRATION }
    public enum LED1Modes { CONSTANTLY_OFF, ON_READ, CONSTANTLY_ON }
    public enum LED2Modes { CONSTANTLY_OFF, ON_READ, CONSTANTLY_ON }
    public enum LED3Modes { CONSTANTLY_OFF, ON_READ, CONSTANTLY_ON }
    public enum RFIDButtonModes { SINGLE_READ, CONTINUOUS_READ, NO_ACTIVATION }
    public enum BarcodeButtonModes { SINGLE_READ, CONTINUOUS_READ, PRESS_AND_HOLD, AUTO_SENSE, NO_ACTIVATION }

    public enum KeyboardEmulatorEndingStrings { NO_SUFFIX, ENTER, TAB, ENTER_TAB }
    public enum KeyboardEmulatorFormats { AZERTY, ASCII_CODE19 }
    public enum KeyboardEmulatorReadModes { csAdvancedWithEPC, csPartialEPC, csEPCAccess, ALL_SIMULTANEAOUS }
    public enum KeyboardEmulatorEncodings { HEXADECIMAL, ASCII }

    /// <summary>
    /// Each reader setting appears as a get/set property matching a Get/Set command pair, and a
    /// GetAvailable method lists the values the reader offers for that setting.
    /// </summary>
    public abstract class AC_ReaderIHM
    {
        public abstract bool Init(AC_Com com);

        public abstract IO[] Outputs { get; }
        public abstract IO[] Inputs { get; }
        public abstract Led[] Leds { get; }
        public abstract Button[] Buttons { get; }

        public abstract BuzzerModes BuzzerMode { get; set; }
        public abstract VibratorModes VibratorMode { get; set; }
        public abstract BarcodeButtonModes BarcodeButtonMode { get; set; }
        public abstract RFIDButtonModes RFIDButtonMode { get; set; }
        public abstract LED1Modes LED1Mode { get; set; }
        public abstract LED2Modes LED2Mode { get; set; }
        public abstract LED3Modes LED3Mode { get; set; }

        public abstract string KeyboardEmulatorPrefixRFID { get; set; }
        public abstract string KeyboardEmulatorSuffixRFID { get; set; }
        public abstract string KeyboardEmulatorPrefix2D { get; set; }
        public abstract string KeyboardEmulatorSuffix2D { get; set; }
        public abstract byte KeyboardReverseCapsLock { get; set; }
        public abstract byte KeyboardEmulatorPartialEPCStart { get; set; }
        public abstract byte KeyboardEmulatorPartialEPCLenght { get; set; }
        public abstract KeyboardEmulatorEndingStrings KeyboardEmulatorEndingString { get; set; }
        public abstract KeyboardEmulatorFormats KeyboardEmulatorFormat { get; set; }
        public abstract KeyboardEmulatorReadModes KeyboardEmulatorReadMode { get; set; }
        public abstract KeyboardEmulatorEncodings KeyboardEmulatorEncoding { get; set; }

        public abstract bool SetLEDColor(byte LEDID, LedColor NewColor);
        public abstract bool SetGPIOOutputValue(byte OuputID, IOValue NewValue);
        public abstract IOValue GetGPIOOutputValue(byte output);
        public abstract IOValue GetGPIOInputValue(byte output);
        /// <summary>
        /// Handlers are attached and detached by button id, so a caller needs no Button object to
        /// follow a button.
        /// </summary>
        public abstract bool LinkButtonEvent(byte ButtonID, ButtonStateChange LinkedDelegate);
        public abstract bool UnlinkButtonEvent(byte ButtonID, ButtonStateChange LinkedDelegate);

        public abstract BuzzerModes[] GetAvailableBuzzerModes();
        public abstract BuzzerTones[] GetAvailableBuzzerTones();
        public abstract VibratorModes[] GetAvailableVibratorModes();
        public abstract VibratorTones[] GetAvailableVibratorTones();
        public abstract BarcodeButtonModes[] GetAvailableBarcodeButtonModes();
        public abstract RFIDButtonModes[] GetAvailableRFIDButtonModes();
        public abstract LED1Modes[] GetAvailableLED1Modes();
        public abstract LED2Modes[] GetAvailableLED2Modes();
        public abstract LED3Modes[] GetAvailableLED3Modes();
        public abstract byte[] GetAvailableClasses();
        /// <summary>
        /// iclass is a ClassCode given as a byte, e.g. 0x30 for UHF.
        /// </summary>
        public abstract byte[] GetAvailableCommands(byte iclass);
        public abstract KeyboardEmulatorEndingStrings[] GetAvailableKeyboardEmulatorEndingStrings();
        public abstract KeyboardEmulatorFormats[] GetAvailableKeyboardEmulatorFormats();
        public abstract KeyboardEmulatorReadModes[] GetAvailableKeyboardEmulatorReadModes();
        public abstract KeyboardEmulatorEncodings[] GetAvailableKeyboardEmulatorEncodings();

        /// <summary>
        /// These four return ErrorCode, unlike the UHF tag operations, which return ResponseError.
        /// </summary>
        public abstract ErrorCode BuzzerTone(BuzzerTones Tone);
        public abstract ErrorCode VibratorTone(VibratorTones Tone);
        public abstract ErrorCode LoadFactorySetting();
        public abstract ErrorCode SaveFactorySetting();
    }

    #endregion
}
