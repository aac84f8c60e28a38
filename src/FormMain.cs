/*
 * Main window that edits one DataSetApp in a channel grid and a settings property grid. It loads
 * and saves that object through FileTools. It also hands the object to the Frm_Progress dialog,
 * which reads from or writes to the radio on the port named in the port box. A successful read
 * replaces the object and rebinds both grids, while a write leaves it unchanged. The static lang
 * also sets every visible text through Pick.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using RalnoNix.Data;

namespace RalnoNix
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// "Chinese", "Chinese TW", anything else is English.
        /// </summary>
        public static string lang = "English";
        /// <summary>
        /// 校准文件: Frm_Progress loads it before a write.
        /// </summary>
        public static string TunePath = "";
        /// <summary>
        /// Saved and loaded with the channel file by FileTools.
        /// </summary>
        public static bool FlgSet = false;

        /// <summary>
        /// The object both grids edit; ShowData must run again whenever it is replaced or reloaded.
        /// </summary>
        DataSetApp data = new DataSetApp();
        FileTools fileTools = new FileTools();

        public FormMain()
        {
            InitializeComponent();
            // Lists the ports present at start-up; the box stays empty when there are none, but a
            // name can still be typed in.
            cBox_Port.Items.AddRange(SerialPort.GetPortNames());
            if (cBox_Port.Items.Count > 0)
            {
                cBox_Port.SelectedIndex = 0;
            }
            // Uses the static lang, so a new window opens in the language chosen last.
            SetLanguage(lang);
            ShowData();
        }

        private void ShowData()
        {
            // Through a BindingSource, so that Mono's grid lets the array's cells be edited.
            dgv_Channel.DataSource = new BindingSource(data.dataChannel, null);
            pGrid_SysFunc.SelectedObject = data.dataSysFunc;
        }

        /// <summary>
        /// Matches lang exactly: "Chinese" gives the first text, "Chinese TW" the second, and any
        /// other value the third.
        /// </summary>
        private string Pick(string chinese, string chineseTW, string english)
        {
            if (lang == "Chinese")
                return chinese;
            else if (lang == "Chinese TW")
                return chineseTW;
            else
                return english;
        }

        private void SetLanguage(string language)
        {
            lang = language;
            this.Text = Pick("RalnoNix 写频软件", "RalnoNix 寫頻軟體", "RalnoNix programming software");
            menu_File.Text = Pick("文件(&F)", "檔案(&F)", "&File");
            menu_Open.Text = Pick("打开(&O)...", "開啟(&O)...", "&Open...");
            menu_Save.Text = Pick("保存(&S)...", "儲存(&S)...", "&Save...");
            menu_Exit.Text = Pick("退出(&X)", "結束(&X)", "E&xit");
            menu_Radio.Text = Pick("对讲机(&R)", "對講機(&R)", "&Radio");
            menu_Read.Text = Pick("读频(&R)", "讀頻(&R)", "&Read");
            menu_Write.Text = Pick("写频(&W)", "寫頻(&W)", "&Write");
            menu_TuneFile.Text = Pick("校准文件(&T)...", "校準檔案(&T)...", "&Tune file...");
            menu_Language.Text = Pick("语言(&L)", "語言(&L)", "&Language");
            lab_Port.Text = Pick("串口:", "串口:", "Port:");
        }

        private void menu_Open_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // Loads into the existing data object; only a successful load rebinds the grids.
            if (fileTools.read(openFileDialog.FileName, data))
            {
                ShowData();
            }
            else
            {
                MessageBox.Show(Pick("文件打开失败!", "檔案開啟失敗!", "The file couldn't be loaded!"));
            }
        }

        private void menu_Save_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // The using block closes the stream whether or not save succeeds.
            using (Stream stream = saveFileDialog.OpenFile())
            {
                if (!fileTools.save(stream, data))
                {
                    MessageBox.Show(Pick("文件保存失败!", "檔案儲存失敗!", "The file couldn't be saved!"));
                }
            }
        }

        private void menu_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs the transfer dialog on the port box's port. Frm_Progress picks the direction, and
        /// loads the tune file for a write, by this exact title.
        /// </summary>
        private Frm_Progress ShowProgress(string chinese, string english)
        {
            // The dialog gets the current data and the port box's text, whether typed or selected.
            Frm_Progress frm = new Frm_Progress(data);
            frm.portName = cBox_Port.Text;
            // Both Chinese settings get the simplified title, so each direction has only two
            // possible titles.
            frm.Text = Pick(chinese, chinese, english);
            frm.ShowDialog(this);
            return frm;
        }

        private void menu_Read_Click(object sender, EventArgs e)
        {
            Frm_Progress frm = ShowProgress("读频", "Read");
            // Only an OK result replaces data with the dialog's object; otherwise the old data
            // stays bound.
            if (frm.DialogResult == DialogResult.OK)
            {
                data = frm.appData;
                ShowData();
            }
        }

        private void menu_Write_Click(object sender, EventArgs e)
        {
            ShowProgress("写频", "Write");
        }

        private void menu_TuneFile_Click(object sender, EventArgs e)
        {
            // A cancelled dialog keeps the previous path.
            if (openTuneDialog.ShowDialog(this) == DialogResult.OK)
            {
                TunePath = openTuneDialog.FileName;
            }
        }

        private void menu_English_Click(object sender, EventArgs e)
        {
            SetLanguage("English");
        }

        private void menu_Chinese_Click(object sender, EventArgs e)
        {
            SetLanguage("Chinese");
        }

        private void menu_ChineseTW_Click(object sender, EventArgs e)
        {
            SetLanguage("Chinese TW");
        }
    }
}
