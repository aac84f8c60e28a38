/*
 * Checks that FileTools writes the channels to a stream and reads them back from a path, and that
 * a file it refuses leaves the target DataSetApp as it was.
 */
using System.IO;
using RalnoNix.Data;
using Xunit;

namespace RalnoNix.Tests
{
    public class FileToolsTests
    {
        [Fact]
        public void SavedFileReadsBackFieldForField()
        {
            string path = Path.GetTempFileName();
            DataSetApp data = Sample.Data();
            FormMain.FlgSet = true;
            using (Stream stream = File.Create(path))
                Assert.True(new FileTools().save(stream, data));
            // FlgSet is cleared here so the assertion after read shows that read itself sets it.
            FormMain.FlgSet = false;

            DataSetApp back = new DataSetApp();
            Assert.True(new FileTools().read(path, back));
            Assert.True(FormMain.FlgSet);
            for (int i = 0; i < DataSetApp.MAX_CHANNEL_NUM; i++)
                Sample.AssertSame(data.dataChannel[i], back.dataChannel[i]);
            // The channel file holds neither these settings nor the calibration.
            Sample.AssertSame(data.dataSysFunc, back.dataSysFunc, "Side2key", "Jmpcode", "DevType", "DevFreq", "Pwd", "SuperPwd", "Device", "User");
            File.Delete(path);
        }

        [Fact]
        public void RefusedFileLeavesTheDataUnchanged()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<AT><信道参数列表><信道数据 信道号=\"1\" 接收频率=\"400.00000\" /></信道参数列表></AT>");
            DataSetApp data = Sample.Data();
            // read returns false for this file, and the comparison below shows it changed no field
            // on the way.
            Assert.False(new FileTools().read(path, data));
            Sample.AssertSame(Sample.Data(), data);
            File.Delete(path);
        }
    }
}
