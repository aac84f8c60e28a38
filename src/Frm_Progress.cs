/*
 * Runs one serial-port transfer of radio data between a DataSetApp buffer and a device, either
 * reading into the buffer or writing it out, and shows its progress in a label and a progress bar.
 * The form's caption picks the direction: the read captions mean read, and every other caption
 * means write. On load in write mode, the form can first copy tuning bytes from the file at
 * FormMain.TunePath into appData and record the outcome in FlgSet. Start opens the port and
 * launches two threads that share the DP field: one runs DataProtocol.DoIt and hands the result to
 * TransferResult through Invoke, and the other polls DP's state and address and pushes label and
 * bar updates through UpdateProgress. TransferResult then aborts both threads, closes the port and
 * re-enables the buttons.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using RalnoNix.Data;

namespace RalnoNix
{
    public partial class Frm_Progress : Form
    {
        /// <summary>
        /// Lets the transfer thread pass its PROMPT result to TransferResult on the UI thread
        /// through Control.Invoke.
        /// </summary>
        delegate void delgTransferResult(PROMPT result);
        /// <summary>
        /// Lets the progress thread pass label text and a bar value (0–100) to UpdateProgress on
        /// the UI thread through Control.Invoke.
        /// </summary>
        delegate void delgUpdateProgress(string text , int value);

        /// <summary>
        /// Static, so the value outlives this form instance. It is set true only after at least one
        /// block of the tune file is copied, and set false when the path is empty, the file is
        /// missing or any exception is thrown while loading.
        /// </summary>
        public static bool FlgSet = false;

        /// <summary>
        /// Created in the constructor, configured and opened by OpenPort, and closed by
        /// CloseComPort after a transfer or when the form closes.
        /// </summary>
        SerialPort sP;
        /// <summary>
        /// Must be set by the caller before Start is pressed; OpenPort copies it into
        /// SerialPort.PortName, and a null or invalid name makes the open fail and show the failure
        /// message.
        /// </summary>
        public string portName = null;
        /// <summary>
        /// Copied from FormMain.lang at construction. "Chinese" and "Chinese TW" select the two
        /// Chinese text sets, and any other value falls back to English.
        /// </summary>
        string language = "";

        /// <summary>
        /// The buffer the transfer reads from or writes to. After a successful read it is replaced
        /// by DP.bufForData, so callers should read this field after the dialog returns rather than
        /// keep their own reference.
        /// </summary>
        public DataSetApp appData = null;

        /// <summary>
        /// Both threads are created together in Btn_Start_Click, so a non-null TaskTransfer also
        /// means TaskProgress is non-null.
        /// </summary>
        Thread TaskTransfer = null;
        Thread TaskProgress = null;

        /// <summary>
        /// Assigned on the transfer thread and polled by the progress thread, which spins until it
        /// becomes non-null.
        /// </summary>
        DataProtocol DP = null;

        /// <param name="buf">通讯过程中缓存数据</param>
        public Frm_Progress( DataSetApp  buf )
        {
            // Must run first so the buttons exist before their captions are replaced below.
            InitializeComponent();
			
			this.appData = buf;
			this.language = FormMain.lang;
			this.sP = new SerialPort();

            // The Chinese TW captions add "&" access keys, so Alt+C and Alt+S activate the
            // buttons.
            if (this.language == "Chinese")
            {
                Btn_Cancel.Text = "取消";
                Btn_Start.Text = "开始";
            }
            else if (language == "Chinese TW")
            {
                Btn_Cancel.Text = "取消(&C)";
                Btn_Start.Text = "開始(&S)";
            }
            else
            {
                Btn_Cancel.Text = "Cancel";
                Btn_Start.Text = "Start";
            }
        }


        /// <summary>
        /// Runs once before the form is first shown. In write mode it overlays calibration bytes
        /// from the tune file onto appData so that they are part of the data written.
        /// </summary>
        private void Frm_Progress_Load(object sender, EventArgs e)
        {
            try
            {
                // Only the write captions load the tune file; read mode leaves appData and FlgSet
                // untouched.
                if (this.Text == "写频" || this.Text == "Write")
                {
                    // An empty path means no tune file is configured, so nothing is copied and
                    // FlgSet is cleared.
                    if (FormMain.TunePath != "")
                    {
                       if(!System.IO.File.Exists(FormMain.TunePath))
                        {
                           FlgSet = false;
                           return;
                        }
                        // Reads the file in blocks of 166 bytes. If the file is shorter than that,
                        // the positions past its end keep the zeros of the new array.
                        System.IO.FileStream fs = new System.IO.FileStream(FormMain.TunePath,System.IO.FileMode.Open,System.IO.FileAccess.Read);
                        byte[] buffer = new byte[166];
                        // Each non-empty Read overwrites the same fields, so a longer file leaves
                        // the values of its last block. A short last block keeps the earlier
                        // block's bytes beyond its length.
                        while (fs.Read(buffer, 0, buffer.Length) > 0)
                        {
                            // Bytes 0–99 fill 25 dataPowerInfor entries, four bytes each in the
                            // order Low3Pow, High3Pow, Low4Pow, High4Pow. Entry i starts at offset
                            // 4*i; for example, entry 24 uses bytes 96–99.
                            appData.dataPowerInfor[0].Low3Pow = buffer[0];
                            appData.dataPowerInfor[0].High3Pow = buffer[1];
                            appData.dataPowerInfor[0].Low4Pow = buffer[2];
                            appData.dataPowerInfor[0].High4Pow = buffer[3];

                            appData.dataPowerInfor[1].Low3Pow = buffer[4];
                            appData.dataPowerInfor[1].High3Pow = buffer[5];
                            appData.dataPowerInfor[1].Low4Pow = buffer[6];
                            appData.dataPowerInfor[1].High4Pow = buffer[7];

                            appData.dataPowerInfor[2].Low3Pow = buffer[8];
                            appData.dataPowerInfor[2].High3Pow = buffer[9];
                            appData.dataPowerInfor[2].Low4Pow = buffer[10];
                            appData.dataPowerInfor[2].High4Pow = buffer[11];

                            appData.dataPowerInfor[3].Low3Pow = buffer[12];
                            appData.dataPowerInfor[3].High3Pow = buffer[13];
                            appData.dataPowerInfor[3].Low4Pow = buffer[14];
                            appData.dataPowerInfor[3].High4Pow = buffer[15];

                            appData.dataPowerInfor[4].Low3Pow = buffer[16];
                            appData.dataPowerInfor[4].High3Pow = buffer[17];
                            appData.dataPowerInfor[4].Low4Pow = buffer[18];
                            appData.dataPowerInfor[4].High4Pow = buffer[19];

                            appData.dataPowerInfor[5].Low3Pow = buffer[20];
                            appData.dataPowerInfor[5].High3Pow = buffer[21];
                            appData.dataPowerInfor[5].Low4Pow = buffer[22];
                            appData.dataPowerInfor[5].High4Pow = buffer[23];

                            appData.dataPowerInfor[6].Low3Pow = buffer[24];
                            appData.dataPowerInfor[6].High3Pow = buffer[25];
                            appData.dataPowerInfor[6].Low4Pow = buffer[26];
                            appData.dataPowerInfor[6].High4Pow = buffer[27];

                            appData.dataPowerInfor[7].Low3Pow = buffer[28];
                            appData.dataPowerInfor[7].High3Pow = buffer[29];
                            appData.dataPowerInfor[7].Low4Pow = buffer[30];
                            appData.dataPowerInfor[7].High4Pow = buffer[31];

                            appData.dataPowerInfor[8].Low3Pow = buffer[32];
                            appData.dataPowerInfor[8].High3Pow = buffer[33];
                            appData.dataPowerInfor[8].Low4Pow = buffer[34];
                            appData.dataPowerInfor[8].High4Pow = buffer[35];

                            appData.dataPowerInfor[9].Low3Pow = buffer[36];
                            appData.dataPowerInfor[9].High3Pow = buffer[37];
                            appData.dataPowerInfor[9].Low4Pow = buffer[38];
                            appData.dataPowerInfor[9].High4Pow = buffer[39];

                            appData.dataPowerInfor[10].Low3Pow = buffer[40];
                            appData.dataPowerInfor[10].High3Pow = buffer[41];
                            appData.dataPowerInfor[10].Low4Pow = buffer[42];
                            appData.dataPowerInfor[10].High4Pow = buffer[43];

                            appData.dataPowerInfor[11].Low3Pow = buffer[44];
                            appData.dataPowerInfor[11].High3Pow = buffer[45];
                            appData.dataPowerInfor[11].Low4Pow = buffer[46];
                            appData.dataPowerInfor[11].High4Pow = buffer[47];

                            appData.dataPowerInfor[12].Low3Pow = buffer[48];
                            appData.dataPowerInfor[12].High3Pow = buffer[49];
                            appData.dataPowerInfor[12].Low4Pow = buffer[50];
                            appData.dataPowerInfor[12].High4Pow = buffer[51];

                            appData.dataPowerInfor[13].Low3Pow = buffer[52];
                            appData.dataPowerInfor[13].High3Pow = buffer[53];
                            appData.dataPowerInfor[13].Low4Pow = buffer[54];
                            appData.dataPowerInfor[13].High4Pow = buffer[55];

                            appData.dataPowerInfor[14].Low3Pow = buffer[56];
                            appData.dataPowerInfor[14].High3Pow = buffer[57];
                            appData.dataPowerInfor[14].Low4Pow = buffer[58];
                            appData.dataPowerInfor[14].High4Pow = buffer[59];

                            appData.dataPowerInfor[15].Low3Pow = buffer[60];
                            appData.dataPowerInfor[15].High3Pow = buffer[61];
                            appData.dataPowerInfor[15].Low4Pow = buffer[62];
                            appData.dataPowerInfor[15].High4Pow = buffer[63];

                            appData.dataPowerInfor[16].Low3Pow = buffer[64];
                            appData.dataPowerInfor[16].High3Pow = buffer[65];
                            appData.dataPowerInfor[16].Low4Pow = buffer[66];
                            appData.dataPowerInfor[16].High4Pow = buffer[67];

                            appData.dataPowerInfor[17].Low3Pow = buffer[68];
                            appData.dataPowerInfor[17].High3Pow = buffer[69];
                            appData.dataPowerInfor[17].Low4Pow = buffer[70];
                            appData.dataPowerInfor[17].High4Pow = buffer[71];

                            appData.dataPowerInfor[18].Low3Pow = buffer[72];
                            appData.dataPowerInfor[18].High3Pow = buffer[73];
                            appData.dataPowerInfor[18].Low4Pow = buffer[74];
                            appData.dataPowerInfor[18].High4Pow = buffer[75];

                            appData.dataPowerInfor[19].Low3Pow = buffer[76];
                            appData.dataPowerInfor[19].High3Pow = buffer[77];
                            appData.dataPowerInfor[19].Low4Pow = buffer[78];
                            appData.dataPowerInfor[19].High4Pow = buffer[79];

                            appData.dataPowerInfor[20].Low3Pow = buffer[80];
                            appData.dataPowerInfor[20].High3Pow = buffer[81];
                            appData.dataPowerInfor[20].Low4Pow = buffer[82];
                            appData.dataPowerInfor[20].High4Pow = buffer[83];

                            appData.dataPowerInfor[21].Low3Pow = buffer[84];
                            appData.dataPowerInfor[21].High3Pow = buffer[85];
                            appData.dataPowerInfor[21].Low4Pow = buffer[86];
                            appData.dataPowerInfor[21].High4Pow = buffer[87];

                            appData.dataPowerInfor[22].Low3Pow = buffer[88];
                            appData.dataPowerInfor[22].High3Pow = buffer[89];
                            appData.dataPowerInfor[22].Low4Pow = buffer[90];
                            appData.dataPowerInfor[22].High4Pow = buffer[91];

                            appData.dataPowerInfor[23].Low3Pow = buffer[92];
                            appData.dataPowerInfor[23].High3Pow = buffer[93];
                            appData.dataPowerInfor[23].Low4Pow = buffer[94];
                            appData.dataPowerInfor[23].High4Pow = buffer[95];

                            appData.dataPowerInfor[24].Low3Pow = buffer[96];
                            appData.dataPowerInfor[24].High3Pow = buffer[97];
                            appData.dataPowerInfor[24].Low4Pow = buffer[98];
                            appData.dataPowerInfor[24].High4Pow = buffer[99];

                            // Bytes 100–125 fill 13 dataSqlInfor entries, two bytes each with
                            // Narrow before Wide. Entry i starts at 100 + 2*i; for example, entry
                            // 12 uses bytes 124 and 125.
                            appData.dataSqlInfor[0].Sql1Narrow = buffer[100];
                            appData.dataSqlInfor[0].Sql1Wide = buffer[101];

                            appData.dataSqlInfor[1].Sql1Narrow = buffer[102];
                            appData.dataSqlInfor[1].Sql1Wide = buffer[103];

                            appData.dataSqlInfor[2].Sql1Narrow = buffer[104];
                            appData.dataSqlInfor[2].Sql1Wide = buffer[105];

                            appData.dataSqlInfor[3].Sql1Narrow = buffer[106];
                            appData.dataSqlInfor[3].Sql1Wide = buffer[107];

                            appData.dataSqlInfor[4].Sql1Narrow = buffer[108];
                            appData.dataSqlInfor[4].Sql1Wide = buffer[109];

                            appData.dataSqlInfor[5].Sql1Narrow = buffer[110];
                            appData.dataSqlInfor[5].Sql1Wide = buffer[111];

                            appData.dataSqlInfor[6].Sql1Narrow = buffer[112];
                            appData.dataSqlInfor[6].Sql1Wide = buffer[113];

                            appData.dataSqlInfor[7].Sql1Narrow = buffer[114];
                            appData.dataSqlInfor[7].Sql1Wide = buffer[115];

                            appData.dataSqlInfor[8].Sql1Narrow = buffer[116];
                            appData.dataSqlInfor[8].Sql1Wide = buffer[117];

                            appData.dataSqlInfor[9].Sql1Narrow = buffer[118];
                            appData.dataSqlInfor[9].Sql1Wide = buffer[119];

                            appData.dataSqlInfor[10].Sql1Narrow = buffer[120];
                            appData.dataSqlInfor[10].Sql1Wide = buffer[121];

                            appData.dataSqlInfor[11].Sql1Narrow = buffer[122];
                            appData.dataSqlInfor[11].Sql1Wide = buffer[123];

                            appData.dataSqlInfor[12].Sql1Narrow = buffer[124];
                            appData.dataSqlInfor[12].Sql1Wide = buffer[125];

                            // Bytes 126–134 are passed to SetVoxLvVal with indexes 0 through 8 in
                            // order.
                            appData.data1846S.SetVoxLvVal(0, buffer[126]);
                            appData.data1846S.SetVoxLvVal(1,buffer[127]);
                            appData.data1846S.SetVoxLvVal(2,buffer[128]);
                            appData.data1846S.SetVoxLvVal(3,buffer[129]);
                            appData.data1846S.SetVoxLvVal(4,buffer[130]);
                            appData.data1846S.SetVoxLvVal(5,buffer[131]);
                            appData.data1846S.SetVoxLvVal(6,buffer[132]);
                            appData.data1846S.SetVoxLvVal(7,buffer[133]);
                            appData.data1846S.SetVoxLvVal(8,buffer[134]);
							
                            // Two-byte little-endian values: low byte first, then high byte
                            // shifted left 8. For example, 0x34 then 0x12 gives 0x1234, which is
                            // 4660.
                            appData.data1846S.MixFreqN = buffer[135] + (buffer[136] << 8);
                            appData.data1846S.MixFreqW = buffer[137] + (buffer[138] << 8);

                            // Bytes 139 through 161 each map straight to one single-byte field.
                            appData.data1846S.TxPow = buffer[139];
                            appData.data1846S.MicTune = buffer[140];
                            appData.data1846S.MicDig = buffer[141];
                            appData.data1846S.MicDralefen = buffer[142];
                            appData.data1846S.VoiCode = buffer[143];
                            appData.data1846S.DtmfCode = buffer[144];
                            appData.data1846S.DcsN = buffer[145];
                            appData.data1846S.DcsW = buffer[146];
                            appData.data1846S.CtcssN= buffer[147];
                            appData.data1846S.CtcssW = buffer[148];

                            appData.data1846S.Noise1HW = buffer[149];
                            appData.data1846S.Noise1LW = buffer[150];
                            appData.data1846S.Noise1HN = buffer[151];
                            appData.data1846S.Noise1LN = buffer[152];
                            appData.data1846S.Noise2HW = buffer[153];
                            appData.data1846S.Noise2LW = buffer[154];
                            appData.data1846S.Noise2HN = buffer[155];
                            appData.data1846S.Noise2LN = buffer[156];
                            appData.data1846S.Rssi3HW = buffer[157];
                            appData.data1846S.Rssi3LW = buffer[158];
                            appData.data1846S.Rssi3HN = buffer[159];
                            appData.data1846S.Rssi3LN = buffer[160];
							appData.data1846S.Volumn = buffer[161];
                            // Four-byte little-endian value from bytes 162–165. For example, 0x10,
                            // 0x27, 0, 0 gives 10000. Because the shift is done on int, a top byte
                            // of 0x80 or more gives a negative result.
                            appData.data1846S.Freqerr = buffer[162] + (buffer[163] << 8) + (buffer[164] << 16) + (buffer[165] << 24);
                            // Set inside the loop, so an empty file skips it and FlgSet keeps
                            // whatever value it had before.
                            FlgSet = true;
                        }
                        fs.Close();
                    }
                    else
                    {
                        FlgSet = false;
                    }
                }
            }
            catch
            {
                // Any failure while opening, reading or storing lands here. Fields already
                // assigned in appData before the exception keep their new values.
                FlgSet = false;
            }
        }


        /// <summary>
        /// Both buttons are disabled before the port opens, so neither a second start nor Cancel
        /// can happen during a transfer. They are re-enabled here on failure, or later by
        /// TransferResult.
        /// </summary>
        private void Btn_Start_Click(object sender, EventArgs e)
        {
            Btn_Cancel.Enabled = false;
            Btn_Start.Enabled = false;
         
            if(OpenPort(this.sP))
            {
                // The transfer thread starts first, but order is not required, because the
                // progress thread waits for DP to be assigned anyway.
                TaskTransfer = new Thread(new ThreadStart(Task_ProcessTransfer));
                TaskTransfer.Start();
                TaskProgress = new Thread(new ThreadStart(Task_GetProgress));
                TaskProgress.Start();
            }
            else
            {
                Btn_Cancel.Enabled = true;
                Btn_Start.Enabled = true;
            }
        }

        /// <summary>
        /// Closing raises FormClosing, which stops any running threads and closes the port.
        /// </summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Also runs when the form is closed by the window's close button or by setting
        /// DialogResult. A non-null TaskTransfer means Start opened the port at least once.
        /// </summary>
        private void Frm_Progress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TaskTransfer != null)
            {
                TaskTransfer.Abort();
                TaskProgress.Abort();
                CloseComPort(sP);
            }
        }

        /// <summary>
        /// Lets through digits, ASCII letters and backspace (char 8), and suppresses every other
        /// key by marking it handled. Char.IsNumber also accepts non-ASCII numeric characters.
        /// </summary>
        private void tBox_NewPwd_KeyPress(object sender, KeyPressEventArgs e)
        {

            if ((Char.IsNumber(e.KeyChar) || (e.KeyChar >= 'A' && e.KeyChar <= 'Z') || (e.KeyChar >= 'a' && e.KeyChar <= 'z')) || (e.KeyChar == (char)8))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }  
        }



        /// <summary>
        /// Configures 9600 baud, 8 data bits, no parity and 2 stop bits with 1024-byte buffers,
        /// then opens the port. Returns true on success; any exception shows a localized failure
        /// message and returns false.
        /// </summary>
        private bool OpenPort(SerialPort sP)
        {
            try
            {
                sP.PortName = portName;
                sP.BaudRate = 9600;
                sP.DataBits = 8;
                sP.Parity = Parity.None;
                sP.StopBits = StopBits.Two;
                sP.WriteBufferSize = 1024;
                sP.ReadBufferSize = 1024;
                
                // DTR and RTS follow the form's Enabled property, so they are asserted while the
                // form is enabled.
                sP.DtrEnable = this.Enabled;
                sP.RtsEnable = this.Enabled;			
                sP.Open();
                return true;
            }
            catch
            {
                if (this.language == "Chinese")
                {
                    MessageBox.Show("串口打开失败!");
                }
                else if (this.language == "Chinese TW")
                {
                    MessageBox.Show("串口打開失敗!");
                }
                else
                {
                    MessageBox.Show("Failure!");
                }
                return false;
            }
        }


        /// <summary>
        /// 关闭串口
        /// </summary>
        private void CloseComPort(SerialPort sP)
        {
            // Closes only a port that is open, so this can run after a failed open or a second
            // time without acting on a closed port.
            if (sP.IsOpen)
            {
                sP.Close();
            }
        }

        /// <summary>
        /// 执行数据通讯的函数
        /// </summary>
        private void Task_ProcessTransfer()
        {
            // Runs on TaskTransfer. The read captions select DIR_READ, and any other caption
            // selects DIR_WRITE.
            if (this.Text == "读频"||this.Text == "Read")
            {
                DP = new DataProtocol(sP,appData, OPT_DIR.DIR_READ);
            }
            else
            {
                DP = new DataProtocol(sP, appData, OPT_DIR.DIR_WRITE);
            }
            // DoIt blocks this worker thread for the whole exchange while the progress thread
            // watches DP's flag, state and address.
            PROMPT result = DP.DoIt();
            // Invoke runs TransferResult on the UI thread and blocks this thread until
            // TransferResult returns.
            this.Invoke(new delgTransferResult(TransferResult), new object[]{result});
        }

        /// <summary>
        /// 数据通讯结果
        /// </summary>
        /// <param name="result"></param>
        private void TransferResult(PROMPT result)
        {
            // Runs on the UI thread and maps the PROMPT result to UI changes, then always performs
            // the same cleanup at the end.
            if (result == PROMPT.SUCCESS)
            {
                // A successful read takes the protocol's filled buffer and sets DialogResult OK,
                // which closes the form when it was shown with ShowDialog.
                if (this.Text == "读频" || this.Text == "Read")
                {
                    appData = DP.bufForData;
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // A successful write stays open and shows a full bar, a localized success
                    // label and a message box.
                    if (this.language == "Chinese")
                        this.lab_progress.Text = "成功!";
					else if (this.language == "Chinese TW")
						this.lab_progress.Text = "成功!";
                    else
                        this.lab_progress.Text = "Success!";
                    this.progressBar.Value = 100;

                    if (this.language == "Chinese")
                    {
                        MessageBox.Show("写频成功", "提示", MessageBoxButtons.OK);
                    }
                    else if (this.language == "Chinese TW")
                    {
                        MessageBox.Show("寫頻成功", "提示", MessageBoxButtons.OK);
                    }
                    else
                    {
                        MessageBox.Show("Success", "Tip", MessageBoxButtons.OK);
                    }
                }               
            }
            else
            {
                // Only ILLEGAL_DATA, PWD_ERR and FAIL change the label; any other failure value
                // leaves the label text as it was.
                if (result == PROMPT.ILLEGAL_DATA)
                {
                    if (this.language == "Chinese")
                        this.lab_progress.Text = "无效数据!";
					else if (this.language == "Chinese TW")
						this.lab_progress.Text = "無效數據!";
                    else
                        this.lab_progress.Text = "Illeage Data!";
                }
                else if (result == PROMPT.PWD_ERR)
                {
                    if (this.language == "Chinese")
                        this.lab_progress.Text = "密码错误!";
                    else if (this.language == "Chinese TW")
                        this.lab_progress.Text = "密碼錯誤!";
                    else
                        this.lab_progress.Text = "Password Wrong!";
                }
                else if (result == PROMPT.FAIL)
                {
                    if (this.language == "Chinese")
                        this.lab_progress.Text = "失败!";
					else if (this.language == "Chinese TW")
						this.lab_progress.Text = "失敗!";
                    else
                        this.lab_progress.Text = "Failure!";
                }
            }
            // Cleanup that runs for every result: stop both threads, release the port, and let the
            // user start again or cancel.
            this.TaskTransfer.Abort();
            this.TaskProgress.Abort();
            CloseComPort(this.sP);
            this.Btn_Cancel.Enabled = true;
            this.Btn_Start.Enabled = true;
            this.Btn_Start.Focus();
        }

        /// <summary>
        /// Runs on TaskProgress. progressVal persists across iterations, so the handshake states
        /// redisplay the last percentage shown.
        /// </summary>
        private void Task_GetProgress()
        {
            int progressVal = 0;
            // Busy-waits until the transfer thread creates DP and then until the protocol raises
            // flagTransmitting. The loop below ends when that flag drops.
            while (DP == null) { }
            while (!DP.flagTransmitting) { }

            while (DP.flagTransmitting)
            {
                // States not listed here send no update in that iteration, and the loop polls
                // again straight away.
                switch(DP.state)
                {
                    case STATE.STATE_HANDSHAKE1:
                    case STATE.STATE_HANDSHAKE2:
                    case STATE.STATE_HANDSHAKE3:
                    case STATE.STATE_HANDSHAKE4:
                    case STATE.STATE_HANDSHAKE5:
                    case STATE.STATE_HANDSHAKE6:
                    case STATE.STATE_HANDSHAKE7:
                        {
                            string text = null;
                            if (this.language == "Chinese")
                            {
                                text = "握手...";
                            }
                            else if (this.language == "Chinese TW")
                            {
                                text = "握手...";
                            }
                            else
                            {
                                text = "hand shake...";
                            }
                            this.Invoke(new delgUpdateProgress(UpdateProgress), new object[] { text, progressVal });
                            break;
                        }
                    case STATE.STATE_READ1:
                    case STATE.STATE_READ2:
                    case STATE.STATE_READ3:
                    case STATE.STATE_READ4:
                    case STATE.STATE_WRITE1:
                    case STATE.STATE_WRITE2:
                        {
                            string text = null;
                            if (this.language == "Chinese")
                            {
                                text = "进度...";
                            }
                            else if (this.language == "Chinese TW")
                            {
                                text = "進度...";
                            }
                            else
                            {
                                text = "progress...";
                            }
                            // Percentage is eepAddr divided by 10 in integer arithmetic; for
                            // example, eepAddr 537 gives 53. The bar keeps its default 0–100
                            // range, so the value is only valid while eepAddr stays at or below
                            // 1009.
                            progressVal = DP.eepAddr / 10;
                            this.Invoke(new delgUpdateProgress(UpdateProgress), new object[] { text + progressVal.ToString() + "%", progressVal });
                            break;
                        }
                    case STATE.STATE_WRITE3:
                        {
                            string text = null;
                            if (this.language == "Chinese")
                            {
                                text = "进度...";
                            }
                            else if (this.language == "Chinese TW")
                            {
                                text = "進度...";
                            }
                            else
                            {
                                text = "progress...";
                            }
                            // STATE_WRITE3 always shows a fixed 95%.
                            progressVal = 95;
                            this.Invoke(new delgUpdateProgress(UpdateProgress), new object[] { text + progressVal.ToString() + "%", progressVal });
                            break;
                        }
                    case STATE.STATE_READ5:
                    case STATE.STATE_WRITE4:
                        {
                            string text = null;
                            if (this.language == "Chinese")
                            {
                                text = "进度...";
                            }
                            else if (this.language == "Chinese TW")
                            {
                                text = "進度...";
                            }
                            else
                            {
                                text = "progress...";
                            }
                            // The final read and write states show 100%.
                            progressVal = 100;
                            this.Invoke(new delgUpdateProgress(UpdateProgress), new object[] { text + progressVal.ToString() + "%", progressVal });
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from the progress thread. value must lie in the
        /// bar's 0–100 range.
        /// </summary>
        private void UpdateProgress(string text, int value)
        {
            lab_progress.Text = text;
            progressBar.Value = value;
        }
    }
}
