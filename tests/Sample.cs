/*
 * Fills a DataSetApp with values that differ from a new one and compares two DataSetApps property
 * by property. VoxLv is compared through its accessor, since it is not a property. The tests use
 * Data both for what they send and for what they expect back.
 */
using System.Reflection;
using RalnoNix.Data;
using Xunit;

namespace RalnoNix.Tests
{
    /// <summary>
    /// Data that differs from a new DataSetApp in every field, and a field-for-field comparison.
    /// </summary>
    static class Sample
    {
        public static DataSetApp Data()
        {
            var data = new DataSetApp();
            // Channel 1 gets ordinary values, channel 2 no frequencies but a TX tone, and channel
            // 22 the frequencies 400.00000 and 480.00000 with a 254.1 tone.
            Channel(data.dataChannel[0], "462.56250", "467.56250", "67.0", "D023I");
            Channel(data.dataChannel[1], "", "", "OFF", "D754N");
            Channel(data.dataChannel[21], "400.00000", "480.00000", "254.1", "OFF");
            var c = data.dataChannel[0];
            c.PowerMode = 0; c.BandWide = 1; c.ScanAdd = 1; c.BusyLock = 0; c.Scramble = 5; c.Jmpfreq = 2; c.Chafreq = 3;
            int n = 10;
            // Every int property of DataSysFunc gets the next number from 10, in the order
            // GetProperties returns them. The write test expects the same order at 0x2C0, that is
            // 10 to 28.
            foreach (PropertyInfo p in typeof(DataSysFunc).GetProperties())
            {
                if (p.PropertyType == typeof(int))
                    p.SetValue(data.dataSysFunc, n++);
            }
            data.dataSysFunc.Pwd = "1234";
            data.dataSysFunc.SuperPwd = "root";
            data.dataSysFunc.Device = "UHF radio";
            data.dataSysFunc.User = "tester";
            // The offsets 0, 100, 50 and 200 keep the four values of each entry apart from one
            // another and from the other entries.
            for (int i = 0; i < data.dataPowerInfor.Length; i++)
            {
                data.dataPowerInfor[i].Low3Pow = i;
                data.dataPowerInfor[i].High3Pow = 100 + i;
                data.dataPowerInfor[i].Low4Pow = 50 + i;
                data.dataPowerInfor[i].High4Pow = 200 + i;
            }
            for (int i = 0; i < data.dataSqlInfor.Length; i++)
            {
                data.dataSqlInfor[i].Sql1Narrow = i;
                data.dataSqlInfor[i].Sql1Wide = 40 + i;
            }
            for (int i = 0; i < 9; i++)
                data.data1846S.SetVoxLvVal(i, 3 * i + 1);
            data.data1846S.MixFreqW = 0x1234;
            data.data1846S.Volumn = 99;
            data.data1846S.Rssi3LN = 7;
            // A negative value, so that a signed field is covered too.
            data.data1846S.Freqerr = -5;
            return data;
        }

        static void Channel(DataChnInfo c, string rx, string tx, string rxTone, string txTone)
        {
            c.RxFreq = rx; c.TxFreq = tx; c.RxCtsDcs = rxTone; c.TxCtsDcs = txTone;
        }

        public static void AssertSame(DataSetApp expected, DataSetApp actual)
        {
            for (int i = 0; i < DataSetApp.MAX_CHANNEL_NUM; i++)
                AssertSame(expected.dataChannel[i], actual.dataChannel[i]);
            AssertSame(expected.dataSysFunc, actual.dataSysFunc);
            for (int i = 0; i < expected.dataPowerInfor.Length; i++)
                AssertSame(expected.dataPowerInfor[i], actual.dataPowerInfor[i]);
            for (int i = 0; i < expected.dataSqlInfor.Length; i++)
                AssertSame(expected.dataSqlInfor[i], actual.dataSqlInfor[i]);
            AssertSame(expected.data1846S, actual.data1846S);
            // VoxLv values can only be reached through GetVoxLvVal, so the property comparison
            // above can't see them.
            for (int i = 0; i < 9; i++)
                Assert.Equal(expected.data1846S.GetVoxLvVal(i), actual.data1846S.GetVoxLvVal(i));
        }

        /// <summary>
        /// Every public property but those named in skip.
        /// </summary>
        public static void AssertSame(object expected, object actual, params string[] skip)
        {
            // Properties come from the runtime type of expected, and GetValue throws if actual is
            // of another type. The static Equals compares boxed numbers and strings by value.
            foreach (PropertyInfo p in expected.GetType().GetProperties())
            {
                if (System.Array.IndexOf(skip, p.Name) < 0)
                    Assert.True(Equals(p.GetValue(expected), p.GetValue(actual)), p.Name + ": " + p.GetValue(expected) + " != " + p.GetValue(actual));
            }
        }
    }
}
