/*
 * Holds the whole set of editable settings as an in-memory object graph. One DataSetApp owns
 * fixed-size arrays of per-channel, power and squelch records, plus one system-settings record and
 * a Dat1846Info instance. Each record class is a set of get/set properties over private fields,
 * and the field initializers are the starting values. No setter validates or clamps its input. The
 * DataSetApp constructor resets the static channel counter before it builds the channel array, so
 * channel IDs depend on that shared static and on construction order.
 */
using System;

namespace RalnoNix.Data
{
    /// <summary>
    /// Root container. Constructing it builds every record with its defaults, so each new instance
    /// is a fresh default configuration.
    /// </summary>
    public class DataSetApp
    {
        /// <summary>
        /// Matches the 22 entries the constructor lists for dataChannel. The array length comes
        /// from that literal list, so changing this value alone leaves the array size as it is.
        /// </summary>
        public const int MAX_CHANNEL_NUM = 22;
        /// <summary>
        /// One record per channel: index 0 holds ChannelID "1" and index 21 holds "22", as numbered
        /// by the constructor.
        /// </summary>
        public DataChnInfo[] dataChannel = null;
        public DataSysFunc dataSysFunc = null;
        /// <summary>
        /// 25 power records. The count is set only by the constructor's initializer list and is
        /// independent of the channel count.
        /// </summary>
        public DatPowInfo[] dataPowerInfor = null;
        /// <summary>
        /// 13 squelch records, a count also fixed by the constructor's list.
        /// </summary>
        public DatSqlInfo[] dataSqlInfor = null;
        public Dat1846Info data1846S = null;

        /// <summary>
        /// These limits are static and not readonly, so a value assigned to them is seen by every
        /// DataSetApp and by any reader, with no per-instance copy.
        /// </summary>
        public static int FreqOffsetMin = -2500;
        public static int FreqOffsetMax = 2500;
        /// <summary>
        /// Upper and lower bound pair. The RxFreq and TxFreq setters store any string without
        /// checking it against these bounds.
        /// </summary>
        public static int theMaxFreq = 48000000;
        public static int theMinFreq = 40000000;
        /// <summary>
        /// Allocates every array and record eagerly, so no field is null after construction even
        /// though the declarations start at null.
        /// </summary>
        public DataSetApp()
        {
            // Resetting the shared counter gives the 22 channels below the IDs "1" to "22".
            // Without it, a second DataSetApp would continue from the previous count and get "23"
            // to "44".
            DataChnInfo.counts = 0;
            // Array initializer elements are constructed left to right, so position i receives
            // ChannelID (i + 1).
            this.dataChannel = new DataChnInfo[]{new DataChnInfo(), 
                                                new DataChnInfo(), 
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo(),
                                                new DataChnInfo()                                             
                                        };              
            this.dataSysFunc = new DataSysFunc();
            // Each DatPowInfo starts with all four of its values at 0.
            this.dataPowerInfor = new DatPowInfo[]{ new DatPowInfo(), 
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo(),
                                                    new DatPowInfo()
            };
            // Each DatSqlInfo starts with both of its values at 16.
            this.dataSqlInfor = new DatSqlInfo[] {  new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo(),
                                                    new DatSqlInfo()
                                                    };
            this.data1846S = new Dat1846Info();

        }
    }
    /// <summary>
    /// Per-channel record. Frequencies and tone settings are kept as text, and the remaining
    /// settings as integer codes.
    /// </summary>
    public class DataChnInfo
    {
        /// <summary>
        /// The constructor always overwrites this with the counter value, so a new instance never
        /// keeps this initializer.
        /// </summary>
        private string channelID = "";
        public string ChannelID
        {
            get { return channelID; }
            set { channelID = value; }
        }
        /// <summary>
        /// Stored as given, with no parsing or range check here, so callers must validate format
        /// and limits before writing.
        /// </summary>
        private string rxFreq = "";
        public string RxFreq
        {
            get { return rxFreq; }
            set { rxFreq = value; }
        }
        private string txFreq = "";
        public string TxFreq
        {
            get { return txFreq; }
            set { txFreq = value; }
        }

        /// <summary>
        /// Both tone fields start as the literal "OFF".
        /// </summary>
        private string rxCtsDcs = "OFF";
        public string RxCtsDcs
        {
            get { return rxCtsDcs; }
            set { rxCtsDcs = value; }
        }
        private string txCtsDcs = "OFF";
        public string TxCtsDcs
        {
            get { return txCtsDcs; }
            set { txCtsDcs = value; }
        }
        /// <summary>
        /// PowerMode and BusyLock start at 1, and the other integer channel settings start at 0.
        /// </summary>
        int powerMode = 1;
        public int PowerMode
        {
            get { return powerMode; }
            set { powerMode = value; }
        }

        int bandWide = 0;
        public int BandWide
        {
            get { return bandWide; }
            set { bandWide = value; }
        }
        int scanAdd = 0;
        public int ScanAdd
        {
            get { return scanAdd; }
            set { scanAdd = value; }
        }
        int busyLock = 1;
        public int BusyLock
        {
            get { return busyLock; }
            set { busyLock = value; }
        }
        int jmpfreq = 0;
        public int Jmpfreq
        {
            get { return jmpfreq; }
            set { jmpfreq = value; }
        }
        int chafreq = 0;
        public int Chafreq
        {
            get { return chafreq; }
            set { chafreq = value; }
        }
        int scramble = 0;
        public int Scramble
        {
            get { return scramble; }
            set { scramble = value; }
        }

        /// <summary>
        /// Static and shared by every DataChnInfo, so any construction anywhere, not only inside
        /// DataSetApp, advances it.
        /// </summary>
        public static int counts = 0;
        /// <summary>
        /// Pre-increment means the first instance after a reset gets "1", not "0".
        /// </summary>
        public DataChnInfo()
        {
            this.ChannelID = (++counts).ToString();
        }
    }
    /// <summary>
    /// Settings that are not tied to a channel, held in one instance per DataSetApp.
    /// </summary>
    public class DataSysFunc
    {
        /// <summary>
        /// Sql and ToT start at 5, and DevFreq starts at 2. Sidekey, Voicesw, Voicesel, Voxgain,
        /// Beep, Save, Hightxdis, Lowtxdis and Jmpcode start at 1, and the remaining integers start
        /// at 0.
        /// </summary>
        private int sql=5;
        public int Sql
        {
            get { return sql; }
            set { sql = value; }
        }
        private int sidekey = 1;
        public int Sidekey
        {
            get { return sidekey; }
            set { sidekey = value; }
        }
        private int side2key = 0;
        public int Side2key
        {
            get { return side2key; }
            set { side2key = value; }
        }
        private int toT = 5;
        public int ToT
        {
            get { return toT; }
            set { toT = value; }
        }
        private int scansw = 0;
        public int Scansw
        {
            get { return scansw; }
            set { scansw = value; }
        }
        private int voicesw = 1;
        public int Voicesw
        {
            get { return voicesw; }
            set { voicesw = value; }
        }
        private int voicesel = 1;
        public int Voicesel
        {
            get { return voicesel; }
            set { voicesel = value; }
        }
        private int rxemerg = 0;
        public int Rxemerg
        {
            get { return rxemerg; }
            set { rxemerg = value; }
        }
        private int voxsw = 0;
        public int Voxsw
        {
            get { return voxsw; }
            set { voxsw = value; }
        }
        private int voxgain = 1;
        public int Voxgain
        {
            get { return voxgain; }
            set { voxgain = value; }
        }
        private int voxrxdis = 0;
        public int Voxrxdis
        {
            get { return voxrxdis; }
            set { voxrxdis = value; }
        }
        private int beep = 1;
        public int Beep
        {
            get { return beep; }
            set { beep = value; }
        }
        private int save = 1;
        public int Save
        {
            get { return save; }
            set { save = value; }
        }
        private int hightxdis = 1;
        public int Hightxdis
        {
            get { return hightxdis; }
            set { hightxdis = value; }
        }
        private int lowtxdis = 1;
        public int Lowtxdis
        {
            get { return lowtxdis; }
            set { lowtxdis = value; }
        }
        private int jmpcode = 1;
        public int Jmpcode
        {
            get { return jmpcode; }
            set { jmpcode = value; }
        }

        private int breathinglight = 0;
        public int BreathingLight
        {
            get { return breathinglight; }
            set { breathinglight = value; }
        }
        private int devType = 0;
        public int DevType
        {
            get { return devType; }
            set { devType = value; }
        }
        private int devFreq = 2;
        public int DevFreq
        {
            get { return devFreq; }
            set { devFreq = value; }
        }
        /// <summary>
        /// This class only stores both password strings; it performs no comparison or
        /// transformation on them.
        /// </summary>
        private string pwd = "";
        public string Pwd
        {
            get { return pwd; }
            set { pwd = value; }
        }
        private string superpwd = "super";
        public string SuperPwd
        {
            get { return superpwd; }
            set { superpwd = value; }
        }
        private string device = "";
        public string Device
        {
            get { return device; }
            set { device = value; }
        }
        private string user = "";
        public string User
        {
            get { return user; }
            set { user = value; }
        }
    }
    /// <summary>
    /// 功率 设置
    /// </summary>
    public class DatPowInfo
    {
        /// <summary>
        /// Four independent values in low/high pairs. All start at 0, and the setters accept any
        /// int, including negatives.
        /// </summary>
        private int low3Pow = 0;
        public int Low3Pow
        {
            get { return low3Pow; }
            set { low3Pow = value; }
        }
        private int high3Pow = 0;
        public int High3Pow
        {
            get { return high3Pow; }
            set { high3Pow = value; }
        }

        private int low4Pow = 0;
        public int Low4Pow
        {
            get { return low4Pow; }
            set { low4Pow = value; }
        }
        private int high4Pow = 0;
        public int High4Pow
        {
            get { return high4Pow; }
            set { high4Pow = value; }
        }
    }
    /// <summary>
    /// sql 设置
    /// </summary>
    [Serializable()]
    public class DatSqlInfo
    {
        /// <summary>
        /// The narrow and wide values start equal, at 16. This is the only class in this file that
        /// carries [Serializable].
        /// </summary>
        private int sql1Narrow = 16;
        public int Sql1Narrow
        {
            get { return sql1Narrow; }
            set { sql1Narrow = value; }
        }
        private int sql1Wide = 16;
        public int Sql1Wide
        {
            get { return sql1Wide; }
            set { sql1Wide = value; }
        }
    }
}
