/*
 * Exposes a UHF reader's settings and tag operations over an AC_Com link, turning each property
 * access or method call into one request and reply exchange. Each such member builds a request
 * with Tools.GetCommand from ClassCode.UHF, a command code and an optional payload. It sends the
 * request through SendSynchronousCommandAnWaitReply with a fixed timeout, then decodes the reply's
 * DATA bytes or maps its ERR code. The only shared state is the link stored by Init, so Init has
 * to run first. Inventory records the device pushes on its own reach
 * AsynchronousFrameReceivedMethode through the subscription Init makes, and are re-raised as
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelvariaAPI;
using System.Timers;

namespace JalteVik
{
    /// <summary>
    /// Error handling follows three patterns. Most getters answer a device-side error with a
    /// fallback value, and setters raise InvalidOperationException for it. The tag operations hand
    /// the device error back as a ResponseError. Each member that sends a request raises
    /// TimeoutException when the link reports that no reply came within its timeout.
    /// </summary>
    public class UHFReader : AC_UHFReader
    {
        /// <summary>
        /// Link to the reader, assigned only in Init. Every request-sending member dereferences it,
        /// so calling one of them before Init fails with a NullReferenceException.
        /// </summary>
        AC_Com com;

        /// <summary>
        /// Stores the link and subscribes AsynchronousFrameReceivedMethode to its asynchronous
        /// frame event, which is the only way continuous and trigger-button inventory data reaches
        /// this object. Each call adds one more subscription to whatever link is passed.
        /// </summary>
        public override bool Init(AC_Com com)
        {
            this.com = com;
            com.AsynchronousEventInformationFrameReceived += AsynchronousFrameReceivedMethode;
            
            // Nothing about the link or the device is checked here, so true is returned
            // unconditionally.
            return true;
        }

        #region Physic layer

        /// <summary>
        /// The antenna is carried as a single byte holding the numeric value of an EpcC1G2Antenna
        /// member, in both the get and the set request.
        /// </summary>
        public override EpcC1G2Antenna Antenna
        {
            get
            {
                //Get the Command Frame use for get antenna
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2Antenna);
                // resFrame is filled in by SendSynchronousCommandAnWaitReply through the ref
                // parameter, and its ERR and DATA are only read after that call returns true.
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send the frame and wait the response, if it's False return TimeOut exception
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    // A device-side error is not raised by this getter; it reports PortALeft
                    // instead, so the caller gets the same value as for a genuine PortALeft reply.
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        return EpcC1G2Antenna.PortALeft;
                    }

                    // Only DATA[0] is used. The byte is widened to int so it is tested as a number
                    // against the enum's defined values. A code outside them raises
                    // NotImplementedException rather than being returned as an unnamed enum value.
                    if (Enum.IsDefined(typeof(EpcC1G2Antenna), (int)resFrame.DATA[0]))
                    {
                        return (EpcC1G2Antenna)resFrame.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get Antenna isn't implemented, code data: " + resFrame.DATA[0]);
                    }
                }
                else
                {
                    throw new TimeoutException("Time Out on Antenna.Get");
                }
            }
            set
            {
                //Get the Command Frame use for set antenna
                byte[] antenna = new byte[] { (byte)value };
                // The enum value is truncated to one byte. A device error surfaces as an exception
                // here, unlike in the getter, which hides it.
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2Antenna, antenna);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send the frame and wait the response, if it's False return TimeOut exception
                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on Antenna.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    // The exception message carries the ERR value, which is the only record of why
                    // the device refused the setting.
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on Antenna.Set");
                }
            }
        }

        /// <summary>
        /// Q value uses the same one-byte request and reply pattern as Antenna, with the same error
        /// handling in each direction.
        /// </summary>
        public override EpcC1G2QValue QValue
        {
            get
            {
                //Create Command
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2QValue);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        // On a device error the getter returns the enum's zero value, whether or
                        // not a member is named for it, so an error looks like a zero Q setting.
                        return default(EpcC1G2QValue);
                    }

                    if (Enum.IsDefined(typeof(EpcC1G2QValue), (int)resFrame.DATA[0]))
                    {
                        // As with Antenna, only the first reply byte matters, and it must match a
                        // defined EpcC1G2QValue member or the getter throws.
                        return (EpcC1G2QValue)resFrame.DATA[0];
                    }
                    else
                    {
                        throw new NotImplementedException("This Get QValue isn't implemented, code data: " + resFrame.DATA[0]);
                    }
                }
                else
                {
                    throw new TimeoutException("Time Out on QValue.Get");
                }
            }
            set
            {
                //Create Command
                byte[] qvalue = new byte[] { (byte)value };
                // The payload is the enum's numeric value as a single byte. Values above 255 would
                // lose their high bits in this cast.
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2QValue, qvalue);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on QValue.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on QValue.Set");
                }
            }
        }

        /// <summary>
        /// Modulation travels as one code from 1 to 24 that packs three choices. Blocks of six
        /// select LinkModulation: 1–6 FM0, 7–12 FM1, 13–18 M2, 19–24 M4. The position within a
        /// block selects Frequency with Ration, in this order: _500/_8, _640/_8, _256/_43,
        /// _320/_43, _400/_43, _160/_43. The getter, the setter and GetAvailableModulation each
        /// hold a copy of this table, and they must be changed together.
        /// </summary>
        public override EpcC1G2Modulation Modulation
        {
            get
            {
                //Create Command
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2Modulation);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send the Command and wait response
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        // On a device error the getter returns the same combination that code 1
                        // decodes to, so it cannot be told apart from a genuine code-1 reply.
                        return new EpcC1G2Modulation
                        {
                            Frequency = EpcC1G2LinkFrequency._500,
                            LinkModulation = EpcC1G2DownLinkModulation.FM0,
                            Ration = EpcC1G2DiviseRation._8
                        };
                    }
                    //Switch to extract information from byte array
                    EpcC1G2Modulation output = new EpcC1G2Modulation();
                    // Worked example: a reply DATA[0] of 17 falls in the third block (13–18), so
                    // LinkModulation is M2. It is the fifth entry of that block, so Frequency is
                    // _400 with Ration _43. Code 0 and anything above 24 reach the default branch
                    // and throw.
                    switch (resFrame.DATA[0])
                    {
                        case 1:
                            output.Frequency = EpcC1G2LinkFrequency._500;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                            output.Ration = EpcC1G2DiviseRation._8;
                            break;
                        case 2:
                            output.Frequency = EpcC1G2LinkFrequency._640;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                            output.Ration = EpcC1G2DiviseRation._8;
                            break;
                        case 3:
                            output.Frequency = EpcC1G2LinkFrequency._256;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 4:
                            output.Frequency = EpcC1G2LinkFrequency._320;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 5:
                            output.Frequency = EpcC1G2LinkFrequency._400;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 6:
                            output.Frequency = EpcC1G2LinkFrequency._160;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 7:
                            output.Frequency = EpcC1G2LinkFrequency._500;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                            output.Ration = EpcC1G2DiviseRation._8;
                            break;
                        case 8:
                            output.Frequency = EpcC1G2LinkFrequency._640;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                            output.Ration = EpcC1G2DiviseRation._8;
                            break;
                        case 9:
                            output.Frequency = EpcC1G2LinkFrequency._256;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 10:
                            output.Frequency = EpcC1G2LinkFrequency._320;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 11:
                            output.Frequency = EpcC1G2LinkFrequency._400;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 12:
                            output.Frequency = EpcC1G2LinkFrequency._160;
                            output.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 13:
                            output.Frequency = EpcC1G2LinkFrequency._500;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M2;
                            output.Ration = EpcC1G2DiviseRation._8;
                            break;
                        case 14:
                            output.Frequency = EpcC1G2LinkFrequency._640;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M2;
                            output.Ration = EpcC1G2DiviseRation._8;
                            break;
                        case 15:
                            output.Frequency = EpcC1G2LinkFrequency._256;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M2;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 16:
                            output.Frequency = EpcC1G2LinkFrequency._320;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M2;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 17:
                            output.Frequency = EpcC1G2LinkFrequency._400;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M2;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 18:
                            output.Frequency = EpcC1G2LinkFrequency._160;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M2;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 19:
                            output.Frequency = EpcC1G2LinkFrequency._500;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M4;
                            output.Ration = EpcC1G2DiviseRation._8;
                            break;
                        case 20:
                            output.Frequency = EpcC1G2LinkFrequency._640;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M4;
                            output.Ration = EpcC1G2DiviseRation._8;
                            break;
                        case 21:
                            output.Frequency = EpcC1G2LinkFrequency._256;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M4;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 22:
                            output.Frequency = EpcC1G2LinkFrequency._320;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M4;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 23:
                            output.Frequency = EpcC1G2LinkFrequency._400;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M4;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        case 24:
                            output.Frequency = EpcC1G2LinkFrequency._160;
                            output.LinkModulation = EpcC1G2DownLinkModulation.M4;
                            output.Ration = EpcC1G2DiviseRation._43;
                            break;
                        default:
                            throw new NotImplementedException("This Get GetAvailableModulation isn't implemented, code data: " + resFrame.DATA[0]);
                    }

                    // The EpcC1G2Modulation built above is returned only when the switch matched a
                    // code; every other path has already thrown.
                    return output;
                }
                else
                {
                    throw new TimeoutException("Time Out on Modulation.Get");
                }
            }
            // Encodes the three fields back into the 1–24 code by testing Ration first, then
            // LinkModulation, then Frequency. Only pairs from the table are accepted: Ration _8
            // allows only _500 and _640, and Ration _43 allows only _256, _320, _400 and _160. Any
            // other combination throws NotImplementedException before anything is sent.
            set
            {
                //Create CMD data
                byte[] mod = new byte[1];
                //Select the data to set up by the enum vector
                if (value.Ration == EpcC1G2DiviseRation._8)
                {
                    if (value.LinkModulation == EpcC1G2DownLinkModulation.FM0)
                    {
                        // Example: Ration _8, FM0 and _500 give code 1, and _640 gives 2. The FM1,
                        // M2 and M4 branches below produce the same pattern offset by 6, 12 and 18
                        // (7/8, 13/14, 19/20).
                        if (value.Frequency == EpcC1G2LinkFrequency._500)
                        {
                            mod[0] = 1;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._640)
                        {
                            mod[0] = 2;
                        }
                        else
                        {
                            // Each of these throws names the field whose value has no code under
                            // the branch already chosen. This tells the caller which part of the
                            // combination was rejected.
                            throw new NotImplementedException("This Modulation.Frequency isn't implemented : " + value.Frequency);
                        }
                    }
                    else if (value.LinkModulation == EpcC1G2DownLinkModulation.FM1)
                    {
                        if (value.Frequency == EpcC1G2LinkFrequency._500)
                        {
                            mod[0] = 7;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._640)
                        {
                            mod[0] = 8;
                        }
                        else
                        {
                            throw new NotImplementedException("This Modulation.Frequency isn't implemented : " + value.Frequency);
                        }
                    }
                    else if (value.LinkModulation == EpcC1G2DownLinkModulation.M2)
                    {
                        if (value.Frequency == EpcC1G2LinkFrequency._500)
                        {
                            mod[0] = 13;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._640)
                        {
                            mod[0] = 14;
                        }
                        else
                        {
                            throw new NotImplementedException("This Modulation.Frequency isn't implemented : " + value.Frequency);
                        }
                    }
                    else if (value.LinkModulation == EpcC1G2DownLinkModulation.M4)
                    {
                        if (value.Frequency == EpcC1G2LinkFrequency._500)
                        {
                            mod[0] = 19;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._640)
                        {
                            mod[0] = 20;
                        }
                        else
                        {
                            throw new NotImplementedException("This Modulation.Frequency isn't implemented : " + value.Frequency);
                        }
                    }
                    else
                    {
                        throw new NotImplementedException("This Modulation.LinkModulation isn't implemented : " + value.LinkModulation);
                    }
                }
                else if (value.Ration == EpcC1G2DiviseRation._43)
                {
                    // Example: Ration _43, FM0 and _320 give code 4. The FM1, M2 and M4 branches
                    // below add 6, 12 and 18 to the FM0 code of the same frequency, so M4 with
                    // _320 gives 22.
                    if (value.LinkModulation == EpcC1G2DownLinkModulation.FM0)
                    {
                        if (value.Frequency == EpcC1G2LinkFrequency._256)
                        {
                            mod[0] = 3;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._320)
                        {
                            mod[0] = 4;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._400)
                        {
                            mod[0] = 5;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._160)
                        {
                            mod[0] = 6;
                        }
                        else
                        {
                            throw new NotImplementedException("This Modulation.Frequency isn't implemented : " + value.Frequency);
                        }
                    }
                    else if (value.LinkModulation == EpcC1G2DownLinkModulation.FM1)
                    {
                        if (value.Frequency == EpcC1G2LinkFrequency._256)
                        {
                            mod[0] = 9;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._320)
                        {
                            mod[0] = 10;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._400)
                        {
                            mod[0] = 11;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._160)
                        {
                            mod[0] = 12;
                        }
                        else
                        {
                            throw new NotImplementedException("This Modulation.Frequency isn't implemented : " + value.Frequency);
                        }
                    }
                    else if (value.LinkModulation == EpcC1G2DownLinkModulation.M2)
                    {
                        if (value.Frequency == EpcC1G2LinkFrequency._256)
                        {
                            mod[0] = 15;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._320)
                        {
                            mod[0] = 16;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._400)
                        {
                            mod[0] = 17;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._160)
                        {
                            mod[0] = 18;
                        }
                        else
                        {
                            throw new NotImplementedException("This Modulation.Frequency isn't implemented : " + value.Frequency);
                        }
                    }
                    else if (value.LinkModulation == EpcC1G2DownLinkModulation.M4)
                    {
                        if (value.Frequency == EpcC1G2LinkFrequency._256)
                        {
                            mod[0] = 21;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._320)
                        {
                            mod[0] = 22;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._400)
                        {
                            mod[0] = 23;
                        }
                        else if (value.Frequency == EpcC1G2LinkFrequency._160)
                        {
                            mod[0] = 24;
                        }
                        else
                        {
                            throw new NotImplementedException("This Modulation.Frequency isn't implemented : " + value.Frequency);
                        }
                    }
                    else
                    {
                        throw new NotImplementedException("This Modulation.LinkModulation isn't implemented : " + value.LinkModulation);
                    }
                }
                else
                {
                    // Reached for any Ration other than _8 and _43, including values cast from
                    // numbers outside the enum.
                    throw new NotImplementedException("This Modulation.Ration isn't implemented : " + value.Ration);
                }
                //Create Command Frame
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2Modulation, mod);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();
                //Send Command

                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on Modulation.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on Modulation.Set");
                }
            }
        }

        /// <summary>
        /// RSSI, Counter, Ton and Toff share one pair of Misc commands. The first payload byte
        /// selects the sub-setting: 0x01 here, 0x02 Counter, 0x03 Ton, 0x04 Toff. For a set
        /// request, the bytes after the selector carry the new value.
        /// </summary>
        public override bool RSSI
        {
            get
            {
                //Create Command
                byte[] data = new byte[] { 0x01 };
                // The get request carries only the selector byte, so the reply holds just the
                // current value of that one sub-setting.
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2Misc, data);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        // A device error reads as false, the same as a reader that reports the
                        // feature as off.
                        return (false);
                    }
                    // The reply is a flag byte: 0x00 means off and 0x01 means on. Any other value
                    // throws instead of being taken as true.
                    switch (resFrame.DATA[0])
                    {
                        case 0x00:
                            return false;
                        case 0x01:
                            return true;
                        default:
                            throw new NotImplementedException("This Get Target isn't implemented, code data: " + resFrame.DATA[0]);
                    }
                }
                else
                {
                    throw new TimeoutException("Time Out on RSSI.Get");
                }
            }
            set
            {
                //set the byte array of the command
                byte[] data = new byte[2];
                // The request is two bytes, the 0x01 selector followed by 0x01 to enable or 0x00
                // to disable.
                data[0] = 0x01;
                if (value)
                {
                    data[1] = 0x01;
                }
                else
                {
                    data[1] = 0x00;
                }
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2Misc, data);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on RSSI.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on RSSI.Set");
                }
            }
        }

        /// <summary>
        /// Counter uses the same flag encoding and error handling as RSSI, with selector 0x02 in
        /// both the get and the set request.
        /// </summary>
        public override bool Counter
        {
            get
            {
                //Create Command
                byte[] data = new byte[] { 0x02 };
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2Misc, data);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        return (false);
                    }
                    switch (resFrame.DATA[0])
                    {
                        case 0x00:
                            return false;
                        case 0x01:
                            return true;
                        default:
                            throw new NotImplementedException("This Get Target isn't implemented, code data: " + resFrame.DATA[0]);
                    }
                }
                else
                {
                    throw new TimeoutException("Time Out on Counter.Get");
                }
            }
            set
            {
                //Create Command
                byte[] data = new byte[2];
                // Selector 0x02 must stay first; the flag follows in the second byte, exactly as
                // in the RSSI setter.
                data[0] = 0x02;
                if (value)
                {
                    data[1] = 0x01;
                }
                else
                {
                    data[1] = 0x00;
                }
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2Misc, data);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on Counter.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on Counter.Set");
                }
            }
        }

        /// <summary>
        /// Ton is a 32-bit unsigned value carried as four big-endian bytes after the 0x03 selector.
        /// </summary>
        public override uint Ton
        {
            get
            {
                //Create Command
                byte[] data = new byte[] { 0x03 };
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2Misc, data);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        // A device error reads as 0, which is also a valid setting, so the two
                        // cannot be told apart from the return value.
                        return 0;
                    }
                    // The reply array is reversed in place and then read from index 0, which gives
                    // the big-endian value only when DATA holds exactly four bytes. Example: DATA
                    // 00 00 03 E8 becomes E8 03 00 00 and reads as 1000. On a big-endian host the
                    // bytes are read as they arrived.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(resFrame.DATA); //Little indian
                    }
                    return (BitConverter.ToUInt32(resFrame.DATA, 0)); //Endian type
                }
                else
                {
                    throw new TimeoutException("Time Out on Ton.Get");
                }
            }
            set
            {
                //Create Command
                byte[] data = new byte[] {0x03};
                // BitConverter gives host order, and the reversal that follows is unconditional;
                // on a little-endian host this yields big-endian bytes. Example: 1000 becomes 00
                // 00 03 E8, which follows the 0x03 selector in the request.
                byte[] dat = BitConverter.GetBytes(value);
                Array.Reverse(dat); //Little indian
                byte[] complete = Tools.FuseByteArray(data, dat);
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2Misc, complete);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on Ton.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on Ton.Set");
                }
            }
        }

        /// <summary>
        /// Toff has the same layout, byte order and error handling as Ton, but uses selector 0x04.
        /// </summary>
        public override uint Toff
        {
            get
            {
                //Create Command
                byte[] data = new byte[] { 0x04 };
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2Misc, data);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        return 0;
                    }
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(resFrame.DATA); //Little indian
                    }
                    // As in the Ton getter, DATA must be exactly four bytes, because the whole
                    // array is reversed before the first four are read.
                    return (BitConverter.ToUInt32(resFrame.DATA, 0)); //Endian type
                }
                else
                {
                    throw new TimeoutException("Time Out on Toff.Get");
                }
            }
            set
            {
                //Create Command
                byte[] data = new byte[] { 0x04 };
                // The value is sent as four big-endian bytes after selector 0x04. Example: 250
                // becomes 00 00 00 FA.
                byte[] dat = BitConverter.GetBytes(value);
                Array.Reverse(dat); //Little indian
                byte[] complete = Tools.FuseByteArray(data, dat);
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2Misc, complete);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on Toff.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on Toff.Set");
                }
            }
        }

        /// <summary>
        /// RF power travels as a single unsigned byte in both directions, so only 0–255 can be
        /// represented. GetRFPowerRange reports the min, max and step the device gives for it.
        /// </summary>
        public override uint RFPower
        {
            get
            {
                //Create Command
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2RFPower);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        // A device error reads as power 0 instead of an exception.
                        return 0;
                    }
                    else
                    {
                        // The single byte is widened to uint, so the getter never returns more
                        // than 255.
                        return resFrame.DATA[0];
                    }
                }
                else
                {
                    throw new TimeoutException("Time Out on RFPower.Get");
                }
            }
            set
            {
                // On a little-endian host GetBytes puts the least significant byte first, so
                // element 0 is the low byte and only that byte is sent. Example: 30 goes out as
                // 0x1E, while 300 (0x012C) would go out as 0x2C, that is 44.
                byte[] value_bytes = BitConverter.GetBytes(value);
                byte[] payload = new byte[] { value_bytes[0] };

                //Create Command
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2RFPower, payload);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on RFPower.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on RFPower.Set");
                }
            }
        }

        /// <summary>
        /// The hop table is a run of 32-bit unsigned entries, four big-endian bytes each, with no
        /// count prefix in either direction. The entry count follows from the byte length.
        /// </summary>
        public override uint[] HopeTable
        {
            get
            {
                //Create Command
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2Frequency);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    if (resFrame.ERR != ErrorCode.NOERROR)
                    {
                        // A device error gives null rather than an empty table, so callers must
                        // check for null before using the result.
                        return null;
                    }
                    else
                    {
                        // The entry count is DATA.Length / 4, and the loop reads four bytes per
                        // step. A reply whose length is not a multiple of four therefore raises
                        // IndexOutOfRangeException on the last partial group. Example: DATA 00 00
                        // 01 02 00 00 00 05 gives { 258, 5 }.
                        uint[] table = new uint[resFrame.DATA.Length / sizeof(uint)];

                        for (int i = 0; i < resFrame.DATA.Length; i += sizeof(uint))
                        {
                            byte[] tmp = new byte[] { resFrame.DATA[i], resFrame.DATA[i + 1], resFrame.DATA[i + 2], resFrame.DATA[i + 3] };
                            // This reversal is unconditional, which matches the unconditional
                            // reversal in the setter.
                            Array.Reverse(tmp); //Reverse for little indian because it's a uint
                            table[i / sizeof(uint)] = BitConverter.ToUInt32(tmp, 0);
                        }

                        return table;
                    }
                }
                else
                {
                    throw new TimeoutException("Time Out on HopeTable.Get");
                }
            }
            set
            {
                // An empty value array never enters the loop and sends an empty payload. A null
                // value throws NullReferenceException on value.Length before anything is sent.
                byte[] hopdata = new byte[0];
                for (int i = 0; i < value.Length; i++)
                {
                    // Example: an entry of 258 is serialized as 00 00 01 02 after reversal and
                    // joined onto hopdata through Tools.FuseByteArray, in table order.
                    byte[] uint_bytes = BitConverter.GetBytes(value[i]);
                    Array.Reverse(uint_bytes); //Big endian, comme le getter
                    hopdata = Tools.FuseByteArray(hopdata, uint_bytes);
                }
                //Create Command
                SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SetEpcC1G2Frequency, hopdata);
                SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

                //Send command with 1000ms time out
                if (!com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
                {
                    throw new TimeoutException("Time Out on HopeTable.Set");
                }
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    throw new InvalidOperationException("Error " + resFrame.ERR + " on HopeTable.Set");
                }
            }
        }

        /// <summary>
        /// The reply is text decoded with Encoding.Default, with codes separated by ';'. Each
        /// non-empty entry contributes its first two characters, parsed as hexadecimal and checked
        /// against EpcC1G2InventoryParameter. Example: 01;0A; splits into 01, 0A and a trailing
        /// empty entry that is skipped, giving codes 1 and 10. Null is returned only when the reply
        /// carries a device error.
        /// </summary>
        public override EpcC1G2InventoryParameter[] GetAvailableInventoryParameter()
        {
            //Create Command
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2InventoryParams);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                //Check the return state to check if the return data is valid or not
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    //Get string from bytes
                    string parameterStr = Encoding.Default.GetString(resFrame.DATA);
                    List<EpcC1G2InventoryParameter> available = new List<EpcC1G2InventoryParameter>();
                    // Splitting on ';' gives an empty last element when the text ends with a
                    // separator, which is why empty entries are skipped below.
                    string[] strPara = parameterStr.Split(';');

                    //Extract every int value for create enum chain
                    foreach (string current in strPara)
                    {
                        if (current.Equals(""))
                        {
                            continue;
                        }
                        // Characters after the first two are ignored. An entry shorter than two
                        // characters makes Substring throw ArgumentOutOfRangeException, and
                        // non-hex characters make Int32.Parse throw FormatException.
                        int value = Int32.Parse(current.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        if (Enum.IsDefined(typeof(EpcC1G2InventoryParameter), value))
                        {
                            available.Add((EpcC1G2InventoryParameter)value);
                        }
                        else
                        {
                            // An undefined code aborts the whole list instead of being skipped, so
                            // one unknown entry means no result at all.
                            throw new NotImplementedException("This GetAvailableInventoryParameter isn't implemented, code data: " + value);
                        }
                    }
                    //Returns the structure thus created
                    return available.ToArray();
                }
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableInventoryParameter");
            }
            //Case error
            return null;
        }

        /// <summary>
        /// Uses the same ';'-separated hexadecimal text format as GetAvailableInventoryParameter,
        /// checked against EpcC1G2Antenna. The result is null on a device error and
        /// NotImplementedException for an undefined code.
        /// </summary>
        public override EpcC1G2Antenna[] GetAvailableAntenna()
        {
            //Create Command
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetAvailableEpcC1G2Antenna);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                //Check the return state to check if the return data is valid or not
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    //Get string from bytes
                    string parameterStr = Encoding.Default.GetString(resFrame.DATA);
                    List<EpcC1G2Antenna> available = new List<EpcC1G2Antenna>();
                    string[] strPara = parameterStr.Split(';');

                    //Extract every int value for create enum chain
                    foreach (string current in strPara)
                    {
                        if (current.Equals(""))
                        {
                            continue;
                        }
                        // Example: an entry of 0B parses as 11, which must be a defined
                        // EpcC1G2Antenna value or the call throws.
                        int value = Int32.Parse(current.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        if (Enum.IsDefined(typeof(EpcC1G2Antenna), value))
                        {
                            available.Add((EpcC1G2Antenna)value);
                        }
                        else
                        {
                            throw new NotImplementedException("This GetAvailableAntenna isn't implemented, code data: " + value);
                        }
                    }
                    //Returns the structure thus created
                    return available.ToArray();
                }
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableAntenna");
            }
            //Case error
            return null;
        }

        /// <summary>
        /// Parses the same hexadecimal list, but each code is decoded with the 1–24 table used by
        /// the Modulation getter. Example: 01;13; yields code 1 and code 19 (hex 13), that is
        /// FM0/_500/_8 and M4/_500/_8.
        /// </summary>
        public override EpcC1G2Modulation[] GetAvailableModulation()
        {
            //Create Command
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2AvailableModulations);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                //Check the return state to check if the return data is valid or not
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    //Get string from bytes
                    string parameterStr = Encoding.Default.GetString(resFrame.DATA);
                    List<EpcC1G2Modulation> available = new List<EpcC1G2Modulation>();
                    string[] strPara = parameterStr.Split(';');

                    //Extract every int value for create enum chain
                    foreach (string current in strPara)
                    {
                        if (current.Equals(""))
                        {
                            continue;
                        }
                        // Because this parse is hexadecimal, a device entry of 10 is code 16 (M2,
                        // _320, _43), not code 10.
                        int value = Int32.Parse(current.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        //Switch to extract informations from int
                        EpcC1G2Modulation modulation = new EpcC1G2Modulation();
                        switch (value)
                        {
                            case 1:
                                modulation.Frequency = EpcC1G2LinkFrequency._500;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                                modulation.Ration = EpcC1G2DiviseRation._8;
                                available.Add(modulation);
                                break;
                            case 2:
                                modulation.Frequency = EpcC1G2LinkFrequency._640;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                                modulation.Ration = EpcC1G2DiviseRation._8;
                                available.Add(modulation);
                                break;
                            case 3:
                                modulation.Frequency = EpcC1G2LinkFrequency._256;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 4:
                                modulation.Frequency = EpcC1G2LinkFrequency._320;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 5:
                                modulation.Frequency = EpcC1G2LinkFrequency._400;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 6:
                                modulation.Frequency = EpcC1G2LinkFrequency._160;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM0;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 7:
                                modulation.Frequency = EpcC1G2LinkFrequency._500;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                                modulation.Ration = EpcC1G2DiviseRation._8;
                                available.Add(modulation);
                                break;
                            case 8:
                                modulation.Frequency = EpcC1G2LinkFrequency._640;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                                modulation.Ration = EpcC1G2DiviseRation._8;
                                available.Add(modulation);
                                break;
                            case 9:
                                modulation.Frequency = EpcC1G2LinkFrequency._256;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 10:
                                modulation.Frequency = EpcC1G2LinkFrequency._320;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 11:
                                modulation.Frequency = EpcC1G2LinkFrequency._400;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 12:
                                modulation.Frequency = EpcC1G2LinkFrequency._160;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.FM1;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 13:
                                modulation.Frequency = EpcC1G2LinkFrequency._500;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M2;
                                modulation.Ration = EpcC1G2DiviseRation._8;
                                available.Add(modulation);
                                break;
                            case 14:
                                modulation.Frequency = EpcC1G2LinkFrequency._640;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M2;
                                modulation.Ration = EpcC1G2DiviseRation._8;
                                available.Add(modulation);
                                break;
                            case 15:
                                modulation.Frequency = EpcC1G2LinkFrequency._256;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M2;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 16:
                                modulation.Frequency = EpcC1G2LinkFrequency._320;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M2;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 17:
                                modulation.Frequency = EpcC1G2LinkFrequency._400;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M2;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 18:
                                modulation.Frequency = EpcC1G2LinkFrequency._160;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M2;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 19:
                                modulation.Frequency = EpcC1G2LinkFrequency._500;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M4;
                                modulation.Ration = EpcC1G2DiviseRation._8;
                                available.Add(modulation);
                                break;
                            case 20:
                                modulation.Frequency = EpcC1G2LinkFrequency._640;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M4;
                                modulation.Ration = EpcC1G2DiviseRation._8;
                                available.Add(modulation);
                                break;
                            case 21:
                                modulation.Frequency = EpcC1G2LinkFrequency._256;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M4;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 22:
                                modulation.Frequency = EpcC1G2LinkFrequency._320;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M4;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 23:
                                modulation.Frequency = EpcC1G2LinkFrequency._400;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M4;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            case 24:
                                modulation.Frequency = EpcC1G2LinkFrequency._160;
                                modulation.LinkModulation = EpcC1G2DownLinkModulation.M4;
                                modulation.Ration = EpcC1G2DiviseRation._43;
                                available.Add(modulation);
                                break;
                            default:
                                // Code 0, or any code above 24, ends the whole call with an
                                // exception, even if earlier entries decoded.
                                throw new NotImplementedException("This GetAvailableModulation isn't implemented, code data: " + value);
                        }
                    }
                    //Returns the structure thus created
                    return available.ToArray();

                }
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableModulation");
            }
            //Case error
            return null;
        }

        /// <summary>
        /// Same list format as the other readers, but each entry's first two characters are parsed
        /// with NumberStyles.Integer, that is as decimal. An entry of 10 gives QValue 10, not 16,
        /// and an entry such as 0A makes Int32.Parse throw FormatException.
        /// </summary>
        public override EpcC1G2QValue[] GetAvailableQValue()
        {
            //Create Command
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2AvailableQs);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                //Check the return state to check if the return data is valid or not
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    //Get string from bytes
                    string parameterStr = Encoding.Default.GetString(resFrame.DATA);
                    List<EpcC1G2QValue> available = new List<EpcC1G2QValue>();
                    string[] strPara = parameterStr.Split(';');
                    //Extract every int value for create enum chain
                    foreach (string current in strPara)
                    {
                        if (current.Equals(""))
                        {
                            continue;
                        }
                        // Only two characters are read, so a decimal Q value of three digits would
                        // be cut to its first two.
                        int value = Int32.Parse(current.Substring(0, 2), System.Globalization.NumberStyles.Integer);
                        if (Enum.IsDefined(typeof(EpcC1G2QValue), value))
                        {
                            available.Add((EpcC1G2QValue)value);
                        }
                        else
                        {
                            throw new NotImplementedException("This GetAvailableQValue isn't implemented, code data: " + value);
                        }
                    }
                    //Returns the structure thus created
                    return available.ToArray();
                }
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableQValue");
            }
            //Case error
            return null;
        }

        /// <summary>
        /// Reads three bytes as min, max and step, each in the same single-byte unit the RFPower
        /// property uses.
        /// </summary>
        public override RFPowerRange GetRFPowerRange()
        {
            //Create Command
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.GetEpcC1G2RFPowerRange);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                RFPowerRange output = new RFPowerRange();

                // On a device error all three fields are zero instead of an exception being
                // raised, so callers must check for a zero range.
                if (resFrame.ERR != ErrorCode.NOERROR)
                {
                    output.min = 0x00;
                    output.max = 0x00;
                    output.step = 0x00;
                }
                else
                {
                    // The reply must hold at least three bytes; a shorter DATA raises
                    // IndexOutOfRangeException here.
                    output.min = resFrame.DATA[0];
                    output.max = resFrame.DATA[1];
                    output.step = resFrame.DATA[2];
                }
                return output;
            }
            else
            {
                throw new TimeoutException("Time Out on GetAvailableTarget");
            }
        }
        #endregion

        #region Operation layer

        #region Memory

        /// <summary>
        /// Kill the tag selected with epc and the KillPassword.
        /// </summary>
        /// <param name="EPC"></param>
        /// <param name="KillPassword"></param>
        /// <returns></returns>
        public override ResponseError Kill(byte[] EPC, uint KillPassword)
        {
            //Create CMD data
            byte[] KillPWord_payload = BitConverter.GetBytes(KillPassword);
            // The tag operations share one payload prefix. First comes the password in
            // BitConverter host order, least significant byte first on a little-endian machine.
            // Next is the EPC length in bits as a big-endian 16-bit value, then the EPC bytes.
            // Example: a 12-byte EPC gives 96 bits, 0x0060, sent as 00 60.
            byte[] lenBit_payload = BitConverter.GetBytes((ushort)(EPC.Length*8));
            Array.Reverse(lenBit_payload);
            byte[] payload = Tools.FuseByteArray(KillPWord_payload, lenBit_payload);
            // After the EPC, the kill request carries nothing more; the tag is selected only by
            // its EPC.
            payload = Tools.FuseByteArray(payload, EPC);
            //Create Command frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.KillMemory, payload);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                // Every tag operation maps errors the same way. NOERROR becomes NoError, and any
                // other ERR whose number is also defined in ResponseError is returned as that
                // member. An ERR with no matching member throws NotImplementedException. The
                // mapping is purely numeric, so the two enums must keep matching values.
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    return ResponseError.NoError;
                }
                else if (Enum.IsDefined(typeof(ResponseError), (int)resFrame.ERR))
                {
                    return (ResponseError)resFrame.ERR;
                }
                else
                {
                    throw new NotImplementedException("KillMemory : Error Case Not IMPLEMENTED");
                }
            }
            else
            {
                throw new TimeoutException("Time Out on Kill");
            }
        }

        /// <summary>
        /// Lock the tag selected with epc and the detail paramenter return by LMA get from epc.
        /// </summary>
        /// <param name="EPC">The EPC Id of the tag</param>
        /// <param name="LMA">The Lock mask action use for lock tag</param>
        /// <param name="AccessPassword"></param>
        /// <returns></returns>
        public override ResponseError LockMemory(byte[] EPC, byte[] LMA, uint AccessPassword)
        {
            //Create CMD data
            byte[] AccesPWord_payload = BitConverter.GetBytes(AccessPassword);
            // Uses the same password, bit-length and EPC prefix as Kill, followed by the LMA bytes
            // exactly as the caller supplies them. No length or content check is made on LMA here.
            byte[] lenBit_payload = BitConverter.GetBytes((ushort)(EPC.Length*8));
            Array.Reverse(lenBit_payload);
            byte[] payload = Tools.FuseByteArray(AccesPWord_payload, lenBit_payload);
            payload = Tools.FuseByteArray(payload, EPC);
            payload = Tools.FuseByteArray(payload, LMA);
            //Create Command Frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.LockMemory, payload);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    return ResponseError.NoError;
                }
                else if (Enum.IsDefined(typeof(ResponseError), (int)resFrame.ERR))
                {
                    return (ResponseError)resFrame.ERR;
                }
                else
                {
                    throw new NotImplementedException("LockMemory : Error Case Not IMPLEMENTED");
                }
            }
            else
            {
                throw new TimeoutException("Time Out on LockMemory");
            }
        }

        /// <summary>
        /// PermaLock the tag selected with epc and the detail paramenter return by LMA get from epc.
        /// </summary>
        /// <param name="EPC">The EPC Id of the tag</param>
        /// <param name="readlock">Permanent or Interchangeable Lock</param>
        /// <param name="Bank">Bank to permalock</param>
        /// <param name="AccessPassword"></param>
        /// <param name="MaskStartAddess">Begin to apply permalock</param>
        /// <param name="MaskRange">size to lock</param>
        /// <param name="MaskValue">What is to apply</param>
        /// <returns></returns>
        public override ResponseError PermalockMemory(byte[] EPC, byte readlock, EpcC1G2Bank Bank, uint AccessPassword, ushort MaskStartAddess, byte MaskRange, ushort MaskValue)
        {
            //Create CMD data
            byte[] AccesPWord_payload = BitConverter.GetBytes(AccessPassword);
            // After the common prefix come one byte each for action, readlock and bank. Then
            // follow the mask start as big-endian 16 bits, one mask range byte, and the mask value
            // as big-endian 16 bits.
            byte[] lenBit_payload = BitConverter.GetBytes((ushort)(EPC.Length*8));
            Array.Reverse(lenBit_payload);
            // A new one-byte array is zero-filled, so the action byte sent is always 0x00.
            byte[] Action_payload = new byte[1];
            byte[] Priority_payload = new byte[] { readlock };
            byte[] Bank_payload = new byte[] { (byte)Bank };
            // Example: a MaskStartAddess of 2 is sent as 00 02 after the reversal below, on a
            // little-endian host.
            byte[] Start_payload = BitConverter.GetBytes(MaskStartAddess);
            Array.Reverse(Start_payload);
            byte[] Range_payload = new byte[] { MaskRange };
            // Example: a MaskValue of 0xFF00 is sent as FF 00 after reversal, on a little-endian
            // host.
            byte[] Value_payload = BitConverter.GetBytes(MaskValue);
            Array.Reverse(Value_payload);
            byte[] payload = Tools.FuseByteArray(AccesPWord_payload, lenBit_payload);
            payload = Tools.FuseByteArray(payload, EPC);
            payload = Tools.FuseByteArray(payload, Action_payload);
            payload = Tools.FuseByteArray(payload, Priority_payload);
            payload = Tools.FuseByteArray(payload, Bank_payload);
            payload = Tools.FuseByteArray(payload, Start_payload);
            payload = Tools.FuseByteArray(payload, Range_payload);
            payload = Tools.FuseByteArray(payload, Value_payload);

            //Create Command Frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.PermaLockMemory, payload);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    return ResponseError.NoError;
                }
                else if (Enum.IsDefined(typeof(ResponseError), (int)resFrame.ERR))
                {
                    return (ResponseError)resFrame.ERR;
                }
                else
                {
                    throw new NotImplementedException("PermaLockMemory : Error Case Not IMPLEMENTED");
                }
            }
            else
            {
                throw new TimeoutException("Time Out on PermaLockMemory");
            }
        }

        /// <summary>
        /// Read a value from a tag. 
        /// </summary>
        /// <param name="EPC">The EPC Id of the tag</param>
        /// <param name="Bank">The Bank to read</param>
        /// <param name="AccessPassword"></param>
        /// <param name="StartAddress">Address where to start the reading</param>
        /// <param name="NumberOfWord">Number of word to read</param>
        /// <param name="ReadMemoryValue">Byte return by the reader</param>
        /// <returns>Return the memory Read</returns>
        public override ResponseError ReadMemory(byte[] EPC, EpcC1G2Bank Bank, uint AccessPassword, ushort StartAddress, byte NumberOfWord, ref byte[] ReadMemoryValue)
        {
            //Create CMD data
            byte[] AccesPWord_payload = BitConverter.GetBytes(AccessPassword);
            // The read request carries the common prefix, then the bank code byte, the start
            // address as big-endian 16 bits, and the word count as one byte. At most 255 words can
            // therefore be asked for in one call.
            byte[] lenBit_payload = BitConverter.GetBytes((ushort)(EPC.Length * 8));
            Array.Reverse(lenBit_payload);
            byte[] bank_payload = new byte[] { (byte)Bank };
            byte[] start_payload = BitConverter.GetBytes(StartAddress);
            Array.Reverse(start_payload);
            byte[] nbWord_payload = new byte[] { NumberOfWord };
            byte[] payload = Tools.FuseByteArray(AccesPWord_payload, lenBit_payload);
            payload = Tools.FuseByteArray(payload, EPC);
            payload = Tools.FuseByteArray(payload, bank_payload);
            payload = Tools.FuseByteArray(payload, start_payload);
            payload = Tools.FuseByteArray(payload, nbWord_payload);
            //Create Command frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.ReadMemory, payload);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 5000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 5000))
            {
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    // ReadMemoryValue is replaced only on success, with the reply's DATA array
                    // itself. On a device error or a timeout the caller's array is left as it was.
                    ReadMemoryValue = resFrame.DATA;
                    return ResponseError.NoError;
                }
                else if (Enum.IsDefined(typeof(ResponseError), (int)resFrame.ERR))
                {
                    // An error reply still returns normally through the shared numeric mapping, so
                    // callers must check the result before using ReadMemoryValue.
                    return (ResponseError)resFrame.ERR;
                }
                else
                {
                    throw new NotImplementedException("ReadMemory : Error Case Not IMPLEMENTED");
                }
            }
            else
            {
                throw new TimeoutException("Time Out on ReadMemory");
            }
        }

        /// <summary>
        /// Writes DataToWrite into a bank after the same addressing prefix as ReadMemory, with a
        /// 2000 ms timeout and the same error mapping.
        /// </summary>
        public override ResponseError WriteMemory(byte[] EPC, EpcC1G2Bank Bank, uint AccessPassword, ushort StartAddress, byte[] DataToWrite)
        {
            //Create CMD data
            byte[] AccesPWord_payload = BitConverter.GetBytes(AccessPassword);
            byte[] lenBit_payload = BitConverter.GetBytes((ushort)(EPC.Length * 8));
            Array.Reverse(lenBit_payload);
            byte[] bank_payload = new byte[] { (byte)Bank };
            byte[] start_payload = BitConverter.GetBytes(StartAddress);
            Array.Reverse(start_payload);
            // The word count is the byte length halved with integer division, while all of
            // DataToWrite is appended after it. Example: 6 bytes give a count of 3, and 5 bytes
            // give 2 with five data bytes following. The byte cast keeps only the low eight bits,
            // so 512 bytes give a count of 0.
            byte[] nbWord_payload = new byte[] { (byte)(DataToWrite.Length/2) };
            byte[] payload = Tools.FuseByteArray(AccesPWord_payload, lenBit_payload);
            payload = Tools.FuseByteArray(payload, EPC);
            payload = Tools.FuseByteArray(payload, bank_payload);
            payload = Tools.FuseByteArray(payload, start_payload);
            payload = Tools.FuseByteArray(payload, nbWord_payload);
            payload = Tools.FuseByteArray(payload, DataToWrite);
            //Create Command Frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.WriteMemory, payload);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 2000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 2000))
            {
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    return ResponseError.NoError;
                }
                else if (Enum.IsDefined(typeof(ResponseError), (int)resFrame.ERR))
                {
                    return (ResponseError)resFrame.ERR;
                }
                else
                {
                    throw new NotImplementedException("WriteMemory : Error Case Not IMPLEMENTED");
                }
            }
            else
            {
                throw new TimeoutException("Time Out on WriteMemory");
            }
        }


        #endregion Memory

        #region Inventory

        /// <summary>
        /// Runs one inventory round with a 4000 ms timeout and returns the tags seen. It returns
        /// null both when the device reports an error and when the reply holds no complete record,
        /// so callers cannot tell those apart.
        /// </summary>
        public override EpcC1G2InventoryResult[] SingleInventory()
        {
            //Create Command frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.SingleEpcInventory);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 4000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 4000))
            {
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    //Read Byte array data
                    List<EpcC1G2InventoryResult> output = new List<EpcC1G2InventoryResult>();
                    EpcC1G2InventoryResult tmp = new EpcC1G2InventoryResult();
                    int i = 0;
                    // Each record is laid out as Counter (1 byte), RSSI (1 signed byte), EPC
                    // length (2 bytes, big-endian) and then that many EPC bytes. i advances by 4
                    // plus the length to reach the next record. Example: 01 C8 00 02 AB CD is one
                    // record with Counter 1, RSSI -56, length 2 and EPC AB CD; i becomes 6 and the
                    // loop ends.
                    while (i < resFrame.DATA.Length)
                    {
                        // A record is only started when at least six bytes remain, the four header
                        // bytes plus two more, and any shorter tail is dropped. The EPC copy is
                        // not bounded by DATA.Length, so a length field larger than the bytes left
                        // raises IndexOutOfRangeException.
                        if(resFrame.DATA.Length <= 5 + i)// If the end of the data is less to the data needed but not zero.
                        {
                            break;
                        }
                        tmp.Counter = resFrame.DATA[i];
                        tmp.RSSI = (sbyte)resFrame.DATA[1 + i];
                        // The length is assembled by hand as high byte then low byte, so it reads
                        // as big-endian whatever the host byte order.
                        tmp.EpcLength = (ushort)((resFrame.DATA[2 + i] << 8) | (resFrame.DATA[3 + i]));
                        tmp.EcpCode = new byte[tmp.EpcLength];
                        for (int u = 0; u < tmp.EpcLength; u++)
                        {
                            tmp.EcpCode[u] = resFrame.DATA[4 + i + u];
                        }
                        output.Add(tmp);
                        i += 4 + tmp.EpcLength;
                    }

                    // An error-free reply with no complete record is reported as null rather than
                    // as an empty array.
                    if (output.Count == 0)
                    {
                        return null;
                    }

                    //Return all result with good data
                    return output.ToArray();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                throw new TimeoutException("Time Out on SingleInventory");
            }
        }

        /// <summary>
        /// Starts continuous inventory. The results arrive later as asynchronous frames, handled by
        /// AsynchronousFrameReceivedMethode and raised through AsynchronousContinuousInventory, not
        /// through this return value.
        /// </summary>
        public override ResponseError StartCoutinuousInventory()
        {
            //Create Command frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.StartEpcC1G2ConInventory);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                // ERR is cast to ResponseError directly, with no IsDefined test, so an ERR with no
                // matching member comes back as a plain number instead of an exception.
                return (ResponseError)resFrame.ERR;
            }
            else
            {
                throw new TimeoutException("Time Out on StartContinuousInventory");
            }
        }

        /// <summary>
        /// Mirrors StartCoutinuousInventory, using the stop command, the same 1000 ms timeout and
        /// the same direct cast of ERR.
        /// </summary>
        public override ResponseError StopCoutinuousInventory()
        {
            //Create Command frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.StopEpcC1G2ConInventory);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                return (ResponseError)resFrame.ERR;
            }
            else
            {
                throw new TimeoutException("Time Out on StopContinousInventory");
            }
        }

        /// <summary>
        /// Raised from AsynchronousFrameReceivedMethode with all records decoded from one
        /// continuous-inventory frame; trigger-button frames go to AsynchronousButtonInventory
        /// instead.
        /// </summary>
        public override event AsynchronousInventoryDelegate AsynchronousContinuousInventory;
        public override event AsynchronousInventoryDelegate AsynchronousButtonInventory;

        /// <summary>
        /// Handles every frame the link reports asynchronously, but acts only on trigger-button and
        /// continuous-inventory events and ignores other AEI values. Records use the same layout as
        /// the SingleInventory reply. A small state machine decodes them, with sec naming the field
        /// expected next, so one frame can carry several tags.
        /// </summary>
        public void AsynchronousFrameReceivedMethode(AsynchronousFrame frame) //UHF Reader type
        {
            if (frame.AEI == AsynchronousEventInformation.EventWhenPressTriggerButton
                || frame.AEI == AsynchronousEventInformation.EventWhenContinuousEpcC1G2Inventory)
            {
                //Read Byte array data
                List<EpcC1G2InventoryResult> output = new List<EpcC1G2InventoryResult>();
                EpcC1G2InventoryResult tmp = new EpcC1G2InventoryResult();
                int sec = 0;
                int u = 0;
                while (u < frame.DATA.Length)
                {
                    // sec cycles 0, 1, 2, 3 and back to 0, for Counter, RSSI, the two-byte EPC
                    // length and the EPC bytes, while u moves past each field. Example: 02 D0 00
                    // 03 11 22 33 yields Counter 2, RSSI -48, length 3 and EPC 11 22 33, with u
                    // ending at 7.
                    switch (sec)
                    {
                        case 0:
                            // A new result object is made at the start of each record, so each
                            // entry added to output is a separate object.
                            tmp = new EpcC1G2InventoryResult();
                            tmp.Counter = frame.DATA[u];
                            sec++;
                            u++;
                            break;
                        case 1:
                            tmp.RSSI = (sbyte)frame.DATA[u];
                            sec++;
                            u++;
                            break;
                        case 2:
                            // The two bytes are handed to BitConverter swapped, which reads them
                            // as big-endian on a little-endian host: 00 03 becomes 3. Only one
                            // byte left here raises IndexOutOfRangeException on u + 1.
                            tmp.EpcLength = BitConverter.ToUInt16(new byte[] { frame.DATA[u + 1], frame.DATA[u] }, 0);
                            sec++;
                            u += 2;
                            break;
                        case 3:
                            // A record is added to output only in this step. If the frame ends
                            // after Counter or RSSI, the partial record is discarded silently. An
                            // EPC length larger than the bytes left raises
                            // IndexOutOfRangeException. A length of 0 adds an empty EPC and leaves
                            // u unchanged.
                            tmp.EcpCode = new byte[tmp.EpcLength];
                            for (int i = 0; i < tmp.EpcLength; i++)
                            {
                                tmp.EcpCode[i] = frame.DATA[u + i];
                            }
                            output.Add(tmp);
                            sec = 0;
                            u += tmp.EpcLength;
                            break;
                    }
                }
                // Each raise passes one new array from ToArray, shared by every handler on that
                // event. A frame with no complete record still raises the event with an empty
                // array, and with no handler attached the records are dropped.
                if (frame.AEI == AsynchronousEventInformation.EventWhenContinuousEpcC1G2Inventory)
                {
                    if (AsynchronousContinuousInventory != null)
                    {
                        AsynchronousContinuousInventory.Invoke(output.ToArray());
                    }
                }
                else if (frame.AEI == AsynchronousEventInformation.EventWhenPressTriggerButton)
                {
                    if (AsynchronousButtonInventory != null)
                    {
                        AsynchronousButtonInventory.Invoke(output.ToArray());
                    }
                }
            }

        }

        #endregion Inventory

        /// <summary>
        /// Builds the untraceable request from the common password, bit-length and EPC prefix. One
        /// byte each follows for Ubit, EPC visibility, new EPC length, TID visibility, USER
        /// visibility and read range, in that order. It uses a 1000 ms timeout and the usual
        /// ResponseError mapping.
        /// </summary>
        public override ResponseError Untraceable(byte[] EPC, uint AccessPassword, Ubit UbitStatus, EPCVisibility EPCVisibilityStatus, byte NewEPCLength, TIDVisibility TIDVisibilityStatus, USERVisibility USERVisibilityStatus, ReadRange ReadRangeStatus)
        {
            //Create CMD data
            byte[] AccesPWord_payload = BitConverter.GetBytes(AccessPassword);
            byte[] lenBit_payload = BitConverter.GetBytes((ushort)(EPC.Length * 8));
            Array.Reverse(lenBit_payload);
            byte[] Ubit_payload;
            // Ubit, EPC visibility and USER visibility are sent as 0x00 for Undefine and 0x01 for
            // any other member.
            if (UbitStatus == Ubit.Undefine)
                 Ubit_payload = new byte[] {0x00};
            else
                 Ubit_payload = new byte[] { 0x01 };
            byte[] EPC_payload;
            if (EPCVisibilityStatus == EPCVisibility.Undefine)
                EPC_payload = new byte[] { 0x00 };
            else
                EPC_payload = new byte[] { 0x01 };
            // NewEPCLength is passed through exactly as given, with no conversion like the bits
            // count applied to the EPC length prefix.
            byte[] NewEPCLen_payload = new byte[] { NewEPCLength };
            byte[] TIDHide_payload;
            // TID visibility and read range use three-valued codes: Undefine is 0x00, Hide or
            // Normal is 0x01, and ShortenWith96Bit or Reduce is 0x02. Any other member falls back
            // to 0x00, the same byte as Undefine.
            switch(TIDVisibilityStatus)
            {
                case TIDVisibility.Undefine:
                    TIDHide_payload = new byte[] { 0x00 };
                    break;
                case TIDVisibility.Hide:
                    TIDHide_payload = new byte[] { 0x01 };
                    break;
                case TIDVisibility.ShortenWith96Bit:
                    TIDHide_payload = new byte[] { 0x02 };
                    break;
                default:
                    TIDHide_payload = new byte[] { 0x00 };
                    break;
            }
            byte[] USERHide_payload;
            if (USERVisibilityStatus == USERVisibility.Undefine)
                USERHide_payload = new byte[] { 0x00 };
            else
                USERHide_payload = new byte[] { 0x01 };
            byte[] Range_payload;
            switch(ReadRangeStatus)
            {
                case ReadRange.Undefine:
                    Range_payload = new byte[] { 0x00 };
                    break;
                case ReadRange.Normal:
                    Range_payload = new byte[] { 0x01 };
                    break;
                case ReadRange.Reduce:
                    Range_payload = new byte[] { 0x02 };
                    break;
                default:
                    Range_payload = new byte[] { 0x00 };
                    break;
            }
            // Apart from the EPC bit count, no field carries its own tag or length, so the order
            // of these FuseByteArray calls is the request layout. Reordering them changes what
            // each byte means.
            byte[] payload = Tools.FuseByteArray(AccesPWord_payload, lenBit_payload);
            payload = Tools.FuseByteArray(payload, EPC);
            payload = Tools.FuseByteArray(payload, Ubit_payload);
            payload = Tools.FuseByteArray(payload, EPC_payload);
            payload = Tools.FuseByteArray(payload, NewEPCLen_payload);
            payload = Tools.FuseByteArray(payload, TIDHide_payload);
            payload = Tools.FuseByteArray(payload, USERHide_payload);
            payload = Tools.FuseByteArray(payload, Range_payload);

            //Create Command Frame
            SynchronousCommandFrame cmdFrame = Tools.GetCommand(ClassCode.UHF, CommandCode.EpcUntraceable, payload);
            SynchronousResponseFrame resFrame = new SynchronousResponseFrame();

            //Send command with 1000ms time out
            if (com.SendSynchronousCommandAnWaitReply(cmdFrame, ref resFrame, 1000))
            {
                // Same numeric error mapping as the other tag operations: NoError on success, a
                // matching ResponseError member for known codes, and NotImplementedException
                // otherwise.
                if (resFrame.ERR == ErrorCode.NOERROR)
                {
                    return ResponseError.NoError;
                }
                else if (Enum.IsDefined(typeof(ResponseError), (int)resFrame.ERR))
                {
                    return (ResponseError)resFrame.ERR;
                }
                else
                {
                    throw new NotImplementedException("Untraceable : Error Case Not IMPLEMENTED");
                }
            }
            else
            {
                throw new TimeoutException("Time Out on Untraceable");
            }
        }

        #endregion Operation layer
    }
    
}
