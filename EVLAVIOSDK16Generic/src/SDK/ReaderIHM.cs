/*
 * Drives a reader's human-interface settings over a synchronous command channel. Each property or
 * method builds an IHM-class command frame with Tools.GetCommand and sends it through the AC_Com
 * given to Init. It then waits for the reply and turns the response frame's ERR code and DATA
 * bytes into a return value, a fallback default or an exception. Init must run first: it stores
 * that channel, subscribes to its asynchronous event frames and builds the cached Button and Led
 * arrays from the device's input and output lists. Buttons and Leds return those cached arrays,
 * while every other getter queries the device afresh on each read. Asynchronous GPIO update frames
 * come back through AsyncronousFrameReceivedMethode, which updates the matching cached Button and
 * fires its change notification to the delegates attached with LinkButtonEvent.
 */
using MelvariaAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace JalteVik
{
    /// <summary>
    /// The class keeps only three pieces of state: the channel, the cached buttons and the cached
    /// LEDs. Every other member is read from or written to the device on each access, so each read
    /// of a mode or string costs one full round trip and can time out independently.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ReaderIHM : AC_ReaderIHM
    {
        /// <summary>
        /// Set by Init. Each member that talks to the device calls
        /// SendSynchronousCommandAnWaitReply on this field, so using any of them before Init throws
        /// a NullReferenceException. Buttons, Leds and the link methods do not touch it.
        /// </summary>
        private AC_Com com;
        
        /// <summary>
        /// Starts as an empty array rather than null. This lets LinkButtonEvent, UnlinkButtonEvent
        /// and the asynchronous handler loop over it before Init, or after the input query returned
        /// null, and simply find no match.
        /// </summary>
        private Button[] m_Buttons = new Button[0];
        /// <summary>
        /// Left null until Init receives a non-null output list, so Leds returns null before Init
        /// or when the device answers the output query with an error.
        /// </summary>
        private Led[] m_Leds;

#pragma warning disable 1591
        /// <summary>
        /// Returns false instead of throwing when any step inside the try fails, including a
        /// TimeoutException or a parse exception while reading Inputs or Outputs. A device error on
        /// either query is not treated as a failure; it only leaves the matching array at its
        /// earlier value. Must be called before any device member, because those members all rely
        /// on the channel stored here.
        /// </summary>
        public override bool Init(AC_Com com)
        {
            // Stored first because the Inputs and Outputs getters read further down send their
            // commands through this.com; with the assignment later they would dereference null.
            this.com = com;
            // Subscribed outside the try, so the handler stays attached even when Init returns
            // false. Each call to Init adds another subscription with +=, and nothing here removes
            // an earlier one.
            this.com.AsynchronousEventInformationFrameReceived += this.AsyncronousFrameReceivedMethode;

            // Everything that can throw from here on is caught by the bare catch and reported as
            // false.
            try
            {
                // Button construct
                List<Button> buttons = new List<Button>();
                // Inputs is a live device query, not a cached value. It is read once for this null
                // check and again for the foreach, so the button step costs two round trips and
                // either one can time out. A null result means the device reported an error, and
                // m_Buttons then keeps its empty array.
                if (Inputs != null)
                {
                    foreach (IO io in Inputs)
                    {
                        // Only inputs whose Id is 0x01 or 0x02 become buttons; any other input in
                        // the list is skipped. Each new button starts RELEASED and changes only
                        // when an asynchronous GPIO frame for its id arrives.
                        if (io.Id == 0x01 || io.Id == 0x02)
                        {
                            Button newButton = new Button();
                            newButton.Id = io.Id;
                            newButton.Name = io.Name;
                            newButton.Status = ButtonStatus.RELEASED;
                            buttons.Add(newButton);
                        }
                    }
                    // The array is replaced as a whole with new Button objects, so delegates
                    // linked to buttons from an earlier Init are not carried over.
                    this.m_Buttons = buttons.ToArray();
                }
                // Led construct
                if (Outputs != null)
                {
                    // Outputs is also queried twice, once for the null check just above and once
                    // for the foreach, so this step costs two more round trips.
                    List<Led> Leds = new List<Led>();
                    foreach (IO io in Outputs)
                    {
                        // Outputs with an Id from 0x01 through 0x09 become LEDs, and other ids are
                        // skipped. Each LED gets a new LedColor from its parameterless constructor
                        // rather than a color read from the device.
                        if (io.Id == 0x01 || io.Id == 0x02 || io.Id == 0x03 || io.Id == 0x04 || io.Id == 0x05 || io.Id == 0x06 || io.Id == 0x07 || io.Id == 0x08 || io.Id == 0x09)
                        {
                            Led newLed = new Led
                            {
                                Id = io.Id,
                                Name = io.Name,
                                Color = new LedColor()
                            };
                            Leds.Add(newLed);
                        }
                    }
                    // Replaced as a whole, like m_Buttons. If the second Outputs query returns
                    // null after the first did not, the foreach over null throws and Init returns
                    // false.
                    this.m_Leds = Leds.ToArray();
                }

            }
            catch
            {
                // Any exception from the queries or the parsing ends here. Fields already assigned
                // stay as they are: when only the output step fails, m_Buttons still holds the new
                // buttons and the handler is still subscribed.
                return false;
            }

            // Reached when each step either completed or was skipped because its query returned
            // null.
            return true;
        }

		
        /// <summary>
        /// Asks the device for its output list and parses the text reply into IO entries. A device
        /// error gives null, and no reply within the wait limit of 1000 throws TimeoutException.
        /// </summary>
        public override IO[] Outputs
        {
            get
            {
                // The request carries no payload; the reply DATA holds the whole list as text.
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAllGpioOutput);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return null;
                    }
                    // The reply bytes are decoded with Encoding.Default, the platform's default
                    // encoding, before being split.
                    string ret = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                    List<IO> ios = new List<IO>();
                    // Entries are separated by ';'. A trailing separator yields an empty last
                    // entry, which the check below skips. For example "01Blue;0AGreen;" gives Id 1
                    // named Blue and Id 10 named Green.
                    string[] ioss = ret.Split(';');
                    foreach (string s in ioss)
                    {
                        if (!s.Equals(""))
                        {
                            // The first two characters are read as hexadecimal, so the id is in
                            // 0..255 and Convert.ToByte cannot overflow. An entry shorter than two
                            // characters makes Substring throw ArgumentOutOfRangeException, and
                            // non-hex characters make int.Parse throw FormatException.
                            int x = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                            IO io = new IO();
                            io.Id = Convert.ToByte(x);
                            // Everything after the two id characters becomes the name, so an entry
                            // of exactly two characters gives an empty name.
                            io.Name = s.Substring(2, s.Length - 2);
                            ios.Add(io);
                        }
                    }
                    // A reply that is empty, or holds only separators, gives an empty array rather
                    // than null, which Init still treats as a valid list.
                    return ios.ToArray();
                } 
                else
                {
                    throw new TimeoutException("Time Out on Outputs.Get");
                }
            }
        }

        /// <summary>
        /// Same exchange and parsing as Outputs, using the input-list command. The ids parsed here
        /// feed the button filter in Init.
        /// </summary>
        public override IO[] Inputs
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAllGpioInput);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                // Timeout is checked first; a reply that arrives with an error code returns null
                // instead of throwing.
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return null;
                    }
                    string ret = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                    List<IO> ios = new List<IO>();
                    // Each non-empty entry is two hex id characters followed by the name, exactly
                    // as in Outputs; malformed entries throw the same exceptions.
                    string[] ioss = ret.Split(';');
                    foreach (string s in ioss)
                    {
                        if (!s.Equals(""))
                        {
                            int x = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                            IO io = new IO();
                            io.Id = Convert.ToByte(x);
                            io.Name = s.Substring(2, s.Length - 2);
                            ios.Add(io);
                        }
                    }
                    return ios.ToArray();
                }
                else
                {
                    throw new TimeoutException("Time Out on Inputs.Get");
                }
            }
        }

        /// <summary>
        /// Returns the array cached by Init without contacting the device. Callers get the same
        /// array instance this class holds, so changes to its elements are shared with it.
        /// </summary>
        public override Led[] Leds
        {
            get
            {
                return this.m_Leds;
            }
        }

        /// <summary>
        /// Returns the cached array that the asynchronous handler updates in place. A caller
        /// holding it sees Status change as GPIO frames arrive, without calling this getter again.
        /// </summary>
        public override Button[] Buttons
        {
            get
            {
                return this.m_Buttons;
            }
        }

        public override BuzzerModes BuzzerMode
        {
            get
            {
                // Read requests carry no payload; the mode comes back in the first DATA byte.
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetBuzzerMode);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error does not throw here; the getter reports CONSTANTLY_OFF
                    // instead, so an error reads the same as a real off mode.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return BuzzerModes.CONSTANTLY_OFF; // Pour utiliser cette commande il faut activer les buzzers dans les settings
                    }
                    // Only the first reply byte is used. A byte with no matching BuzzerModes
                    // member throws NotImplementedException carrying the raw value, and an empty
                    // DATA throws IndexOutOfRangeException when DATA[0] is read.
                    if (Enum.IsDefined(typeof(BuzzerModes), (int)srpCmdFrm.DATA[0]))
                    {
                        return (BuzzerModes)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get BuzzerMode isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on BuzzerMode.Get");
                }
            }

            set
            {
                // The mode is sent as a single byte holding the enum's numeric value.
                byte[] data = new byte[1]{ (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetBuzzerMode, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                // The timeout is checked before ERR. A missing reply gives TimeoutException, and a
                // rejected value gives InvalidOperationException naming the error code.
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on BuzzerMode.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on BuzzerMode.Set");
                }
            }
        }

        public override VibratorModes VibratorMode
        {
            get
            {
                // Same pattern as BuzzerMode: one request, first reply byte checked against the
                // enum.
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetVibratorMode);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as CONSTANTLY_OFF, the same value as a real off
                    // setting.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return VibratorModes.CONSTANTLY_OFF; // Pour utiliser cette commande il faut l'activer dans les settings
                    }
                    // The first DATA byte must name a VibratorModes member; any other value throws
                    // NotImplementedException with the raw byte.
                    if (Enum.IsDefined(typeof(VibratorModes), (int)srpCmdFrm.DATA[0]))
                    {
                        return (VibratorModes)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get VibratorMode isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on VibratorMode.Get");
                }
            }

            set
            {
                // One-byte payload with the enum's numeric value; errors surface as
                // TimeoutException or InvalidOperationException, in that order of checking.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetVibratorMode, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on VibratorMode.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on VibratorMode.Set");
                }
            }
        }

        public override BarcodeButtonModes BarcodeButtonMode
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetBarcodeButtonMode);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as NO_ACTIVATION rather than throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return BarcodeButtonModes.NO_ACTIVATION; // Il faut activer la touche barcode dans le display infos settings
                    }
                    // The first DATA byte must name a BarcodeButtonModes member; any other value
                    // throws NotImplementedException.
                    if (Enum.IsDefined(typeof(BarcodeButtonModes), (int)srpCmdFrm.DATA[0]))
                    {
                        return (BarcodeButtonModes)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get BarcodeMode isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on BarcodeButton.Get");
                }
            }

            set
            {
                // Sends the mode as one byte; a missing reply and a rejected value raise different
                // exception types.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetBarcodeButtonMode, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on BarcodeButtonMode.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on BarcodeButtonMode.Set");
                }
            }
        }

        public override RFIDButtonModes RFIDButtonMode
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetRFIDButtonMode);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // ERR is not consulted in this getter; the result depends only on the first
                    // DATA byte passing Enum.IsDefined, and an undefined byte throws
                    // NotImplementedException.
                    if (Enum.IsDefined(typeof(RFIDButtonModes), (int)srpCmdFrm.DATA[0]))
                    {
                        return (RFIDButtonModes)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get RFIDButtonMode isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on RFIDButtonMode.Get");
                }
            }

            set
            {
                // One-byte payload; the setter does check ERR and throws InvalidOperationException
                // on a device error.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetRFIDButtonMode, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on RFIDButtonMode.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on RFIDButtonMode.Set");
                }
            }
        }

        public override LED1Modes LED1Mode {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetLED1Mode);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // As in RFIDButtonMode, ERR is not consulted; only the first DATA byte and
                    // Enum.IsDefined decide between a LED1Modes value and NotImplementedException.
                    if (Enum.IsDefined(typeof(LED1Modes), (int)srpCmdFrm.DATA[0]))
                    {
                        return (LED1Modes)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get LED1Modes isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on LED1Mode.Get");
                }
            }

            set
            {
                // One-byte payload; the timeout check comes first, then the ERR check.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetLED1Mode, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on LED1Mode.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on LED1Mode.Set");
                }
            }
        }

        public override LED2Modes LED2Mode
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetLED2Mode);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as CONSTANTLY_OFF instead of throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return LED2Modes.CONSTANTLY_OFF; // Pour utiliser cette commande il faut l'activer dans les settings
                    }
                    // The first DATA byte must name a LED2Modes member, otherwise
                    // NotImplementedException is thrown with that byte.
                    if (Enum.IsDefined(typeof(LED2Modes), (int)srpCmdFrm.DATA[0]))
                    {
                        return (LED2Modes)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get LED2Modes isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("LED2Mode");
                }
            }

            set
            {
                // Sends the mode's numeric value as one byte and throws on timeout or device
                // error.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetLED2Mode, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on LED2Mode.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on LED2Mode.Set");
                }
            }
        }

        public override LED3Modes LED3Mode
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetLED3Mode);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as CONSTANTLY_OFF instead of throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return LED3Modes.CONSTANTLY_OFF; // Pour utiliser cette commande il faut l'activer dans les settings
                    }
                    // The first DATA byte must name a LED3Modes member, otherwise
                    // NotImplementedException is thrown with that byte.
                    if (Enum.IsDefined(typeof(LED3Modes), (int)srpCmdFrm.DATA[0]))
                    {
                        return (LED3Modes)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get LED3Modes isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on LED3Mode.Get");
                }
            }

            set
            {
                // Sends the mode's numeric value as one byte and throws on timeout or device
                // error.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetLED3Mode, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on LED3Mode.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on LED3Mode.Set");
                }
            }
        }
        
        public override string KeyboardEmulatorPrefixRFID
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorPrefixRfid);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as an empty string, the same value an empty prefix
                    // would give.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return "";
                    }
                    // The whole DATA array is decoded with Encoding.Default, with no terminator or
                    // length prefix stripped.
                    return System.Text.Encoding.Default.GetString(srpCmdFrm.DATA, 0, srpCmdFrm.DATA.Length);
                }
                else
                {
                    throw new TimeoutException("KeyboardEmulatorPrefix.Get");
                }
            }

            set
            {
                // Each char is narrowed to one byte by keeping its low 8 bits in the default
                // unchecked context. For example 'A' (0x41) is sent as 0x41, while '€' (U+20AC) is
                // sent as 0xAC. A null value throws at value.Length, and an empty string sends an
                // empty payload.
                byte[] data = new byte[value.Length];
                for(int i=0; i< data.Length; i++)
                {
                    data[i] = (byte)value[i];
                }
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorPrefixRfid, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Device_GetKeyboardEmulatorprefix.Set");
                }
                // Checked only after a reply arrived; a device error throws
                // InvalidOperationException with the error code.
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorPrefixRFID.Set");
                }
            }
        }

        public override string KeyboardEmulatorSuffixRFID
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorSuffixRfid);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as an empty string rather than throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return "";
                    }
                    // Decodes all DATA bytes with Encoding.Default, as the prefix getter does.
                    return System.Text.Encoding.Default.GetString(srpCmdFrm.DATA, 0, srpCmdFrm.DATA.Length);
                }
                else
                {
                    throw new TimeoutException("KeyboardEmulator Suffix .Get");
                }
            }

            set
            {
                // Same char-to-byte narrowing as the RFID prefix setter: only the low 8 bits of
                // each character are sent.
                byte[] data = new byte[value.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)value[i];
                }
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorSuffixRfid, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Device_GetKeyboardEmulatorSuffix.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorSuffixRFID.Set");
                }
            }
        }

        public override string KeyboardEmulatorPrefix2D
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorPrefix2D);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as an empty string rather than throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return "";
                    }
                    // Decodes all DATA bytes with Encoding.Default.
                    return System.Text.Encoding.Default.GetString(srpCmdFrm.DATA, 0, srpCmdFrm.DATA.Length);
                }
                else
                {
                    throw new TimeoutException("KeyboardEmulatorPrefix 2D.Get");
                }
            }

            set
            {
                // Narrows each character to its low byte before sending; a null value throws at
                // value.Length.
                byte[] data = new byte[value.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)value[i];
                }
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorPrefix2D, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Device_GetKeyboardEmulatorprefix 2D.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorPrefix2D.Set");
                }
            }
        }

        public override string KeyboardEmulatorSuffix2D
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorSuffix2D);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as an empty string rather than throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return "";
                    }
                    // Decodes all DATA bytes with Encoding.Default.
                    return System.Text.Encoding.Default.GetString(srpCmdFrm.DATA, 0, srpCmdFrm.DATA.Length);
                }
                else
                {
                    throw new TimeoutException("KeyboardEmulator Suffix 2D .Get");
                }
            }

            set
            {
                // Narrows each character to its low byte before sending; an empty string sends an
                // empty payload.
                byte[] data = new byte[value.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)value[i];
                }
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorSuffix2D, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Device_GetKeyboardEmulatorSuffix 2D.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorSuffix2D.Set");
                }
            }
        }

        public override byte KeyboardReverseCapsLock
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorReverseCapsLock);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // ERR is not checked here. A reply is accepted only when DATA holds exactly
                    // one byte; any other length, including null DATA, is reported as
                    // TimeoutException even though a reply arrived.
                    if (srpCmdFrm.DATA != null && srpCmdFrm.DATA.Length == 1)
                    {
                        return srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new TimeoutException("KeyboardEmulatorPartial reverse caps .Get");
                    }
                }
                else
                {
                    throw new TimeoutException("KeyboardEmulator reverse caps .Get");
                }
            }

            set
            {
                // The byte is sent unchanged; no range check is made on it here.
                byte[] data = new byte[1];
                data[0] = value;
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorReverseCapsLock, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("KeyboardReverseCapsLock set error");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardReverseCapsLock.Set");
                }
            }
        }

        public override byte KeyboardEmulatorPartialEPCStart
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorPartialEPCStart);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as 0 and is checked before the length test, so an error
                    // reply never reaches the exception below.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return 0x00;
                    }
                    // Exactly one DATA byte is required; null or any other length throws
                    // TimeoutException.
                    if (srpCmdFrm.DATA != null && srpCmdFrm.DATA.Length == 1)
                    {
                        return srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new TimeoutException("KeyboardEmulatorPartialEPCStart .Get");
                    }
                }
                else
                {
                    throw new TimeoutException("KeyboardEmulator start .Get");
                }
            }

            set
            {
                // The raw byte is sent as the only payload byte, with no range check.
                byte[] data = new byte[1];
                data[0] = value;
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorPartialEPCStart, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("KeyboardEmulator start.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorPartialEPCStart.Set");
                }
            }
        }

        public override byte KeyboardEmulatorPartialEPCLenght
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorPartialEPCLenght);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as 0, checked before the length test.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return 0x00;
                    }
                    // Exactly one DATA byte is required; null or any other length throws
                    // TimeoutException.
                    if (srpCmdFrm.DATA != null && srpCmdFrm.DATA.Length == 1)
                    {
                        return srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new TimeoutException("KeyboardEmulatorPartialEPClenght .Get");
                    }
                }
                else
                {
                    throw new TimeoutException("KeyboardEmulator lenght .Get");
                }
            }

            set
            {
                // The raw byte is sent unchanged; a missing reply and a device error raise
                // different exception types.
                byte[] data = new byte[1];
                data[0] = value;
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorPartialEPCLenght, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("KeyboardEmulator length.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorPartialEPCLenght.Set");
                }
            }
        }

        public override KeyboardEmulatorEndingStrings KeyboardEmulatorEndingString
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorEndingString);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as NO_SUFFIX instead of throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return KeyboardEmulatorEndingStrings.NO_SUFFIX; // permet d'activer l'option dans bluetooth settings
                    }
                    // The first DATA byte must name a KeyboardEmulatorEndingStrings member,
                    // otherwise NotImplementedException is thrown with that byte.
                    if (Enum.IsDefined(typeof(KeyboardEmulatorEndingStrings), (int)srpCmdFrm.DATA[0]))
                    {
                        return (KeyboardEmulatorEndingStrings)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get KeyboardEmulatorEndingStrings isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on KeyboardEmulatorEndingStrings.Get");
                }
            }

            set
            {
                // Sends the enum's numeric value as one byte.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorEndingString, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on KeyboardEmulatorEndingStrings.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorEndingString.Set");
                }
            }
        }

        public override KeyboardEmulatorFormats KeyboardEmulatorFormat
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorFormat);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as ASCII_CODE19 instead of throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return KeyboardEmulatorFormats.ASCII_CODE19; // permet d'activer l'option dans bluetooth settings
                    }
                    // The first DATA byte must name a KeyboardEmulatorFormats member, otherwise
                    // NotImplementedException is thrown.
                    if (Enum.IsDefined(typeof(KeyboardEmulatorFormats), (int)srpCmdFrm.DATA[0]))
                    {
                        return (KeyboardEmulatorFormats)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get KeyboardEmulatorFormats isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on KeyboardEmulatorFormats.Get");
                }
            }

            set
            {
                // Sends the enum's numeric value as one byte.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorFormat, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on KeyboardEmulatorFormats.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorFormat.Set");
                }
            }
        }

        public override KeyboardEmulatorReadModes KeyboardEmulatorReadMode
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorReadMode);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as ALL_SIMULTANEAOUS instead of throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return KeyboardEmulatorReadModes.ALL_SIMULTANEAOUS; // permet d'activer l'option dans bluetooth settings
                    }
                    // The first DATA byte must name a KeyboardEmulatorReadModes member, otherwise
                    // NotImplementedException is thrown.
                    if (Enum.IsDefined(typeof(KeyboardEmulatorReadModes), (int)srpCmdFrm.DATA[0]))
                    {
                        return (KeyboardEmulatorReadModes)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get KeyboardEmulatorReadModes isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on KeyboardEmulatorReadModes.Get");
                }
            }

            set
            {
                // Sends the enum's numeric value as one byte.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorReadMode, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on KeyboardEmulatorReadModes.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorReadMode.Set");
                }
            }
        }

        public override KeyboardEmulatorEncodings KeyboardEmulatorEncoding
        {
            get
            {
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetKeyboardEmulatorEncoding);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    // A device error reads as HEXADECIMAL instead of throwing.
                    if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                    {
                        return KeyboardEmulatorEncodings.HEXADECIMAL; // permet d'activer l'option dans bluetooth settings
                    }
                    // The first DATA byte must name a KeyboardEmulatorEncodings member, otherwise
                    // NotImplementedException is thrown.
                    if (Enum.IsDefined(typeof(KeyboardEmulatorEncodings), (int)srpCmdFrm.DATA[0]))
                    {
                        return (KeyboardEmulatorEncodings)srpCmdFrm.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get KeyboardEmulatorEncodings isn't implemented, code data: " + srpCmdFrm.DATA[0]);
                    }

                }
                else
                {
                    throw new TimeoutException("Time Out on KeyboardEmulatorEncodings.Get");
                }
            }

            set
            {
                // Sends the enum's numeric value as one byte.
                byte[] data = new byte[1] { (byte)value };
                SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetKeyboardEmulatorEncoding, data);
                SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
                if (!this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
                {
                    throw new TimeoutException("Time Out on KeyboardEmulatorEncodings.Set");
                }
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + srpCmdFrm.ERR + " on KeyboardEmulatorEncoding.Set");
                }
            }
        }

        public override bool SetLEDColor(byte LEDID, LedColor NewColor)
        {
            // The payload is five bytes in this order: LED id, red, green, blue, brightness. The
            // LED id is not checked against the cached Leds, and the cached LedColor objects are
            // not updated.
            byte[] data = new byte[5] { LEDID , NewColor.Red, NewColor.Green, NewColor.Blue, NewColor.Brightness };
            SynchronousCommandFrame cmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetLedColorNrg, data);
            SynchronousResponseFrame rspFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(cmdFrm, ref rspFrm, 1000))
            {
                // A device error returns false rather than throwing; only a missing reply throws
                // TimeoutException.
                if(rspFrm.ERR != ErrorCode.NOERROR)
                {
                    return false;
                }
                return true;
            }
            else
            {
                throw new TimeoutException("Time Out on Region.Get");
            }
        }

        public override bool SetGPIOOutputValue(byte OuputID, IOValue NewValue)
        {
            // Two bytes: the output id, then the IOValue converted with Convert.ToByte, which
            // throws OverflowException if the enum's numeric value lies outside 0..255.
            byte[] data = new byte[2] { OuputID, Convert.ToByte(NewValue) };
            SynchronousCommandFrame cmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SetGpioValue, data);
            SynchronousResponseFrame rspFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(cmdFrm, ref rspFrm, 1000))
            {
                // A device error gives false; success gives true; no reply throws.
                if (rspFrm.ERR != ErrorCode.NOERROR)
                {
                    return false;
                }
                return true;
            }
            else
            {
                throw new TimeoutException("Time Out on GetGPIOOutputValue");
            }
        }
        
        public override IOValue GetGPIOOutputValue(byte output)
        {
            // The output id is the only payload byte.
            byte[] data = new byte[1] { output };
            SynchronousCommandFrame cmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetGpioOutputValue, data);
            SynchronousResponseFrame rspFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(cmdFrm, ref rspFrm, 1000))
            {
                // A device error reads as OFF, the same result as an output that is really off.
                if (rspFrm.ERR != ErrorCode.NOERROR)
                {
                    return IOValue.OFF;
                }
                else
                {
                    // Only 0 and 1 are mapped; any other first byte throws NotImplementedException
                    // carrying that byte.
                    if(rspFrm.DATA[0] == 0)  // 0 : Off
                    {
                        return IOValue.OFF;
                    }
                    else if(rspFrm.DATA[0] == 1)    // 1 : On
                    {
                        return IOValue.ON;
                    }
                    else
                    {
                        throw new NotImplementedException("GetGPIOOutputValue Case no implemented : " + rspFrm.DATA[0]);
                    }
                }
            }
            else
            {
                throw new TimeoutException("Time Out on GetGPIOOutputValue");
            }
        }

        public override IOValue GetGPIOInputValue(byte output)
        {
            byte[] data = new byte[1] { output };
            // Uses the input-state command, with the id as the only payload byte.
            SynchronousCommandFrame cmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetGpioInputStateChk, data);
            SynchronousResponseFrame rspFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(cmdFrm, ref rspFrm, 1000))
            {
                // A device error reads as OFF rather than throwing.
                if (rspFrm.ERR != ErrorCode.NOERROR)
                {
                    return IOValue.OFF;
                }
                else
                {
                    // The first byte is cast straight to IOValue without a range check. A byte
                    // with no matching member still yields an IOValue holding that number, and an
                    // empty DATA throws IndexOutOfRangeException.
                    return (IOValue)rspFrm.DATA[0];   // 0 : Off  1 : On
                }
            }
            else
            {
                throw new TimeoutException("Time Out on GetGPIOOutputValue");
            }
        }

        public override bool LinkButtonEvent(byte ButtonID, ButtonStateChange LinkedDelegate)
        {
            // Linear search over the cached buttons. Only the first button with the id receives
            // the delegate. False means no such button, for example before Init or for an id other
            // than 0x01 or 0x02, which Init drops.
            for (int i = 0; i < m_Buttons.Length; i++)
            {
                if (m_Buttons[i].Id == ButtonID)
                {
                    m_Buttons[i].StateChange += LinkedDelegate;
                    return true;
                }
            }
            return false;
        }

        public override bool UnlinkButtonEvent(byte ButtonID, ButtonStateChange LinkedDelegate)
        {
            // Returns true whenever a button with the id exists, whether or not the delegate had
            // been attached to it.
            for (int i = 0; i < m_Buttons.Length; i++)
            {
                if (m_Buttons[i].Id == ButtonID)
                {
                    m_Buttons[i].StateChange -= LinkedDelegate;
                    return true;
                }
            }
            return false;
        }

        public override BuzzerModes[] GetAvailableBuzzerModes()
        {
            // Asks for the list of buzzer modes the device offers; a device error gives null and
            // no reply throws TimeoutException.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAllBuzzerModes);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<BuzzerModes> buzzerModes = new List<BuzzerModes>();
                // Each ';'-separated entry contributes only its first two characters, read as hex;
                // the rest of the entry is ignored. For example "00ab;02cd;" gives the modes with
                // values 0 and 2.
                string[] buzzerMode = datasIhm.Split(';');
                foreach(string s in buzzerMode)
                {
                    if (!s.Equals(""))
                    {
                        int x = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        // A single value with no BuzzerModes member throws
                        // NotImplementedException, so the caller gets no partial list.
                        if (Enum.IsDefined(typeof(BuzzerModes), x))
                        {
                            buzzerModes.Add((BuzzerModes)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables Buzzer Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return buzzerModes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableBuzzerMode");
            }
        }

        public override BuzzerTones[] GetAvailableBuzzerTones()
        {
            // Same parsing as the buzzer-mode list: two hex characters per entry, each validated
            // against BuzzerTones.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAllBuzzerTones);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<BuzzerTones> buzzerTones = new List<BuzzerTones>();
                string[] buzzerTone = datasIhm.Split(';');
                foreach (string s in buzzerTone)
                {
                    if (!s.Equals(""))
                    {
                        int x = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        // An unknown tone value aborts the whole list with
                        // NotImplementedException.
                        if (Enum.IsDefined(typeof(BuzzerTones), x))
                        {
                            buzzerTones.Add((BuzzerTones)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables Buzzer Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return buzzerTones.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableBuzzerMode");
            }
        }

        public override VibratorModes[] GetAvailableVibratorModes()
        {
            // Same two-hex-character parsing, validated against VibratorModes; a device error
            // gives null.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAllVibratorModes);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<VibratorModes> vibratorModes = new List<VibratorModes>();
                string[] vibratorMode = datasIhm.Split(';');
                foreach (string s in vibratorMode)
                {
                    if (!s.Equals(""))
                    {
                        int x = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        // An unknown value aborts the whole list with NotImplementedException.
                        if (Enum.IsDefined(typeof(VibratorModes), x))
                        {
                            vibratorModes.Add((VibratorModes)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables Vibrator Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return vibratorModes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableVibratorMode");
            }
        }

        public override VibratorTones[] GetAvailableVibratorTones()
        {
            // Same two-hex-character parsing, validated against VibratorTones; a device error
            // gives null.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAllVibratorTones);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<VibratorTones> vibratorTones = new List<VibratorTones>();
                string[] vibratorTone = datasIhm.Split(';');
                foreach (string s in vibratorTone)
                {
                    if (!s.Equals(""))
                    {
                        int x = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        // An unknown value aborts the whole list with NotImplementedException.
                        if (Enum.IsDefined(typeof(VibratorTones), x))
                        {
                            vibratorTones.Add((VibratorTones)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables Vibrator Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return vibratorTones.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableVibratorMode");
            }
        }

        public override BarcodeButtonModes[] GetAvailableBarcodeButtonModes()
        {
            // Same two-hex-character parsing, validated against BarcodeButtonModes; a device error
            // gives null.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAllBarcodeButtonModes);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<BarcodeButtonModes> buttonModes = new List<BarcodeButtonModes>();
                string[] buttonMode = datasIhm.Split(';');
                foreach (string s in buttonMode)
                {
                    if (!s.Equals(""))
                    {
                        int x = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        // An unknown value aborts the whole list with NotImplementedException.
                        if (Enum.IsDefined(typeof(BarcodeButtonModes), x))
                        {
                            buttonModes.Add((BarcodeButtonModes)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables Barcode Button Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return buttonModes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableBarcodeButton");
            }
        }

        public override RFIDButtonModes[] GetAvailableRFIDButtonModes()
        {
            // Same two-hex-character parsing, validated against RFIDButtonModes; a device error
            // gives null.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAvailableRfidButtonModes);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<RFIDButtonModes> buttonModes = new List<RFIDButtonModes>();
                string[] buttonMode = datasIhm.Split(';');
                foreach (string s in buttonMode)
                {
                    if (!s.Equals(""))
                    {
                        int x = int.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        // An unknown value aborts the whole list with NotImplementedException.
                        if (Enum.IsDefined(typeof(RFIDButtonModes), x))
                        {
                            buttonModes.Add((RFIDButtonModes)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables RFID Button Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return buttonModes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableRFIDButtonMode");
            }
        }
        
        public override LED1Modes[] GetAvailableLED1Modes()
        {
            // Requests the LED1 mode list; a device error gives null and no reply throws.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetLED1Modes);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<LED1Modes> led1Modes = new List<LED1Modes>();
                string[] LED1Mode = datasIhm.Split(';');
                foreach (string s in LED1Mode)
                {
                    if (!s.Equals(""))
                    {
                        // Unlike the buzzer, vibrator and button lists, the two characters are
                        // parsed as decimal, so "10" gives 10 and "0A" throws FormatException.
                        int x = int.Parse(s.Substring(0, 2));
                        if (Enum.IsDefined(typeof(LED1Modes), x))
                        {
                            led1Modes.Add((LED1Modes)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables LED 1 Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return led1Modes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableLED1Mode");
            }
        }

        public override LED2Modes[] GetAvailableLED2Modes()
        {
            // Requests the LED2 mode list; a device error gives null and no reply throws.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetLED2Modes);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<LED2Modes> led2Modes = new List<LED2Modes>();
                string[] LED2Mode = datasIhm.Split(';');
                foreach (string s in LED2Mode)
                {
                    if (!s.Equals(""))
                    {
                        // Parsed as decimal, like the LED1 list, so hex letters in the first two
                        // characters throw FormatException.
                        int x = int.Parse(s.Substring(0, 2));
                        if (Enum.IsDefined(typeof(LED2Modes), x))
                        {
                            led2Modes.Add((LED2Modes)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables LED 2 Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return led2Modes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableLED2Mode");
            }
        }

        public override LED3Modes[] GetAvailableLED3Modes()
        {
            // Requests the LED3 mode list; a device error gives null and no reply throws.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetLED3Modes);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<LED3Modes> led3Modes = new List<LED3Modes>();
                string[] LED3Mode = datasIhm.Split(';');
                foreach (string s in LED3Mode)
                {
                    if (!s.Equals(""))
                    {
                        // Parsed as decimal, like the other LED lists; an undefined value throws
                        // NotImplementedException for the whole call.
                        int x = int.Parse(s.Substring(0, 2));
                        if (Enum.IsDefined(typeof(LED3Modes), x))
                        {
                            led3Modes.Add((LED3Modes)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables LED 3 Mode isn't implemented, code data: " + x);
                        }
                    }
                }
                return led3Modes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableLED3Mode");
            }
        }

        // Permet de récuperer les classes disponibles 
        public override byte[] GetAvailableClasses()
        {
            // Sends the request with no payload; a device error gives null and a missing reply
            // throws TimeoutException.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAvailableClasses);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datas = "01CLASS1;02CLASS2;03CLASS3;";
                List<byte> classIds = new List<byte>();
                string[] classes = datas.Split(';');
                foreach (string s in classes)
                {
                    if (!s.Equals(""))
                    {
                        int x = Int32.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        classIds.Add(Convert.ToByte(x));
                    }
                }
                return classIds.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableClasses");
            }
        }

        // Permet de récuperer les commandes disponibles dans une class donnée
        public override byte[] GetAvailableCommands(byte iclass)
        {
            // The class id is the single payload byte, while the frame itself is still built with
            // ClassCode.IHM.
            byte[] data = new byte[1] { iclass };
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAvailableCommands,data);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                // A device error gives null; a missing reply throws TimeoutException.
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datas = "01GETALL;02GETTWO;03SETALL;04GETNONE;05ORDER;";
                List<byte> commandIds = new List<byte>();
                string[] commands = datas.Split(';');
                foreach (string s in commands)
                {
                    if (!s.Equals(""))
                    {
                        int x = Int32.Parse(s.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        commandIds.Add(Convert.ToByte(x));
                    }
                }
                return commandIds.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableCommands");
            }
        }

        public override KeyboardEmulatorEndingStrings[] GetAvailableKeyboardEmulatorEndingStrings()
        {
            // Requests the available ending strings; a device error gives null.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAvailableKeyboardEmulatorEndingString);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<KeyboardEmulatorEndingStrings> kes = new List<KeyboardEmulatorEndingStrings>();
                string[] kess = datasIhm.Split(';');
                foreach (string s in kess)
                {
                    if (!s.Equals(""))
                    {
                        // The two characters are parsed as decimal, so "05" gives 5 and a hex
                        // letter throws FormatException.
                        int x = int.Parse(s.Substring(0, 2));
                        if (Enum.IsDefined(typeof(KeyboardEmulatorEndingStrings), x))
                        {
                            kes.Add((KeyboardEmulatorEndingStrings)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables KeyboardEmulatorEndingStrings  isn't implemented, code data: " + x);
                        }
                    }
                }
                return kes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on KeyboardEmulatorEndingStrings");
            }
        }

        public override KeyboardEmulatorFormats[] GetAvailableKeyboardEmulatorFormats()
        {
            // Requests the available formats; a device error gives null.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAvailableKeyboardEmulatorFormat);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<KeyboardEmulatorFormats> kes = new List<KeyboardEmulatorFormats>();
                string[] kess = datasIhm.Split(';');
                foreach (string s in kess)
                {
                    if (!s.Equals(""))
                    {
                        // Parsed as decimal; an undefined value throws NotImplementedException and
                        // no partial list is returned.
                        int x = int.Parse(s.Substring(0, 2));
                        if (Enum.IsDefined(typeof(KeyboardEmulatorFormats), x))
                        {
                            kes.Add((KeyboardEmulatorFormats)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables KeyboardEmulatorFormats  isn't implemented, code data: " + x);
                        }
                    }
                }
                return kes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on KeyboardEmulatorFormats");
            }
        }

        public override KeyboardEmulatorReadModes[] GetAvailableKeyboardEmulatorReadModes()
        {
            // Requests the available read modes; a device error gives null.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAvailableKeyboardEmulatorReadMode);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<KeyboardEmulatorReadModes> kes = new List<KeyboardEmulatorReadModes>();
                string[] kess = datasIhm.Split(';');
                foreach (string s in kess)
                {
                    if (!s.Equals(""))
                    {
                        // Parsed as decimal; an undefined value throws NotImplementedException and
                        // no partial list is returned.
                        int x = int.Parse(s.Substring(0, 2));
                        if (Enum.IsDefined(typeof(KeyboardEmulatorReadModes), x))
                        {
                            kes.Add((KeyboardEmulatorReadModes)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables KeyboardEmulatorReadModes  isn't implemented, code data: " + x);
                        }
                    }
                }
                return kes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on KeyboardEmulatorReadModes");
            }
        }

        public override KeyboardEmulatorEncodings[] GetAvailableKeyboardEmulatorEncodings()
        {
            // Requests the available encodings; a device error gives null.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.GetAvailableKeyboardEmulatorEncoding);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                if (srpCmdFrm.ERR != ErrorCode.NOERROR)
                {
                    return null;
                }
                string datasIhm = System.Text.Encoding.Default.GetString(srpCmdFrm.DATA);
                List<KeyboardEmulatorEncodings> kes = new List<KeyboardEmulatorEncodings>();
                string[] kess = datasIhm.Split(';');
                foreach (string s in kess)
                {
                    if (!s.Equals(""))
                    {
                        // Parsed as decimal; an undefined value throws NotImplementedException and
                        // no partial list is returned.
                        int x = int.Parse(s.Substring(0, 2));
                        if (Enum.IsDefined(typeof(KeyboardEmulatorEncodings), x))
                        {
                            kes.Add((KeyboardEmulatorEncodings)x);
                        }
                        else
                        {
                            throw new NotImplementedException("This Get Availables KeyboardEmulatorEncodings  isn't implemented, code data: " + x);
                        }
                    }
                }
                return kes.ToArray();
            }
            else
            {
                throw new TimeoutException("Time Out on KeyboardEmulatorEncodings");
            }
        }
        
        public override ErrorCode BuzzerTone(BuzzerTones Tone)
        {
            // Convert.ToByte throws OverflowException for a tone whose numeric value lies outside
            // 0..255, before anything is sent.
            byte[] tone = new byte[1] {Convert.ToByte((int)Tone)};
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.PlayBuzzerTone,tone);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                // The device's ERR is returned as a value, so a rejected tone does not throw; only
                // a missing reply does.
                return srpCmdFrm.ERR;
            }
            else
            {
                throw new TimeoutException("Time Out on BuzzerTone");
            }
        }

        public override ErrorCode VibratorTone(VibratorTones Tone)
        {
            // Same one-byte conversion as BuzzerTone, with the same overflow behaviour.
            byte[] tone = new byte[1] { Convert.ToByte((int)Tone) };
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.PlayVibratorTone, tone);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                // Returns ERR as a value; only a missing reply throws.
                return srpCmdFrm.ERR;
            }
            else
            {
                throw new TimeoutException("Time Out on VibratorTone");
            }
        }

        public override ErrorCode LoadFactorySetting()
        {
            // No payload. The outcome is the returned ERR, and the cached Buttons and Leds are
            // left as they are.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.LoadFactorySetting);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                return srpCmdFrm.ERR;
            }
            else
            {
                throw new TimeoutException("Time Out on LoadFactorySetting");
            }
        }

        public override ErrorCode SaveFactorySetting()
        {
            // No payload; the returned ERR carries the outcome, and only a missing reply throws.
            SynchronousCommandFrame scrCmdFrm = Tools.GetCommand(ClassCode.IHM, CommandCode.SaveFactorySetting);
            SynchronousResponseFrame srpCmdFrm = new SynchronousResponseFrame();
            if (this.com.SendSynchronousCommandAnWaitReply(scrCmdFrm, ref srpCmdFrm, 1000))
            {
                return srpCmdFrm.ERR;
            }
            else
            {
                throw new TimeoutException("Time Out on SaveFactorySetting");
            }
        }

        /// <summary>
        /// Called for each asynchronous frame once Init has subscribed it. Only UPDATE_GPIO frames
        /// are handled, with DATA[0] as the GPIO id and DATA[1] as the new state; any other frame
        /// is ignored.
        /// </summary>
        public void AsyncronousFrameReceivedMethode(AsynchronousFrame frame)
        {
            if (frame.AEI == AsynchronousEventInformation.UPDATE_GPIO)
            {
                // The loop does not stop at the first match, so every cached button with that id
                // is updated. A frame for an id with no button changes nothing.
                for(int i = 0; i < this.m_Buttons.Length; i++)
                {
                    if(this.m_Buttons[i].Id == frame.DATA[0]) // GPIO ID
                    {
                        // A state byte of 0x01 sets PRESSED and 0x02 sets RELEASED. Status is
                        // assigned before StatusChanged, so delegates see the new value when they
                        // run.
                        if(frame.DATA[1] == 0x01) // Value OFF
                        {
                            m_Buttons[i].Status = ButtonStatus.PRESSED;
                            this.m_Buttons[i].StatusChanged();
                        }
                        else if (frame.DATA[1] == 0x02) // Value ON
                        {
                            m_Buttons[i].Status = ButtonStatus.RELEASED;
                            this.m_Buttons[i].StatusChanged();
                        }
                        else
                        {
                            // Any other state byte throws NotImplementedException out of this
                            // handler, back into the code that raised the channel's event.
                            throw new NotImplementedException("This Button State isn't implemented :" + frame.DATA[1]);
                        }
                    }
                }
            }
        }
#pragma warning restore 1591

    }
}
