/*
 * Checks the frame layer without a reader. It covers how a command is serialized: SOF, class,
 * command, big-endian length, data, CRC and EOF 0x04. It also covers how FrameBuilder, fed one
 * byte at a time, sorts a byte stream into valid and invalid frames. Response builds well-formed
 * response bytes that the second test then corrupts one field at a time.
 */
using JalteVik;
using MelvariaAPI;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EVLAVIO.Tests
{
    public class FrameTests
    {
        [Fact]
        public void CommandFrameCarriesCrcAndBigEndianFields()
        {
            // Pins the CRC routine to a fixed check value for the ASCII digits 1 to 9, so the
            // frame assertions below rest on a known CRC.
            Assert.Equal(0x6F91, Tools.CalculCRC(Encoding.ASCII.GetBytes("123456789")));

            byte[] data = new byte[300];
            data[0] = 0xAB;
            // With 300 data bytes, the length needs both bytes: 300 = 0x012C, written high byte
            // first as 0x01 0x2C.
            byte[] bytes = Tools.ToByteArray(Tools.GetCommand(ClassCode.UHF, CommandCode.WriteMemory, data));

            Assert.Equal(new byte[] { 0x01, (byte)ClassCode.UHF, (byte)CommandCode.WriteMemory, 0x01, 0x2C, 0xAB }, bytes.Take(6));
            // The CRC covers everything after SOF up to the data's end: class, command, two length
            // bytes and 300 data bytes, which is indexes 1 to 304.
            ushort crc = Tools.CalculCRC(bytes.Skip(1).Take(4 + 300).ToArray());
            // From index 305 come the CRC high byte, the CRC low byte and EOF, so the frame is 308
            // bytes long.
            Assert.Equal(new byte[] { (byte)(crc >> 8), (byte)crc, 0x04 }, bytes.Skip(305));
            // An empty command is 8 bytes: SOF, class, command, 2 length bytes, 2 CRC bytes and
            // EOF.
            Assert.Equal(8, Tools.ToByteArray(Tools.GetCommand(ClassCode.SYSTEM, CommandCode.DoNothing)).Length);
        }

        static byte[] Response(byte start, byte code, params byte[] data)
        {
            SynchronousResponseFrame frame = new SynchronousResponseFrame { SOF = start, ERR = (ErrorCode)code, LEN = (ushort)data.Length, DATA = data, EOF = 0x04 };
            // Mirrors the command CRC: it covers the code, the big-endian length and the data, but
            // not SOF.
            frame.CRC = Tools.CalculCRC(new byte[] { code, (byte)(data.Length >> 8), (byte)data.Length }.Concat(data).ToArray());
            return Tools.ToByteArray(frame);
        }

        [Fact]
        public void FrameBuilderAcceptsResponsesAndReportsBadFrames()
        {
            // The argument is the inter-byte delay; the 1100 ms pause further down is chosen to
            // exceed it.
            FrameBuilder builder = new FrameBuilder(1000);
            List<ResponseFrame> valid = new List<ResponseFrame>(), invalid = new List<ResponseFrame>();
            builder.validFrameReceived += valid.Add;
            builder.invalidFrameReceived += invalid.Add;
            // un appel par bloc reçu, comme Com_VCP.DataReceivedHandler
            void Feed(byte[] bytes) { foreach (byte b in bytes) if (!builder.Add(b)) break; }

            Feed(Response(0x01, 0x00, 0x41, 0x42));
            Feed(Response(0x02, (byte)AsynchronousEventInformation.UPDATE_GPIO, 0x01, 0x02));
            // Index 4 is the single data byte (SOF, ERR and two length bytes come first), so
            // flipping it leaves the stored CRC wrong.
            byte[] badCrc = Response(0x01, 0x00, 0x01);
            badCrc[4] ^= 0xFF;
            Feed(badCrc);
            // 0x55 is neither the 0x01 nor the 0x02 start byte, so it is rejected on its own as
            // the second invalid frame.
            Feed(new byte[] { 0x55 });
            byte[] badEof = Response(0x01, 0x00, 0x03);
            // Only the final byte, EOF, is changed, so the CRC still matches and the frame is
            // rejected at its end.
            badEof[badEof.Length - 1] = 0x05;
            Feed(badEof);
            // Error code 3 with no data is still a valid frame, with an empty DATA.
            Feed(Response(0x01, 0x03));

            // The three invalid frames are the bad CRC, the stray 0x55 and the bad EOF; the three
            // valid ones are from 48, 49 and 57.
            Assert.Equal(3, invalid.Count);
            Assert.Equal(new byte[] { 0x55 }, invalid[1].toByteArray().Take(1));
            Assert.Equal(3, valid.Count);
            Assert.Equal(new byte[] { 0x41, 0x42 }, valid[0].DATA);
            Assert.Equal((byte)FrameType.ASY, valid[1].SOF);
            Assert.Equal((byte)AsynchronousEventInformation.UPDATE_GPIO, valid[1].ERR);
            Assert.Equal(0x03, valid[2].ERR);
            Assert.Empty(valid[2].DATA);

            // une trame interrompue au-delà du délai entre octets : la trame suivante est lue
            Feed(Response(0x01, 0x00, 0x07).Take(3).ToArray());
            // The pause exceeds the 1000 given to FrameBuilder, so the 3 bytes already read are
            // reported as a fourth invalid frame.
            Thread.Sleep(1100);
            Feed(Response(0x01, 0x00, 0x08));
            Assert.Equal(4, invalid.Count);
            Assert.Equal(new byte[] { 0x08 }, valid[3].DATA);
        }
    }
}
