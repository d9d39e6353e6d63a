/*
 * Checks the packet checksum against a known value, checks that it detects a changed byte, and
 * checks that opening a port that does not exist fails with a message.
 */
using Xunit;

namespace SelveLio.Tests
{
    public class SerialPortControlTest
    {
        [Fact]
        public void ChecksumCoversHeaderAndPayloadAndOpenReportsAMissingPort()
        {
            SerialPortControl port = new SerialPortControl("/dev/no-such-port");
            Packet pkt = new Packet(2);
            pkt.command = 0x01;
            pkt.data[0] = 0x10;
            pkt.data[1] = 0x20;

            pkt.sum = port.GetCheckSum(pkt);
            // 0xDD is the expected sum for this header and payload; changing data[1] by one
            // afterwards makes the stored sum fail the check.
            Assert.Equal(0xDD, pkt.sum);
            Assert.True(port.IsCorrectCheckSum(pkt));

            pkt.data[1] = 0x21;
            Assert.False(port.IsCorrectCheckSum(pkt));

            Assert.False(port.Open());
            Assert.False(string.IsNullOrEmpty(port.ErrorMessage));
        }
    }
}
