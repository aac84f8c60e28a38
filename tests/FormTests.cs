/*
 * Drives the WinForms windows directly: the main window's grid and property grid, the language
 * menu, and the progress dialog. The read runs over a Radio pair, while the write dialog is only
 * shown so that it loads the tune file. Static state on FormMain and Frm_Progress (lang, TunePath,
 * FlgSet) carries over from one test to the next.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RalnoNix.Data;
using Xunit;

namespace RalnoNix.Tests
{
    public class FormTests
    {
        /// <summary>
        /// Searches all nested controls and takes the first with that name; a name that isn't found
        /// throws, which fails the test.
        /// </summary>
        static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void MainWindowShowsTheChannelsAndSettings()
        {
            using (var form = new FormMain())
            {
                form.Show();
                Assert.Equal(DataSetApp.MAX_CHANNEL_NUM, Find<DataGridView>(form, "dgv_Channel").Rows.Count);
                Assert.IsType<DataSysFunc>(Find<PropertyGrid>(form, "pGrid_SysFunc").SelectedObject);
            }
        }

        [Fact]
        public void LanguageMenuSetsLangForTheWindowAndTheDialog()
        {
            using (var form = new FormMain())
            {
                var language = (ToolStripMenuItem)form.MainMenuStrip.Items["menu_Language"];
                // Each row gives the menu item, the expected lang, the main File menu text, and
                // the Start text of a progress dialog built after the click, so the dialog must
                // pick up the language when it is made. English comes last, so the language stays
                // English afterwards.
                foreach (var expected in new[] { new[] { "menu_Chinese", "Chinese", "文件(&F)", "开始" },
                                                 new[] { "menu_ChineseTW", "Chinese TW", "檔案(&F)", "開始(&S)" },
                                                 new[] { "menu_English", "English", "&File", "Start" } })
                {
                    language.DropDownItems[expected[0]].PerformClick();
                    Assert.Equal(expected[1], FormMain.lang);
                    Assert.Equal(expected[2], form.MainMenuStrip.Items["menu_File"].Text);
                    using (var frm = new Frm_Progress(new DataSetApp()))
                        Assert.Equal(expected[3], Find<Button>(frm, "Btn_Start").Text);
                }
            }
        }

        [Fact]
        public void ReadDialogHandsTheRadiosDataToTheWindow()
        {
            using (var radio = new Radio())
            {
                DataProtocol dp;
                Assert.Equal(PROMPT.SUCCESS, radio.Transfer(Sample.Data(), OPT_DIR.DIR_WRITE, out dp));
                DataSetApp mine = new DataSetApp();
                mine.dataSysFunc.Pwd = "1234";
                // portName points the dialog at end B, and the password must match the 1234 that
                // Sample wrote.
                using (var frm = new Frm_Progress(mine) { portName = radio.Port, Text = "Read" })
                {
                    // Clicking Start once the dialog is shown runs the read inside ShowDialog,
                    // which has to return OK when it finishes.
                    frm.Shown += (s, e) => Find<Button>(frm, "Btn_Start").PerformClick();
                    Assert.Equal(DialogResult.OK, frm.ShowDialog());
                    Assert.Equal("462.56250", frm.appData.dataChannel[0].RxFreq);
                }
            }
        }

        [Fact]
        public void TuneFileLoadedByTheWriteDialogGoesToTheRadio()
        {
            using (var radio = new Radio())
            {
                // The 166 bytes are 7*i kept to a byte, so the values wrap: i = 37 gives 259,
                // which is stored as 3.
                byte[] tune = Enumerable.Range(0, 166).Select(i => (byte)(7 * i)).ToArray();
                FormMain.TunePath = Path.Combine(radio.Dir, "tune.bin");
                File.WriteAllBytes(FormMain.TunePath, tune);
                DataSetApp data = new DataSetApp();
                using (var frm = new Frm_Progress(data) { Text = "Write" })
                    frm.Show();
                Assert.True(Frm_Progress.FlgSet);
                DataProtocol dp;
                Assert.Equal(PROMPT.SUCCESS, radio.Transfer(data, OPT_DIR.DIR_WRITE, out dp));
                Assert.Equal(tune, File.ReadAllBytes(radio.Image).Skip(0x310).Take(166));

                // A missing file clears FlgSet, and the write then sends no calibration.
                FormMain.TunePath += ".missing";
                using (var frm = new Frm_Progress(new DataSetApp()) { Text = "Write" })
                    frm.Show();
                Assert.False(Frm_Progress.FlgSet);
                Assert.Equal(PROMPT.SUCCESS, radio.Transfer(new DataSetApp(), OPT_DIR.DIR_WRITE, out dp));
                // The image still holds the first tune: the second write left 0x310 untouched.
                Assert.Equal(tune, File.ReadAllBytes(radio.Image).Skip(0x310).Take(166));
                // Reset so that the next tests find no tune path set.
                FormMain.TunePath = "";
            }
        }
    }
}
