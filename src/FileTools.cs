/*
 * Saves and loads radio settings as an XML file. `save` streams the channel list and two
 * system-parameter groups to XML, with each record as one element whose values are attributes.
 * `read` parses a file node by node into a fresh `DataSetApp`. It copies into the caller's object
 * only once the whole file has parsed and the root element was seen. The attribute order written
 * by `save` is the positional order `read` expects, so the two must change together. The static
 * `FormMain.FlgSet` flag travels in the same file.
 */
using System.Windows.Forms;
using System.Xml;
using RalnoNix.Data;
using System.IO;

namespace RalnoNix
{
    class FileTools
    {
        /// <summary>
        /// Name of the root element. `read` treats this name as the sign that the file is one of
        /// these documents.
        /// </summary>
        const string theNameOfCompany = "AT";

        /// <summary>
        /// Index 0 is the channel element name and the following entries are attribute names.
        /// `save` uses indices 0 through 12, and their order fixes the attribute positions `read`
        /// relies on.
        /// </summary>
        string[] nodeOfChannel = new string[]{ "信道数据",  "信道号", "接收频率", "发射频率", "亚音解码", "亚音编码", "发射功率", "宽窄带", "扫描添加", "繁忙锁定",
                                               "扰频", "跳频", "变频", "可选信令", "PTTID", "倒频", "脱网", "繁忙锁定", "静噪模式", "压扩","扰频","自动拨号存储"};
        /// <summary>
        /// Each inner array holds an element name followed by its attribute names. `saveSystemInfo`
        /// writes the first two groups.
        /// </summary>
        string[][] nodeOfSystemInfo = new string[][]{
                                                        new string[]{"系统参数1", "静噪等级", "发射超时", "侧键选择", "扫描开关", "语音开关", "语音选择", "接收报警", "呼吸灯"},
                                                        new string[]{"系统参数2", "声控功能", "声控增益电平", "接收时禁止声控", "省电","提示音", "高电禁发", "低电禁发", "跳频"},
                                                        new string[]{"声控配置信息",  "声控等级",  "声控延时" },
                                                        new string[]{"信道扫描参数",  "扫描优先类型", "优先信道", "回扫时间A", "回扫时间B", "接收恢复延迟时间", "发射恢复延迟时间", "扫描返回类型" },
                                                        new string[]{"可编程按键", "可编程按键1_短按", "可编程按键1_长按", "可编程按键2_短按", "可编程按键2_长按"},
                                                        new string[]{"嵌入信息",  "信息" }
                                                    };

        /// <summary>
        /// Same layout as the system table: element name first, then attribute names.
        /// </summary>
        string[][] nodeOfOthers = new string[][]{
                                                        new string[]{"DTMF编码",  "DTMF发码速率", "DTMF预载波时间", "首位数码时间", "首位数码延迟" },
                                                        new string[]{"DTMF解码",  "遥毙类型", "自动应答", "组呼码",  "自动复位时间" ,"ID码", "上线码", "下线码", "遥毙码" },
                                                        new string[]{"自动拨号存储器",  "存储器1", "存储器2", "存储器3", "存储器4", "存储器5", "存储器6", "存储器7", "存储器8" }
                                                 };

        /// <summary>
        /// Writes the whole document to the caller's stream and returns true only if both sections
        /// were written without an exception.
        /// </summary>
        public bool save(Stream stream, DataSetApp dat)
        {
            bool flgSaveRight = false;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Puts each attribute on its own line, so a channel element spans several lines in the
            // file.
            settings.NewLineOnAttributes = true;
            XmlWriter xWri;
            xWri = XmlWriter.Create(stream,settings);
            try
            {
                xWri.WriteStartDocument();
                xWri.WriteStartElement(theNameOfCompany);
                saveChannelInfo(xWri, dat.dataChannel);
                saveSystemInfo(xWri, dat.dataSysFunc);
                // Reached only after both sections finished, so any exception thrown while writing
                // leaves the result false.
                flgSaveRight = true;
            }
            catch
            {
                flgSaveRight = false;
            }
            // Closing ends the still-open root element and flushes the output. The caller's stream
            // stays open because `CloseOutput` keeps its default of false.
            xWri.Close();
            return flgSaveRight;
        }
        
        /// <summary>
        /// Writes exactly `MAX_CHANNEL_NUM` self-closing channel elements inside one list element,
        /// so `dat` must hold at least that many entries. Attributes are written in table order, so
        /// `read` can fetch them by index 0 to 11.
        /// </summary>
        private void saveChannelInfo(XmlWriter xWri, DataChnInfo[] dat)
        {
            xWri.WriteStartElement("信道参数列表");
            for (int i = 0; i < DataSetApp.MAX_CHANNEL_NUM; i++)
            {
                xWri.WriteStartElement(nodeOfChannel[0]);
                xWri.WriteAttributeString(nodeOfChannel[1], dat[i].ChannelID);
                xWri.WriteAttributeString(nodeOfChannel[2], dat[i].RxFreq);
                xWri.WriteAttributeString(nodeOfChannel[3], dat[i].TxFreq);
                xWri.WriteAttributeString(nodeOfChannel[4], dat[i].RxCtsDcs.ToString());
                xWri.WriteAttributeString(nodeOfChannel[5], dat[i].TxCtsDcs.ToString());
                xWri.WriteAttributeString(nodeOfChannel[6], dat[i].PowerMode.ToString());
                xWri.WriteAttributeString(nodeOfChannel[7], dat[i].BandWide.ToString());
                xWri.WriteAttributeString(nodeOfChannel[8], dat[i].ScanAdd.ToString());
                xWri.WriteAttributeString(nodeOfChannel[9], dat[i].BusyLock.ToString());
                xWri.WriteAttributeString(nodeOfChannel[10], dat[i].Scramble.ToString());
                xWri.WriteAttributeString(nodeOfChannel[11], dat[i].Jmpfreq.ToString());
                xWri.WriteAttributeString(nodeOfChannel[12], dat[i].Chafreq.ToString());
                xWri.WriteEndElement();
            }
            xWri.WriteEndElement();
        }

        /// <summary>
        /// Writes the two system-parameter groups as self-closing elements inside one container
        /// element. Their attribute order matches the indexes used in `read`.
        /// </summary>
        private void saveSystemInfo(XmlWriter xWri, DataSysFunc dat)
        {
            xWri.WriteStartElement("系统参数配置信息");
            xWri.WriteStartElement(nodeOfSystemInfo[0][0]);
            xWri.WriteAttributeString(nodeOfSystemInfo[0][1], dat.Sql.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[0][2], dat.ToT.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[0][3], dat.Sidekey.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[0][4], dat.Scansw.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[0][5], dat.Voicesw.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[0][6], dat.Voicesel.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[0][7], dat.Rxemerg.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[0][8], dat.BreathingLight.ToString());
            xWri.WriteEndElement();
            xWri.WriteStartElement(nodeOfSystemInfo[1][0]);
            xWri.WriteAttributeString(nodeOfSystemInfo[1][1], dat.Voxsw.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[1][2], dat.Voxgain.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[1][3], dat.Voxrxdis.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[1][4], dat.Save.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[1][5], dat.Beep.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[1][6], dat.Hightxdis.ToString());
            xWri.WriteAttributeString(nodeOfSystemInfo[1][7], dat.Lowtxdis.ToString());
            // Stores the static form flag as the text `bool.ToString` gives, "True" or "False".
            // `read` compares against exactly "True".
            xWri.WriteAttributeString(nodeOfSystemInfo[1][8], FormMain.FlgSet.ToString());
            xWri.WriteEndElement();
            xWri.WriteEndElement();
        }

        /// <summary>
        /// Loads `path` into `dat` and returns false if opening or parsing throws. It returns true
        /// otherwise, even when no root element was found and `dat` was left unchanged.
        /// </summary>
        public bool read(string path, DataSetApp dat)
        {
            // Staging object: values land here first, so a parse failure partway through never
            // leaves `dat` half updated.
            DataSetApp datOpen = new DataSetApp();
            // Starts from the current flag, so a file with no second system group keeps the flag
            // as it is.
            bool flgSetOpen = FormMain.FlgSet;
            XmlReader xre = null;
            try
            {
                int i = 0;
                bool flgBegin = false;
                xre = XmlReader.Create(path);
                // `Read` visits every node, including declarations, whitespace and end tags. Those
                // carry names that match no case, or an empty name, and fall to `default`.
                while (xre.Read())
                {
                    switch (xre.Name)
                    {
                        // Matches both the start and the end tag of the root. Seeing it once is
                        // enough to allow the copy below.
                        case theNameOfCompany:
                            flgBegin  = true;
                            break;
                        // Attributes are read by position, not by name, so a file whose attributes
                        // come in a different order fills the wrong fields. `i` counts channel
                        // elements. One more than the array holds throws, and a non-numeric value
                        // makes `int.Parse` throw; both end in the catch, which returns false.
                        case "信道数据":
                            datOpen.dataChannel[i].ChannelID = xre.GetAttribute(0);
                            datOpen.dataChannel[i].RxFreq = xre.GetAttribute(1);
                            datOpen.dataChannel[i].TxFreq = xre.GetAttribute(2);
                            datOpen.dataChannel[i].RxCtsDcs = xre.GetAttribute(3);
                            datOpen.dataChannel[i].TxCtsDcs = xre.GetAttribute(4);
                            datOpen.dataChannel[i].PowerMode = int.Parse(xre.GetAttribute(5));
                            datOpen.dataChannel[i].BandWide = int.Parse(xre.GetAttribute(6));
                            datOpen.dataChannel[i].ScanAdd = int.Parse(xre.GetAttribute(7));
                            datOpen.dataChannel[i].BusyLock = int.Parse(xre.GetAttribute(8));
                            datOpen.dataChannel[i].Scramble = int.Parse(xre.GetAttribute(9));
                            datOpen.dataChannel[i].Jmpfreq = int.Parse(xre.GetAttribute(10));
                            datOpen.dataChannel[i].Chafreq = int.Parse(xre.GetAttribute(11));
                            // Only channel elements advance the index. With three channel
                            // elements, for example, entries 0, 1 and 2 are filled and the rest
                            // keep what a new `DataSetApp` held.
                            i++;
                            break;
                        case "系统参数1":
                            datOpen.dataSysFunc.Sql = int.Parse(xre.GetAttribute(0));
                            datOpen.dataSysFunc.ToT = int.Parse(xre.GetAttribute(1));
                            datOpen.dataSysFunc.Sidekey = int.Parse(xre.GetAttribute(2));
                            datOpen.dataSysFunc.Scansw = int.Parse(xre.GetAttribute(3));
                            datOpen.dataSysFunc.Voicesw = int.Parse(xre.GetAttribute(4));
                            datOpen.dataSysFunc.Voicesel = int.Parse(xre.GetAttribute(5));
                            datOpen.dataSysFunc.Rxemerg = int.Parse(xre.GetAttribute(6));
                            datOpen.dataSysFunc.BreathingLight = int.Parse(xre.GetAttribute(7));
                            break;
                        case "系统参数2":
                            datOpen.dataSysFunc.Voxsw =  int.Parse(xre.GetAttribute(0));
                            datOpen.dataSysFunc.Voxgain =  int.Parse(xre.GetAttribute(1));
                            datOpen.dataSysFunc.Voxrxdis =  int.Parse(xre.GetAttribute(2));
                            datOpen.dataSysFunc.Save =  int.Parse(xre.GetAttribute(3));
                            datOpen.dataSysFunc.Beep =  int.Parse(xre.GetAttribute(4));
                            datOpen.dataSysFunc.Hightxdis = int.Parse(xre.GetAttribute(5));
                            datOpen.dataSysFunc.Lowtxdis = int.Parse(xre.GetAttribute(6));
                            // Case-sensitive exact match. "true", a missing attribute, or any
                            // other text all clear the flag.
                            if (xre.GetAttribute(7) == "True")
                                flgSetOpen = true;
                            else
                                flgSetOpen = false;
                            break;
                        default:
                            break;
                    }
                }
                // The reader is closed before copying. On the success path this is its only close.
                xre.Close();
                // Applies results only when the root element appeared. Otherwise `dat` and the
                // flag are left untouched.
                if (flgBegin)
                {
                    // Copies field by field into the caller's existing objects rather than
                    // replacing them, so references other code holds to `dat` and its channel
                    // entries stay valid.
                    for (i = 0; i < DataSetApp.MAX_CHANNEL_NUM; i++)
                    {
                        dat.dataChannel[i].ChannelID = datOpen.dataChannel[i].ChannelID;
                        dat.dataChannel[i].RxFreq = datOpen.dataChannel[i].RxFreq;
                        dat.dataChannel[i].TxFreq = datOpen.dataChannel[i].TxFreq;
                        dat.dataChannel[i].RxCtsDcs = datOpen.dataChannel[i].RxCtsDcs;
                        dat.dataChannel[i].TxCtsDcs = datOpen.dataChannel[i].TxCtsDcs;
                        dat.dataChannel[i].PowerMode = datOpen.dataChannel[i].PowerMode;
                        dat.dataChannel[i].BandWide = datOpen.dataChannel[i].BandWide;
                        dat.dataChannel[i].ScanAdd = datOpen.dataChannel[i].ScanAdd;
                        dat.dataChannel[i].BusyLock = datOpen.dataChannel[i].BusyLock;
                        dat.dataChannel[i].Scramble = datOpen.dataChannel[i].Scramble;
                        dat.dataChannel[i].Jmpfreq = datOpen.dataChannel[i].Jmpfreq;
                        dat.dataChannel[i].Chafreq = datOpen.dataChannel[i].Chafreq;
                    }
                    dat.dataSysFunc.Sql = datOpen.dataSysFunc.Sql;
                    dat.dataSysFunc.ToT = datOpen.dataSysFunc.ToT;
                    dat.dataSysFunc.Sidekey = datOpen.dataSysFunc.Sidekey;
                    dat.dataSysFunc.Scansw = datOpen.dataSysFunc.Scansw;
                    dat.dataSysFunc.Voicesw = datOpen.dataSysFunc.Voicesw;
                    dat.dataSysFunc.Voicesel = datOpen.dataSysFunc.Voicesel;
                    dat.dataSysFunc.Rxemerg = datOpen.dataSysFunc.Rxemerg;
                    dat.dataSysFunc.BreathingLight = datOpen.dataSysFunc.BreathingLight;
                    dat.dataSysFunc.Voxsw = datOpen.dataSysFunc.Voxsw;
                    dat.dataSysFunc.Voxgain = datOpen.dataSysFunc.Voxgain;
                    dat.dataSysFunc.Voxrxdis = datOpen.dataSysFunc.Voxrxdis;
                    dat.dataSysFunc.Hightxdis = datOpen.dataSysFunc.Hightxdis;
                    dat.dataSysFunc.Lowtxdis = datOpen.dataSysFunc.Lowtxdis;
                    dat.dataSysFunc.Save = datOpen.dataSysFunc.Save;
                    dat.dataSysFunc.Beep = datOpen.dataSysFunc.Beep;
                    // The flag changes only together with the copied data, never on a failed or
                    // rootless read.
                    FormMain.FlgSet = flgSetOpen;
                }
                return true;
            }
            catch
            {
                // `xre` is still null if `Create` itself threw, for example on a missing file, so
                // there is nothing to close.
                if (xre != null)
                    xre.Close();
                return false;
            }
        }
    }
}
