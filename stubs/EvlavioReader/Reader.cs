// Stand-in for the EVLAVIO reader (a device, stub): what the reader holds and how it answers
// each command frame of the SDK. Not the reader's firmware: a plain replacement that keeps
// a reader's state (identity, settings, inputs/outputs, a few UHF tags) so the SDK runs unchanged.
using MelvariaAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace EvlavioReader
{
    public class Tag
    {
        public byte[] Reserved; // mot de passe kill (mots 0-1), mot de passe d'accès (mots 2-3)
        public byte[] Epc;      // CRC, PC, EPC
        public byte[] Tid;
        public byte[] User;
        public bool Killed;
        public bool HideTid, HideUser;
        public HashSet<int> Locked = new HashSet<int>();        // banques verrouillées par LockMemory
        public HashSet<int> Permalocked = new HashSet<int>();   // banques verrouillées définitivement
        public HashSet<int> LockedUserWords = new HashSet<int>();
        public HashSet<int> PermalockedUserWords = new HashSet<int>();

        public Tag(string epcHex, uint killPwd, uint accessPwd, string tidHex, int userWords)
        {
            byte[] epc = Hex(epcHex);
            Reserved = Be(killPwd).Concat(Be(accessPwd)).ToArray();
            Epc = new byte[] { 0, 0, (byte)((epc.Length / 2) << 3), 0 }.Concat(epc).ToArray();
            Tid = Hex(tidHex);
            User = new byte[userWords * 2];
        }

        public byte[] EpcCode { get { return Epc.Skip(4).Take((Epc[2] >> 3) * 2).ToArray(); } }
        public uint KillPassword { get { return ToUInt(Reserved, 0); } }
        public uint AccessPassword { get { return ToUInt(Reserved, 4); } }

        public byte[] Bank(int bank)
        {
            switch (bank)
            {
                case 0: return Reserved;
                case 1: return Epc;
                case 2: return Tid;
                case 3: return User;
                default: return null;
            }
        }

        public static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
        public static byte[] Be(uint v) { return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
        public static uint ToUInt(byte[] b, int i) { return (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]); }
    }

    public class Reader
    {
        public string Name = "EVLAVIO", PN = "EVL-U2D-16", SN, Version, BluetoothVersion = "BT V2.10";
        /// <summary>
        /// A fixed list of three tags held in memory, each present to every inventory and tag
        /// command until killed. A real UHF reader answers for whatever tags are in its RF field.
        /// </summary>
        public List<Tag> Tags = new List<Tag>
        {
            new Tag("E2801160600002040000A1B1", 0x11111111, 0x22222222, "E2801160200074CF", 32),
            new Tag("E2801160600002040000A1B2", 0x11111111, 0x22222222, "E2801160200074D0", 32),
            new Tag("3005FB63AC1F3681EC880468", 0, 0, "E20034120131FD00", 32)
        };
        public Dictionary<byte, string> Inputs = new Dictionary<byte, string> { { 1, "TRIGGER" }, { 2, "SCAN" } };
        public Dictionary<byte, string> Outputs = new Dictionary<byte, string> { { 1, "LED1" }, { 2, "LED2" }, { 3, "LED3" }, { 0x10, "BUZZER" }, { 0x11, "VIBRATOR" } };
        public Dictionary<byte, byte> InputValues = new Dictionary<byte, byte> { { 1, 0 }, { 2, 0 } };
        public Dictionary<byte, byte> OutputValues = new Dictionary<byte, byte> { { 1, 0 }, { 2, 0 }, { 3, 0 }, { 0x10, 0 }, { 0x11, 0 } };
        public Dictionary<byte, byte[]> LedColors = new Dictionary<byte, byte[]>();
        public Dictionary<string, byte[]> Settings;

        readonly string settingsFile;
        readonly Action<byte[]> send;
        Timer continuous;
        Timer pendingBarcode;

        // réglages : commande Get (et octet de sélection pour Misc) -> valeur d'usine, valeurs acceptées
        class Setting { public byte[] Factory; public Func<byte[], bool> Valid; }
        static Func<byte[], bool> OneOf(Type e) { return v => v.Length == 1 && Enum.IsDefined(e, (int)v[0]); }
        static Func<byte[], bool> Range(int min, int max) { return v => v.Length == 1 && v[0] >= min && v[0] <= max; }
        static Func<byte[], bool> Text = v => v.Length <= 32;
        static readonly Dictionary<string, Setting> table = new Dictionary<string, Setting>
        {
            { "Get", new Setting { Factory = new byte[] { 0x0B, 0xB8 }, Valid = v => v.Length == 2 && (v[0] << 8 | v[1]) >= 500 && (v[0] << 8 | v[1]) <= 10000 } },
            { "GetEpcC1G2Antenna", new Setting { Factory = new byte[] { 1 }, Valid = OneOf(typeof(EpcC1G2Antenna)) } },
            { "GetEpcC1G2QValue", new Setting { Factory = new byte[] { 4 }, Valid = OneOf(typeof(EpcC1G2QValue)) } },
            { "GetEpcC1G2Modulation", new Setting { Factory = new byte[] { 1 }, Valid = Range(1, 24) } },
            { "GetEpcC1G2Misc1", new Setting { Factory = new byte[] { 1 }, Valid = Range(0, 1) } },
            { "GetEpcC1G2Misc2", new Setting { Factory = new byte[] { 1 }, Valid = Range(0, 1) } },
            { "GetEpcC1G2Misc3", new Setting { Factory = Tag.Be(1000), Valid = v => v.Length == 4 } },
            { "GetEpcC1G2Misc4", new Setting { Factory = Tag.Be(0), Valid = v => v.Length == 4 } },
            { "GetEpcC1G2RFPower", new Setting { Factory = new byte[] { 27 }, Valid = Range(10, 27) } },
            { "GetEpcC1G2Frequency", new Setting { Factory = new uint[] { 865700, 866300, 866900, 867500 }.SelectMany(Tag.Be).ToArray(), Valid = v => v.Length > 0 && v.Length % 4 == 0 } },
            { "GetBuzzerMode", new Setting { Factory = new byte[] { 1 }, Valid = OneOf(typeof(BuzzerModes)) } },
            { "GetVibratorMode", new Setting { Factory = new byte[] { 1 }, Valid = OneOf(typeof(VibratorModes)) } },
            { "GetBarcodeButtonMode", new Setting { Factory = new byte[] { 0 }, Valid = OneOf(typeof(BarcodeButtonModes)) } },
            { "GetRFIDButtonMode", new Setting { Factory = new byte[] { 0 }, Valid = OneOf(typeof(RFIDButtonModes)) } },
            { "GetLED1Mode", new Setting { Factory = new byte[] { 1 }, Valid = OneOf(typeof(LED1Modes)) } },
            { "GetLED2Mode", new Setting { Factory = new byte[] { 1 }, Valid = OneOf(typeof(LED2Modes)) } },
            { "GetLED3Mode", new Setting { Factory = new byte[] { 1 }, Valid = OneOf(typeof(LED3Modes)) } },
            { "GetKeyboardEmulatorPrefixRfid", new Setting { Factory = new byte[0], Valid = Text } },
            { "GetKeyboardEmulatorSuffixRfid", new Setting { Factory = new byte[0], Valid = Text } },
            { "GetKeyboardEmulatorPrefix2D", new Setting { Factory = new byte[0], Valid = Text } },
            { "GetKeyboardEmulatorSuffix2D", new Setting { Factory = new byte[0], Valid = Text } },
            { "GetKeyboardEmulatorReverseCapsLock", new Setting { Factory = new byte[] { 0 }, Valid = Range(0, 1) } },
            { "GetKeyboardEmulatorPartialEPCStart", new Setting { Factory = new byte[] { 0 }, Valid = Range(0, 64) } },
            { "GetKeyboardEmulatorPartialEPCLenght", new Setting { Factory = new byte[] { 12 }, Valid = Range(0, 64) } },
            { "GetKeyboardEmulatorEndingString", new Setting { Factory = new byte[] { 1 }, Valid = OneOf(typeof(KeyboardEmulatorEndingStrings)) } },
            { "GetKeyboardEmulatorFormat", new Setting { Factory = new byte[] { 0 }, Valid = OneOf(typeof(KeyboardEmulatorFormats)) } },
            { "GetKeyboardEmulatorReadMode", new Setting { Factory = new byte[] { 0 }, Valid = Range(0, 2) } },
            { "GetKeyboardEmulatorEncoding", new Setting { Factory = new byte[] { 0 }, Valid = OneOf(typeof(KeyboardEmulatorEncodings)) } }
        };

        public Reader(string serial, string version, string settingsFile, Action<byte[]> send)
        {
            SN = serial;
            Version = version;
            this.settingsFile = settingsFile;
            this.send = send;
            LoadFactory();
            if (File.Exists(settingsFile))
                foreach (string line in File.ReadAllLines(settingsFile))
                {
                    string[] kv = line.Split('=');
                    if (kv.Length == 2 && Settings.ContainsKey(kv[0]))
                        Settings[kv[0]] = Tag.Hex(kv[1]);
                }
        }

        void LoadFactory()
        {
            Settings = table.ToDictionary(s => s.Key, s => (byte[])s.Value.Factory.Clone());
        }

        // "NNname;" : la forme des listes que le SDK analyse
        static byte[] List(IEnumerable<int> codes, Func<int, string> name)
        {
            return Encoding.ASCII.GetBytes(string.Concat(codes.Select(c => c.ToString("X2") + name(c) + ";")));
        }
        static byte[] EnumList(Type e, int max = int.MaxValue)
        {
            return List(Enum.GetValues(e).Cast<int>().Where(c => c <= max), c => Enum.GetName(e, c));
        }

        // Trame du lecteur telle que le FrameBuilder du SDK la lit : CRC sur ERR (ou AEI), LEN et DATA
        static byte[] Frame(FrameType start, byte code, byte[] data)
        {
            JalteVik.ResponseFrame frame = new JalteVik.ResponseFrame { SOF = (byte)start, ERR = code, LEN_MSB = (byte)(data.Length >> 8), LEN_LSB = (byte)data.Length, DATA = data.ToList(), EOF = 0x04 };
            ushort crc = JalteVik.Tools.CalculCRC(frame.GetCRCRequirement());
            frame.CRC_MSB = (byte)(crc >> 8);
            frame.CRC_LSB = (byte)crc;
            return frame.toByteArray();
        }

        public void Respond(ErrorCode err, byte[] data = null)
        {
            send(Frame(FrameType.SYN, (byte)err, data ?? new byte[0]));
        }

        public void Event(AsynchronousEventInformation aei, byte[] data)
        {
            send(Frame(FrameType.ASY, (byte)aei, data));
        }

        // Traite une commande reçue (CRC et EOF déjà vérifiés)
        public void Handle(ClassCode cls, CommandCode cmd, byte[] data)
        {
            lock (this)
            {
                if (cls == ClassCode.SYSTEM && cmd == CommandCode.DoNothing) Respond(ErrorCode.NOERROR);
                else if (cls == ClassCode.SYSTEM && cmd == CommandCode.Get) Respond(ErrorCode.NOERROR, Encoding.ASCII.GetBytes(Name));
                else if (cls == ClassCode.SYSTEM && cmd == CommandCode.PARTNO) Respond(ErrorCode.NOERROR, Encoding.ASCII.GetBytes(PN));
                else if (cls == ClassCode.SYSTEM && cmd == CommandCode.SerialNB) Respond(ErrorCode.NOERROR, Encoding.ASCII.GetBytes(SN));
                else if (cls == ClassCode.SYSTEM && cmd == CommandCode.Version) Respond(ErrorCode.NOERROR, Encoding.ASCII.GetBytes(Version));
                else if (cls == ClassCode.BlueTooth && cmd == CommandCode.Version) Respond(ErrorCode.NOERROR, Encoding.ASCII.GetBytes(BluetoothVersion));
                else if (cls == ClassCode.INVENTORY && cmd == CommandCode.Get) Respond(ErrorCode.NOERROR, Settings["Get"]);
                else if (cls == ClassCode.INVENTORY && cmd == CommandCode.Set) SetSetting("Get", data);
                else if (cls == ClassCode.INVENTORY && cmd == CommandCode.Start) StartBarcodeRead();
                else if (cls == ClassCode.UHF) HandleUHF(cmd, data);
                else if (cls == ClassCode.IHM) HandleIHM(cmd, data);
                else Respond(ErrorCode.UNKNOWN_COMMAND);
            }
        }

        void SetSetting(string key, byte[] value)
        {
            if (!table[key].Valid(value))
            {
                Respond(ErrorCode.INVALID_PARAMETER);
                return;
            }
            Settings[key] = value;
            Respond(ErrorCode.NOERROR);
        }

        // Get/Set d'un réglage : la commande Set porte le nom de la Get
        bool HandleSetting(CommandCode cmd, byte[] data)
        {
            string name = cmd.ToString();
            string key = "Get" + name.Substring(3);
            if (name == "GetEpcC1G2Misc" || name == "SetEpcC1G2Misc")
            {
                if (data.Length == 0 || !Settings.ContainsKey(key + data[0]))
                    Respond(ErrorCode.INVALID_PARAMETER);
                else if (name.StartsWith("Get"))
                    Respond(ErrorCode.NOERROR, Settings[key + data[0]]);
                else
                    SetSetting(key + data[0], data.Skip(1).ToArray());
                return true;
            }
            if (!Settings.ContainsKey(key))
                return false;
            if (name.StartsWith("Get"))
                Respond(ErrorCode.NOERROR, Settings[key]);
            else
                SetSetting(key, data);
            return true;
        }

        void HandleIHM(CommandCode cmd, byte[] data)
        {
            if (HandleSetting(cmd, data))
                return;
            switch (cmd)
            {
                case CommandCode.GetAllGpioOutput: Respond(ErrorCode.NOERROR, List(Outputs.Keys.Select(k => (int)k), c => Outputs[(byte)c])); break;
                case CommandCode.GetAllGpioInput: Respond(ErrorCode.NOERROR, List(Inputs.Keys.Select(k => (int)k), c => Inputs[(byte)c])); break;
                case CommandCode.GetGpioOutputValue:
                case CommandCode.GetGpioInputStateChk:
                    Dictionary<byte, byte> values = cmd == CommandCode.GetGpioOutputValue ? OutputValues : InputValues;
                    if (data.Length == 1 && values.ContainsKey(data[0])) Respond(ErrorCode.NOERROR, new byte[] { values[data[0]] });
                    else Respond(ErrorCode.INVALID_PARAMETER);
                    break;
                case CommandCode.SetGpioValue:
                    if (data.Length == 2 && OutputValues.ContainsKey(data[0]) && data[1] <= 1) { OutputValues[data[0]] = data[1]; Respond(ErrorCode.NOERROR); }
                    else Respond(ErrorCode.INVALID_PARAMETER);
                    break;
                case CommandCode.SetLedColorNrg:
                    if (data.Length == 5 && data[0] >= 1 && data[0] <= 3) { LedColors[data[0]] = data.Skip(1).ToArray(); Respond(ErrorCode.NOERROR); }
                    else Respond(ErrorCode.INVALID_PARAMETER);
                    break;
                case CommandCode.GetAllBuzzerModes: Respond(ErrorCode.NOERROR, EnumList(typeof(BuzzerModes))); break;
                case CommandCode.GetAllBuzzerTones: Respond(ErrorCode.NOERROR, EnumList(typeof(BuzzerTones))); break;
                case CommandCode.GetAllVibratorModes: Respond(ErrorCode.NOERROR, EnumList(typeof(VibratorModes))); break;
                case CommandCode.GetAllVibratorTones: Respond(ErrorCode.NOERROR, EnumList(typeof(VibratorTones))); break;
                case CommandCode.GetAllBarcodeButtonModes: Respond(ErrorCode.NOERROR, EnumList(typeof(BarcodeButtonModes))); break;
                case CommandCode.GetAvailableRfidButtonModes: Respond(ErrorCode.NOERROR, EnumList(typeof(RFIDButtonModes))); break;
                case CommandCode.GetLED1Modes: Respond(ErrorCode.NOERROR, EnumList(typeof(LED1Modes))); break;
                case CommandCode.GetLED2Modes: Respond(ErrorCode.NOERROR, EnumList(typeof(LED2Modes))); break;
                case CommandCode.GetLED3Modes: Respond(ErrorCode.NOERROR, EnumList(typeof(LED3Modes))); break;
                case CommandCode.GetAvailableKeyboardEmulatorEndingString: Respond(ErrorCode.NOERROR, EnumList(typeof(KeyboardEmulatorEndingStrings))); break;
                case CommandCode.GetAvailableKeyboardEmulatorFormat: Respond(ErrorCode.NOERROR, EnumList(typeof(KeyboardEmulatorFormats))); break;
                case CommandCode.GetAvailableKeyboardEmulatorReadMode: Respond(ErrorCode.NOERROR, EnumList(typeof(KeyboardEmulatorReadModes), 2)); break;
                case CommandCode.GetAvailableKeyboardEmulatorEncoding: Respond(ErrorCode.NOERROR, EnumList(typeof(KeyboardEmulatorEncodings))); break;
                case CommandCode.GetAvailableClasses: Respond(ErrorCode.NOERROR, EnumList(typeof(ClassCode))); break;
                case CommandCode.GetAvailableCommands:
                    if (data.Length == 1 && Enum.IsDefined(typeof(ClassCode), (int)data[0])) Respond(ErrorCode.NOERROR, EnumList(typeof(CommandCode)));
                    else Respond(ErrorCode.INVALID_PARAMETER);
                    break;
                // Only the tone code is checked and nothing sounds or vibrates, unlike the reader,
                // which plays the tone on its buzzer or vibrator.
                case CommandCode.PlayBuzzerTone: Respond(data.Length == 1 && Enum.IsDefined(typeof(BuzzerTones), (int)data[0]) ? ErrorCode.NOERROR : ErrorCode.INVALID_PARAMETER); break;
                case CommandCode.PlayVibratorTone: Respond(data.Length == 1 && Enum.IsDefined(typeof(VibratorTones), (int)data[0]) ? ErrorCode.NOERROR : ErrorCode.INVALID_PARAMETER); break;
                case CommandCode.LoadFactorySetting: LoadFactory(); Respond(ErrorCode.NOERROR); break;
                case CommandCode.SaveFactorySetting:
                    File.WriteAllLines(settingsFile, Settings.Select(s => s.Key + "=" + BitConverter.ToString(s.Value).Replace("-", "")));
                    Respond(ErrorCode.NOERROR);
                    break;
                default: Respond(ErrorCode.UNKNOWN_COMMAND); break;
            }
        }

        /// <summary>
        /// Each live tag gets a Counter of 1 and a fixed RSSI that starts at -42 and drops by 5 per
        /// tag in list order (-42, -47, -52 for three tags). A real reader reports the signal
        /// strength it measures.
        /// </summary>
        byte[] Inventory()
        {
            List<byte> data = new List<byte>();
            int rssi = -42;
            foreach (Tag tag in Tags.Where(t => !t.Killed))
            {
                byte[] epc = tag.EpcCode;
                data.AddRange(new byte[] { 1, (byte)(sbyte)rssi, (byte)(epc.Length >> 8), (byte)epc.Length });
                data.AddRange(epc);
                rssi -= 5;
            }
            return data.ToArray();
        }

        public void TriggerInventory()
        {
            lock (this)
                Event(AsynchronousEventInformation.EventWhenPressTriggerButton, Inventory());
        }

        // Opérations sur un tag : mot de passe (4 octets, ordre du SDK), longueur de l'EPC en bits, EPC, paramètres
        void HandleUHF(CommandCode cmd, byte[] data)
        {
            if (HandleSetting(cmd, data))
                return;
            switch (cmd)
            {
                case CommandCode.GetEpcC1G2InventoryParams: Respond(ErrorCode.NOERROR, EnumList(typeof(EpcC1G2InventoryParameter))); break;
                case CommandCode.GetAvailableEpcC1G2Antenna: Respond(ErrorCode.NOERROR, EnumList(typeof(EpcC1G2Antenna))); break;
                case CommandCode.GetEpcC1G2AvailableModulations: Respond(ErrorCode.NOERROR, List(Enumerable.Range(1, 24), c => "")); break;
                case CommandCode.GetEpcC1G2AvailableQs:
                    Respond(ErrorCode.NOERROR, Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 16).Select(q => q.ToString("D2") + "Q;"))));
                    break;
                case CommandCode.GetEpcC1G2RFPowerRange: Respond(ErrorCode.NOERROR, new byte[] { 10, 27, 1 }); break;
                case CommandCode.SingleEpcInventory: Respond(ErrorCode.NOERROR, Inventory()); break;
                case CommandCode.StartEpcC1G2ConInventory:
                    if (continuous == null)
                        continuous = new Timer(o => { lock (this) if (continuous != null) Event(AsynchronousEventInformation.EventWhenContinuousEpcC1G2Inventory, Inventory()); }, null, 100, 200);
                    Respond(ErrorCode.NOERROR);
                    break;
                case CommandCode.StopEpcC1G2ConInventory:
                    if (continuous != null)
                        continuous.Dispose();
                    continuous = null;
                    Respond(ErrorCode.NOERROR);
                    break;
                case CommandCode.ReadMemory:
                case CommandCode.WriteMemory:
                case CommandCode.LockMemory:
                case CommandCode.PermaLockMemory:
                case CommandCode.KillMemory:
                case CommandCode.EpcUntraceable:
                    Respond(TagOperation(cmd, data));
                    break;
                default: Respond(ErrorCode.UNKNOWN_COMMAND); break;
            }
        }

        void Respond(TagResult result)
        {
            Respond(result.Error, result.Data);
        }
        struct TagResult
        {
            public ErrorCode Error;
            public byte[] Data;
            public static implicit operator TagResult(ErrorCode e) { return new TagResult { Error = e }; }
        }

        TagResult TagOperation(CommandCode cmd, byte[] data)
        {
            if (data.Length < 6)
                return ErrorCode.INVALID_PARAMETER;
            uint pwd = BitConverter.ToUInt32(data, 0);
            int epcLen = (data[4] << 8 | data[5]) / 8;
            if (data.Length < 6 + epcLen)
                return ErrorCode.INVALID_PARAMETER;
            byte[] epc = data.Skip(6).Take(epcLen).ToArray();
            byte[] p = data.Skip(6 + epcLen).ToArray();
            Tag tag = Tags.FirstOrDefault(t => !t.Killed && t.EpcCode.SequenceEqual(epc));
            if (tag == null)
                return ErrorCode.TAG_NOT_FOUND;
            bool secured = pwd == tag.AccessPassword;

            switch (cmd)
            {
                case CommandCode.KillMemory:
                    if (pwd == 0 || pwd != tag.KillPassword)
                        return ErrorCode.WRONG_PASSWORD;
                    tag.Killed = true;
                    return ErrorCode.NOERROR;

                case CommandCode.ReadMemory:
                case CommandCode.WriteMemory:
                    {
                        if (p.Length < 4 || p[0] > 3)
                            return ErrorCode.INVALID_PARAMETER;
                        int bank = p[0], start = (p[1] << 8 | p[2]) * 2, len = p[3] * 2;
                        byte[] mem = tag.Bank(bank);
                        if (start + len > mem.Length)
                            return ErrorCode.MEMORY_OVERRUN;
                        if (cmd == CommandCode.ReadMemory)
                        {
                            if ((bank == 0 && !secured) || (bank == 2 && tag.HideTid) || (bank == 3 && tag.HideUser))
                                return ErrorCode.MEMORY_LOCKED;
                            return new TagResult { Error = ErrorCode.NOERROR, Data = mem.Skip(start).Take(len).ToArray() };
                        }
                        if (p.Length != 4 + len)
                            return ErrorCode.INVALID_PARAMETER;
                        for (int w = start / 2; w < (start + len) / 2; w++)
                            if (bank == 3 && (tag.PermalockedUserWords.Contains(w) || (tag.LockedUserWords.Contains(w) && !secured)))
                                return ErrorCode.MEMORY_LOCKED;
                        if (tag.Permalocked.Contains(bank) || (tag.Locked.Contains(bank) && !secured))
                            return ErrorCode.MEMORY_LOCKED;
                        Array.Copy(p, 4, mem, start, len);
                        return ErrorCode.NOERROR;
                    }

                case CommandCode.LockMemory:
                    {
                        if (!secured)
                            return ErrorCode.WRONG_PASSWORD;
                        if (p.Length != 3)
                            return ErrorCode.INVALID_PARAMETER;
                        // 20 bits : masque (10) puis action (10), champs kill, accès, EPC, TID, USER
                        int payload = (p[0] << 16 | p[1] << 8 | p[2]) & 0xFFFFF, mask = payload >> 10, action = payload & 0x3FF;
                        int[] banks = { 4, 5, 1, 2, 3 }; // 4 et 5 : mots de passe kill et accès, dans la banque réservée
                        for (int i = 0; i < 5; i++)
                        {
                            int m = (mask >> (8 - 2 * i)) & 3, a = (action >> (8 - 2 * i)) & 3;
                            if ((m & 2) != 0) { if ((a & 2) != 0) tag.Locked.Add(banks[i]); else tag.Locked.Remove(banks[i]); }
                            if ((m & 1) != 0 && (a & 1) != 0) tag.Permalocked.Add(banks[i]);
                        }
                        if (tag.Locked.Contains(4) || tag.Locked.Contains(5)) tag.Locked.Add(0);
                        if (tag.Permalocked.Contains(4) || tag.Permalocked.Contains(5)) tag.Permalocked.Add(0);
                        return ErrorCode.NOERROR;
                    }

                case CommandCode.PermaLockMemory:
                    {
                        if (!secured)
                            return ErrorCode.WRONG_PASSWORD;
                        // action, priorité (1 : définitif), banque, adresse de départ, étendue, masque
                        if (p.Length != 8 || p[2] != 3)
                            return ErrorCode.INVALID_PARAMETER;
                        int start = p[3] << 8 | p[4], range = p[5], value = p[6] << 8 | p[7];
                        for (int i = 0; i < Math.Min(range, 16); i++)
                            if ((value & (0x8000 >> i)) != 0)
                                (p[1] == 1 ? tag.PermalockedUserWords : tag.LockedUserWords).Add(start + i);
                        return ErrorCode.NOERROR;
                    }

                default: // EpcUntraceable : U, EPC, nouvelle longueur, TID, USER, portée
                    {
                        if (!secured)
                            return ErrorCode.WRONG_PASSWORD;
                        if (p.Length != 6 || p[2] > epcLen / 2)
                            return ErrorCode.INVALID_PARAMETER;
                        if (p[1] == 1)
                            tag.Epc[2] = (byte)(p[2] << 3);
                        tag.HideTid = p[3] != 0;
                        tag.HideUser = p[4] != 0;
                        return ErrorCode.NOERROR;
                    }
            }
        }

        // Lecture 2D : répond au code-barres présenté, ou "non trouvé" à la fin du temps de lecture
        void StartBarcodeRead()
        {
            int timeout = Settings["Get"][0] << 8 | Settings["Get"][1];
            if (pendingBarcode != null)
                pendingBarcode.Dispose();
            pendingBarcode = new Timer(o =>
            {
                lock (this)
                {
                    if (pendingBarcode == null)
                        return;
                    pendingBarcode = null;
                    Respond(ErrorCode.TAG_NOT_FOUND);
                }
            }, null, timeout * 9 / 10, Timeout.Infinite);
        }

        public void Barcode(BareCodeType type, string text)
        {
            lock (this)
            {
                byte[] data = new byte[] { (byte)type }.Concat(Encoding.ASCII.GetBytes(text)).ToArray();
                if (pendingBarcode != null)
                {
                    pendingBarcode.Dispose();
                    pendingBarcode = null;
                    Respond(ErrorCode.NOERROR, data);
                }
                else
                    Event(AsynchronousEventInformation.SCAN_BARECODE, data);
            }
        }

        public void Button(byte id, bool pressed)
        {
            lock (this)
            {
                InputValues[id] = (byte)(pressed ? 1 : 0);
                Event(AsynchronousEventInformation.UPDATE_GPIO, new byte[] { id, (byte)(pressed ? 0x01 : 0x02) });
            }
        }
    }
}
