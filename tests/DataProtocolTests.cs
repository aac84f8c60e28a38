using System.IO;
using System.Linq;
using RalnoNix.Data;
using Xunit;

namespace RalnoNix.Tests
{
    public class DataProtocolTests
    {
        [Fact]
        public void WriteThenReadGivesBackChannelsSettingsAndCalibration()
        {
            using (var radio = new Radio())
            {
                DataProtocol dp;
                DataSetApp data = Sample.Data();
                // FlgSet makes the write include the calibration, so the read back can be compared
                // with all of Sample, calibration included.
                Frm_Progress.FlgSet = true;
                Assert.Equal(PROMPT.SUCCESS, radio.Transfer(data, OPT_DIR.DIR_WRITE, out dp));
                // Channel 1: RX 462.5625 and TX 467.5625 MHz in BCD, tones 67.0 and D023I, then its
                // options; the settings from 0x2C0 (10 to 28 in memory order) and Pwd at 0x2E0.
                byte[] image = File.ReadAllBytes(radio.Image);
                // Frequencies are BCD with the low byte first: 50 62 25 46 read backwards give
                // 46256250, which is 462.56250 MHz in units of 10 Hz. The last seven bytes are
                // PowerMode to Chafreq as Sample sets them.
                Assert.Equal(new byte[] { 0x50, 0x62, 0x25, 0x46, 0x50, 0x62, 0x75, 0x46, 0x70, 0x06, 0x23, 0xC0, 0, 1, 1, 0, 5, 2, 3 },
                             image.Take(19));
                Assert.Equal(Enumerable.Range(10, 19).Select(i => (byte)i), image.Skip(0x2C0).Take(19));
                Assert.Equal(new byte[] { 0x31, 0x32, 0x33, 0x34, 0xFF, 0xFF, 0xFF, 0xFF }, image.Skip(0x2E0).Take(8));

                DataSetApp mine = new DataSetApp();
                mine.dataSysFunc.Pwd = "1234";
                Assert.Equal(PROMPT.SUCCESS, radio.Transfer(mine, OPT_DIR.DIR_READ, out dp));
                Sample.AssertSame(data, dp.bufForData);
            }
        }

        [Fact]
        public void WrongPasswordGivesPwdErr()
        {
            byte[] image = Enumerable.Repeat((byte)0xFF, 1024).ToArray();
            "1234".Select(c => (byte)c).ToArray().CopyTo(image, 0x2E0);
            using (var radio = new Radio(image: image))
            {
                DataProtocol dp;
                DataSetApp data = new DataSetApp();
                data.dataSysFunc.Pwd = "4321";
                Assert.Equal(PROMPT.PWD_ERR, radio.Transfer(data, OPT_DIR.DIR_READ, out dp));
            }
        }

        [Fact]
        public void DataThatCantBeSentGivesIllegalDataWithNothingSent()
        {
            using (var radio = new Radio())
            {
                // The three cases are a frequency above 480.00000, one that is not a number, and a
                // TX tone on a channel with no RX frequency; one Radio serves all three.
                foreach (string[] bad in new[] { new[] { "480.00001", "OFF" }, new[] { "abc", "OFF" }, new[] { "", "67" } })
                {
                    DataProtocol dp;
                    DataSetApp data = new DataSetApp();
                    data.dataChannel[5].RxFreq = bad[0];
                    data.dataChannel[5].TxCtsDcs = bad[1];
                    Assert.Equal(PROMPT.ILLEGAL_DATA, radio.Transfer(data, OPT_DIR.DIR_WRITE, out dp));
                }
                Assert.DoesNotContain("PROGRAM", radio.Log);
            }
        }

        [Fact]
        public void MemoryThatCantBeUnderstoodGivesIllegalData()
        {
            byte[] image = Enumerable.Repeat((byte)0xFF, 1024).ToArray();
            // A single changed byte in otherwise blank memory is enough to make the read end in
            // ILLEGAL_DATA.
            image[0x40] = 0x5A;
            using (var radio = new Radio(image: image))
            {
                DataProtocol dp;
                Assert.Equal(PROMPT.ILLEGAL_DATA, radio.Transfer(new DataSetApp(), OPT_DIR.DIR_READ, out dp));
            }
        }

        [Fact]
        public void PortThatNobodyAnswersGivesFail()
        {
            using (var radio = new Radio(answers: false))
            {
                DataProtocol dp;
                Assert.Equal(PROMPT.FAIL, radio.Transfer(new DataSetApp(), OPT_DIR.DIR_READ, out dp));
                Assert.False(dp.flagTransmitting);
            }
        }
    }
}
