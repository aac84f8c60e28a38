/*
 * Moves a radio's configuration between a DataSetApp and the radio over a serial port, through a
 * 1024-byte memory image. DoIt resets the image to 0xFF, encodes the object into it for a write,
 * runs the handshake, then moves three memory areas block by block and closes with an 'E' command.
 * A read decodes the image into a new DataSetApp and leaves it in bufForData. Frequencies and
 * tones are stored as BCD, other numbers little-endian, and texts as ASCII padded with 0xFF.
 * state, eepAddr and flagTransmitting are volatile so another thread can follow the transfer while
 * it runs.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;

namespace RalnoNix.Data
{
    /// <summary>
    /// 串口通讯协议: handshake, then the radio's 1024-byte memory moved in 16-byte blocks.
    /// </summary>
    public class DataProtocol
    {
        const byte ACK = 0x06;
        const byte NAK = 0x15;
        /// <summary>
        /// Block size in bytes, also sent as the length byte of every R and W command.
        /// </summary>
        const int BLOCK = 0x10;
        const int CHANNEL_ADDR = 0x000;
        /// <summary>
        /// Each channel takes 32 bytes: RX frequency at +0 and TX at +4 (4 BCD bytes each), RX tone
        /// at +8 and TX tone at +10 (2 bytes each), then the channelBytes options from +12.
        /// </summary>
        const int CHANNEL_SIZE = 32;
        /// <summary>
        /// 0x2C0 is 22 channels of 32 bytes, so the settings follow the channel area directly.
        /// </summary>
        const int SETTING_ADDR = 0x2C0;
        const int TUNE_ADDR = 0x310;
        /// <summary>
        /// Not a multiple of BLOCK, so the block loops also move the last block from 0x3B0, which
        /// covers the bytes up to 0x3BF.
        /// </summary>
        const int TUNE_END = 0x3B6;
        const int PWD_ADDR = 0x2E0;
        /// <summary>
        /// Must equal the 8 bytes the radio answers after the lone 0x02 of the handshake.
        /// </summary>
        const string IDENT = "UHF-22CH";

        /// <summary>
        /// The one-byte fields of a channel (from byte 12) and of the settings (from 0x2C0), in
        /// memory order.
        /// </summary>
        static readonly string[] channelBytes = { "PowerMode", "BandWide", "ScanAdd", "BusyLock", "Scramble", "Jmpfreq", "Chafreq" };
        /// <summary>
        /// 19 one-byte fields from 0x2C0, so the last is at 0x2D2; MoveFields leaves the bytes from
        /// there up to PWD_ADDR alone.
        /// </summary>
        static readonly string[] settingBytes = { "Sql", "Sidekey", "Side2key", "ToT", "Scansw", "Voicesw", "Voicesel", "Rxemerg", "Voxsw", "Voxgain",
                                                  "Voxrxdis", "Beep", "Save", "Hightxdis", "Lowtxdis", "Jmpcode", "BreathingLight", "DevType", "DevFreq" };
        /// <summary>
        /// The settings' texts from 0x2E0, ASCII padded with 0xFF, with their sizes.
        /// </summary>
        static readonly string[] settingTexts = { "Pwd", "SuperPwd", "Device", "User" };
        /// <summary>
        /// 8+8+16+16 = 48 bytes, so the texts run from 0x2E0 to exactly TUNE_ADDR (0x310).
        /// </summary>
        static readonly int[] settingTextSizes = { 8, 8, 16, 16 };
        static readonly string[] powerBytes = { "Low3Pow", "High3Pow", "Low4Pow", "High4Pow" };
        static readonly string[] sqlBytes = { "Sql1Narrow", "Sql1Wide" };
        /// <summary>
        /// The Dat1846Info fields after the VOX levels, in the tune file's order, each with its
        /// size in bytes (little-endian).
        /// </summary>
        static readonly string[] tuneFields = { "MixFreqN", "MixFreqW", "TxPow", "MicTune", "MicDig", "MicDralefen", "VoiCode", "DtmfCode", "DcsN", "DcsW",
                                                "CtcssN", "CtcssW", "Noise1HW", "Noise1LW", "Noise1HN", "Noise1LN", "Noise2HW", "Noise2LW", "Noise2HN",
                                                "Noise2LN", "Rssi3HW", "Rssi3LW", "Rssi3HN", "Rssi3LN", "Volumn", "Freqerr" };
        /// <summary>
        /// Parallel to tuneFields: 26 sizes totalling 31 bytes, with Freqerr taking 4.
        /// </summary>
        static readonly int[] tuneSizes = { 2, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 4 };

        SerialPort sP;
        DataSetApp appData;
        OPT_DIR dir;
        /// <summary>
        /// DoIt resets every byte to 0xFF before each transfer, so any field or gap that nothing
        /// fills keeps 0xFF.
        /// </summary>
        byte[] eeprom = new byte[1024];

        /// <summary>
        /// Set only by a read, after all blocks are in, even when Decode then reports illegal data.
        /// </summary>
        public DataSetApp bufForData = null;
        /// <summary>
        /// True from just after encoding until DoIt returns; the finally block clears it on every
        /// path.
        /// </summary>
        public volatile bool flagTransmitting = false;
        public volatile STATE state = STATE.STATE_HANDSHAKE0;
        /// <summary>
        /// Start address of the block being moved, stepped by 16 in ReadBlocks and WriteBlocks.
        /// </summary>
        public volatile int eepAddr = 0;

        public DataProtocol(SerialPort sP, DataSetApp appData, OPT_DIR dir)
        {
            this.sP = sP;
            this.appData = appData;
            this.dir = dir;
        }

        /// <summary>
        /// Runs one whole transfer in the constructor's direction and maps the outcome to a PROMPT.
        /// A write whose data can't be encoded returns ILLEGAL_DATA before the port is touched. A
        /// wrong identity or password returns straight from the handshake, without the closing 'E'.
        /// Any exception during the port work becomes FAIL.
        /// </summary>
        public PROMPT DoIt()
        {
            for (int i = 0; i < eeprom.Length; i++)
            {
                eeprom[i] = 0xFF;
            }
            if (dir == OPT_DIR.DIR_WRITE && !Encode(appData))
            {
                return PROMPT.ILLEGAL_DATA;
            }
            flagTransmitting = true;
            try
            {
                // From here on, a Receive throws TimeoutException when the radio stays silent for
                // a second, and the catch turns that into FAIL.
                sP.ReadTimeout = 1000;
                PROMPT result = HandShake();
                if (result != PROMPT.SUCCESS)
                {
                    return result;
                }
                if (dir == OPT_DIR.DIR_READ)
                {
                    state = STATE.STATE_READ1;
                    ReadBlocks(CHANNEL_ADDR, SETTING_ADDR);
                    state = STATE.STATE_READ2;
                    ReadBlocks(SETTING_ADDR, TUNE_ADDR);
                    state = STATE.STATE_READ3;
                    ReadBlocks(TUNE_ADDR, TUNE_END);
                    state = STATE.STATE_READ4;
                    bufForData = new DataSetApp();
                    bool legal = Decode(bufForData);
                    state = STATE.STATE_READ5;
                    // Sent and acknowledged even when Decode found an illegal digit; that result
                    // only changes the PROMPT returned.
                    Command(new byte[] { (byte)'E' });
                    return legal ? PROMPT.SUCCESS : PROMPT.ILLEGAL_DATA;
                }
                state = STATE.STATE_WRITE1;
                WriteBlocks(CHANNEL_ADDR, SETTING_ADDR);
                state = STATE.STATE_WRITE2;
                WriteBlocks(SETTING_ADDR, TUNE_ADDR);
                // The calibration area is written only when this flag is set; otherwise those
                // radio bytes are not sent at all.
                if (Frm_Progress.FlgSet)
                {
                    state = STATE.STATE_WRITE3;
                    WriteBlocks(TUNE_ADDR, TUNE_END);
                }
                state = STATE.STATE_WRITE4;
                Command(new byte[] { (byte)'E' });
                return PROMPT.SUCCESS;
            }
            catch (Exception)
            {
                // A timeout, a NAK, an answer of the wrong shape or a port error.
                return PROMPT.FAIL;
            }
            finally
            {
                flagTransmitting = false;
            }
        }

        /// <summary>
        /// Sends 0x02 and PROGRAM, expects ACK, sends 0x02, reads and compares the 8-byte identity,
        /// sends ACK, expects ACK, then sends 'K' with the password. Each step sets state first, so
        /// a timeout leaves state on the step that failed. A wrong identity gives ILLEGAL_DATA, a
        /// NAK to the password gives PWD_ERR, and any other answer throws.
        /// </summary>
        private PROMPT HandShake()
        {
            state = STATE.STATE_HANDSHAKE0;
            Send(Encoding.ASCII.GetBytes("\x02PROGRAM"));
            state = STATE.STATE_HANDSHAKE1;
            Expect(ACK);
            state = STATE.STATE_HANDSHAKE2;
            Send(new byte[] { 0x02 });
            state = STATE.STATE_HANDSHAKE3;
            if (Encoding.ASCII.GetString(Receive(IDENT.Length)) != IDENT)
            {
                return PROMPT.ILLEGAL_DATA;
            }
            state = STATE.STATE_HANDSHAKE4;
            Send(new byte[] { ACK });
            state = STATE.STATE_HANDSHAKE5;
            Expect(ACK);
            state = STATE.STATE_HANDSHAKE6;
            // 'K' followed by the password exactly as it is stored in memory: 8 ASCII bytes,
            // padded with 0xFF or cut off after 8.
            byte[] pwd = new byte[9];
            pwd[0] = (byte)'K';
            PutText(pwd, 1, 8, appData.dataSysFunc.Pwd);
            Send(pwd);
            state = STATE.STATE_HANDSHAKE7;
            byte answer = Receive(1)[0];
            state = STATE.STATE_HANDSHAKE8;
            if (answer == NAK)
            {
                return PROMPT.PWD_ERR;
            }
            if (answer != ACK)
            {
                throw new InvalidOperationException("no answer to the password");
            }
            return PROMPT.SUCCESS;
        }

        /// <summary>
        /// Reads [from, to) in 16-byte blocks. The request is 'R', address high byte, low byte and
        /// length. The radio must echo that header with 'W' in place of 'R', followed by the 16
        /// data bytes. For 0x2C0 the request is R 0x02 0xC0 0x10 and the expected header is W 0x02
        /// 0xC0 0x10; any mismatch throws.
        /// </summary>
        private void ReadBlocks(int from, int to)
        {
            for (eepAddr = from; eepAddr < to; eepAddr += BLOCK)
            {
                byte[] head = { (byte)'W', (byte)(eepAddr >> 8), (byte)eepAddr, BLOCK };
                Send(new byte[] { (byte)'R', head[1], head[2], head[3] });
                byte[] answer = Receive(head.Length + BLOCK);
                for (int i = 0; i < head.Length; i++)
                {
                    if (answer[i] != head[i])
                    {
                        throw new InvalidOperationException("wrong block answer");
                    }
                }
                Array.Copy(answer, head.Length, eeprom, eepAddr, BLOCK);
            }
        }

        /// <summary>
        /// Sends each block as 'W', address high byte, low byte, 0x10 and the 16 image bytes, and
        /// waits for an ACK after each; a NAK or silence throws through Command.
        /// </summary>
        private void WriteBlocks(int from, int to)
        {
            for (eepAddr = from; eepAddr < to; eepAddr += BLOCK)
            {
                byte[] cmd = new byte[4 + BLOCK];
                cmd[0] = (byte)'W';
                cmd[1] = (byte)(eepAddr >> 8);
                cmd[2] = (byte)eepAddr;
                cmd[3] = BLOCK;
                Array.Copy(eeprom, eepAddr, cmd, 4, BLOCK);
                Command(cmd);
            }
        }

        /// <summary>
        /// One command, then a single ACK; any other byte throws InvalidOperationException.
        /// </summary>
        private void Command(byte[] cmd)
        {
            Send(cmd);
            Expect(ACK);
        }

        private void Send(byte[] buf)
        {
            sP.Write(buf, 0, buf.Length);
        }

        private void Expect(byte b)
        {
            if (Receive(1)[0] != b)
            {
                throw new InvalidOperationException("unexpected answer");
            }
        }

        /// <summary>
        /// Reads exactly n bytes; the port's ReadTimeout throws TimeoutException.
        /// </summary>
        private byte[] Receive(int n)
        {
            byte[] buf = new byte[n];
            // SerialPort.Read may return fewer bytes than asked for, so the loop repeats until all
            // n are in.
            for (int got = 0; got < n; )
            {
                got += sP.Read(buf, got, n - got);
            }
            return buf;
        }

        /// <summary>
        /// 数据编码: appData into the memory image. False when a frequency or tone can't be sent.
        /// </summary>
        private bool Encode(DataSetApp dat)
        {
            // Returns false at the first bad frequency or tone, leaving the image partly filled;
            // DoIt then sends nothing.
            for (int i = 0; i < DataSetApp.MAX_CHANNEL_NUM; i++)
            {
                int addr = CHANNEL_ADDR + i * CHANNEL_SIZE;
                DataChnInfo chn = dat.dataChannel[i];
                // An empty frequency is accepted and leaves the 0xFF of a blank channel. An empty
                // tone is rejected: a tone must be OFF, a CTCSS value or a DCS code.
                if (!PutFreq(addr, chn.RxFreq) || !PutFreq(addr + 4, chn.TxFreq)
                    || !PutTone(addr + 8, chn.RxCtsDcs) || !PutTone(addr + 10, chn.TxCtsDcs))
                {
                    return false;
                }
            }
            // The calibration fields are encoded even when DoIt will not write that area.
            MoveFields(dat, true);
            return true;
        }

        /// <summary>
        /// 数据解码: the memory image into dat. False when a BCD digit is above 9.
        /// </summary>
        private bool Decode(DataSetApp dat)
        {
            // Returns false at the first channel with a digit above 9; earlier channels are
            // already filled, and MoveFields is skipped.
            for (int i = 0; i < DataSetApp.MAX_CHANNEL_NUM; i++)
            {
                int addr = CHANNEL_ADDR + i * CHANNEL_SIZE;
                DataChnInfo chn = dat.dataChannel[i];
                string rx = GetFreq(addr), tx = GetFreq(addr + 4), rxTone = GetTone(addr + 8), txTone = GetTone(addr + 10);
                if (rx == null || tx == null || rxTone == null || txTone == null)
                {
                    return false;
                }
                chn.RxFreq = rx;
                chn.TxFreq = tx;
                chn.RxCtsDcs = rxTone;
                chn.TxCtsDcs = txTone;
            }
            MoveFields(dat, false);
            return true;
        }

        /// <summary>
        /// Walks the fields other than frequencies and tones in memory order, into the image
        /// (toImage) or out of it: channel options, settings, the settings' texts, which end at
        /// TUNE_ADDR, then the calibration area laid out as a tune file.
        /// </summary>
        private void MoveFields(DataSetApp dat, bool toImage)
        {
            for (int i = 0; i < DataSetApp.MAX_CHANNEL_NUM; i++)
            {
                // Seven option bytes at +12 to +18 of each channel's 32.
                MoveBytes(dat.dataChannel[i], channelBytes, null, CHANNEL_ADDR + i * CHANNEL_SIZE + 12, toImage);
            }
            MoveBytes(dat.dataSysFunc, settingBytes, null, SETTING_ADDR, toImage);
            // addr runs on past the texts, so it reaches the calibration area at TUNE_ADDR.
            int addr = PWD_ADDR;
            for (int n = 0; n < settingTexts.Length; addr += settingTextSizes[n++])
            {
                var prop = typeof(DataSysFunc).GetProperty(settingTexts[n]);
                if (toImage)
                    PutText(eeprom, addr, settingTextSizes[n], (string)prop.GetValue(dat.dataSysFunc));
                else
                    prop.SetValue(dat.dataSysFunc, GetText(addr, settingTextSizes[n]));
            }
            // Four bytes per power entry, then two per squelch entry, in array order; the arrays'
            // lengths decide where the VOX levels start.
            foreach (DatPowInfo pow in dat.dataPowerInfor)
            {
                addr = MoveBytes(pow, powerBytes, null, addr, toImage);
            }
            foreach (DatSqlInfo sql in dat.dataSqlInfor)
            {
                addr = MoveBytes(sql, sqlBytes, null, addr, toImage);
            }
            // Nine VOX levels, one byte each.
            for (int i = 0; i < 9; i++, addr++)
            {
                if (toImage)
                    eeprom[addr] = (byte)dat.data1846S.GetVoxLvVal(i);
                else
                    dat.data1846S.SetVoxLvVal(i, eeprom[addr]);
            }
            MoveBytes(dat.data1846S, tuneFields, tuneSizes, addr, toImage);
        }

        /// <summary>
        /// Moves the named int properties of obj, one byte each unless sizes says otherwise,
        /// little-endian from addr. Returns the address after the last one.
        /// </summary>
        private int MoveBytes(object obj, string[] names, int[] sizes, int addr, bool toImage)
        {
            for (int n = 0; n < names.Length; n++)
            {
                var prop = obj.GetType().GetProperty(names[n]);
                // Without a sizes array every field is one byte.
                int size = sizes == null ? 1 : sizes[n];
                // Put keeps only the low size bytes, so -1 in a one-byte field is stored as 0xFF;
                // Get does not sign-extend, so it reads back as 255.
                if (toImage)
                    Put(addr, size, (uint)(int)prop.GetValue(obj));
                else
                    prop.SetValue(obj, (int)Get(addr, size));
                addr += size;
            }
            return addr;
        }

        /// <summary>
        /// Takes the text as MHz and checks it against theMinFreq and theMaxFreq in units of 10 Hz.
        /// It rounds to even at a midpoint and stores 8 BCD digits. For example, "446.00625" gives
        /// 44600625, then BCD 0x44600625, stored as bytes 25 06 60 44.
        /// </summary>
        private bool PutFreq(int addr, string text)
        {
            if (text == "")
            {
                return true;
            }
            decimal mhz;
            if (!decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out mhz)
                || mhz * 100000 < DataSetApp.theMinFreq || mhz * 100000 > DataSetApp.theMaxFreq)
            {
                return false;
            }
            Put(addr, 4, ToBcd((int)Math.Round(mhz * 100000)));
            return true;
        }

        /// <summary>
        /// All 0xFF marks a blank channel and gives an empty text. Otherwise 8 BCD digits become
        /// MHz with five decimals, so 44600625 gives "446.00625"; a digit above 9 gives null.
        /// </summary>
        private string GetFreq(int addr)
        {
            uint raw = Get(addr, 4);
            if (raw == 0xFFFFFFFF)
            {
                return "";
            }
            int value = FromBcd(raw, 8);
            return value < 0 ? null : (value / 100000).ToString() + "." + (value % 100000).ToString("D5");
        }

        /// <summary>
        /// CTCSS "88.5" joins to 885 and stores BCD 0x0885. DCS "D023N" stores 0x8023 and "D023I"
        /// stores 0xC023: bit 15 marks DCS, bit 14 marks inverted. OFF is 0xFFFF.
        /// </summary>
        private bool PutTone(int addr, string text)
        {
            Match ctcss = Regex.Match(text, @"^(\d{2,3})\.(\d)$");
            Match cdcss = Regex.Match(text, @"^D([0-7]{3})([NI])$");
            if (text == "OFF")
                Put(addr, 2, 0xFFFF);
            else if (ctcss.Success)
                Put(addr, 2, ToBcd(int.Parse(ctcss.Groups[1].Value + ctcss.Groups[2].Value)));
            else if (cdcss.Success)
                Put(addr, 2, ToBcd(int.Parse(cdcss.Groups[1].Value)) | (cdcss.Groups[2].Value == "I" ? 0xC000u : 0x8000u));
            else
                return false;
            return true;
        }

        /// <summary>
        /// Reverses PutTone: 0xFFFF is OFF. With bit 15 set, the low 12 bits are three DCS digits
        /// and bit 14 picks I. Otherwise four digits carry one decimal, so 0x0885 reads "88.5".
        /// </summary>
        private string GetTone(int addr)
        {
            uint code = Get(addr, 2);
            if (code == 0xFFFF)
            {
                return "OFF";
            }
            SUBAUDIO_TYPE type = (code & 0x8000) != 0 ? SUBAUDIO_TYPE.CDCSS : SUBAUDIO_TYPE.CTCSS;
            int value = type == SUBAUDIO_TYPE.CDCSS ? FromBcd(code & 0x0FFF, 3) : FromBcd(code, 4);
            if (value < 0)
            {
                return null;
            }
            if (type == SUBAUDIO_TYPE.CDCSS)
            {
                return "D" + value.ToString("D3") + ((code & 0x4000) != 0 ? "I" : "N");
            }
            return (value / 10).ToString() + "." + (value % 10).ToString();
        }

        /// <summary>
        /// Places one decimal digit per nibble, lowest first, so 885 gives 0x885; zero gives 0.
        /// </summary>
        private static uint ToBcd(int value)
        {
            uint bcd = 0;
            for (int shift = 0; value > 0; shift += 4, value /= 10)
            {
                bcd |= (uint)(value % 10) << shift;
            }
            return bcd;
        }

        /// <summary>
        /// The value of the lowest digits BCD digits of bcd; -1 when one is above 9.
        /// </summary>
        private static int FromBcd(uint bcd, int digits)
        {
            int value = 0;
            // Starts at the highest requested nibble so digits accumulate most significant first;
            // nibbles above the requested count are ignored.
            for (int shift = 4 * (digits - 1); shift >= 0; shift -= 4)
            {
                uint digit = (bcd >> shift) & 0x0F;
                if (digit > 9)
                {
                    return -1;
                }
                value = value * 10 + (int)digit;
            }
            return value;
        }

        /// <summary>
        /// Stores the low bytes of value at addr, least significant byte first.
        /// </summary>
        private void Put(int addr, int bytes, uint value)
        {
            for (int i = 0; i < bytes; i++)
            {
                eeprom[addr + i] = (byte)(value >> (8 * i));
            }
        }

        /// <summary>
        /// Inverse of Put: the byte at addr is the least significant.
        /// </summary>
        private uint Get(int addr, int bytes)
        {
            uint value = 0;
            for (int i = 0; i < bytes; i++)
            {
                value |= (uint)eeprom[addr + i] << (8 * i);
            }
            return value;
        }

        private static void PutText(byte[] buf, int addr, int size, string text)
        {
            // A null text counts as empty, characters outside ASCII become '?', and anything
            // beyond size is cut off.
            byte[] ascii = Encoding.ASCII.GetBytes(text ?? "");
            for (int i = 0; i < size; i++)
            {
                buf[addr + i] = i < ascii.Length ? ascii[i] : (byte)0xFF;
            }
        }

        /// <summary>
        /// Stops at the first 0xFF or after size bytes, so a text that fills its whole field has no
        /// terminator and still reads back in full.
        /// </summary>
        private string GetText(int addr, int size)
        {
            int len = 0;
            while (len < size && eeprom[addr + len] != 0xFF)
            {
                len++;
            }
            return Encoding.ASCII.GetString(eeprom, addr, len);
        }
    }
}
