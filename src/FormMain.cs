/*
 * Searches a web search site for documents of one file type over a range of result pages, lists
 * each hit in a seven-column list view, and downloads chosen rows through a pool of worker
 * threads. A search runs on its own thread, parses each page with regular expressions and hands
 * rows to the UI thread through the delegates declared below. Downloads are driven by the status
 * text in column 6: menu actions set it to waiting, a one-second timer starts a named thread per
 * waiting row up to the chosen limit, and the worker writes progress back by row index. Settings
 * persist in Config.ini, keyword rewrite rules come from an Access database opened at load, and
 * the list can be exported to and imported from an Excel sheet.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Data.OleDb;
using System.Diagnostics;
using ThreadState = System.Threading.ThreadState;

namespace WordDown
{
    /// <summary>
    /// Background threads never touch controls directly; every status, row or progress write goes
    /// through Invoke with one of the three delegates below, so it runs on the UI thread.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Matches AddLog. The bool, when true, also returns the search controls to their idle
        /// state.
        /// </summary>
        delegate void set_Text(string s, bool b);
        set_Text Set_Text;
        /// <summary>
        /// Matches ListBookSet: row number text, then name, type, URL tail, summary and size.
        /// </summary>
        delegate void set_ListBook(string s, string a, string b, string c, string d, string e);
        set_ListBook Set_ListBook;
        /// <summary>
        /// Matches ListBookSetDownLoadStatus: a row index and the text for its status column.
        /// </summary>
        delegate void set_ListBookDownStatus(int id, string a);
        set_ListBookDownStatus Set_ListBookDownStatus;
        /// <summary>
        /// Working directory taken at load; Config.ini is read from and written to this folder, so
        /// it must be set before LoadIni runs.
        /// </summary>
        public static string sCurrentDir;
        private ListViewColumnSorter lvwColumnSorter = new ListViewColumnSorter(); //创建ListView排序实现类
        /// <summary>
        /// The search thread. It is null until the first search starts, and KillAllProcess reads it
        /// inside a try.
        /// </summary>
        public static Thread pGetDocList;
        /// <summary>
        /// Inclusive page range, copied from the boxes when a search starts so the search thread
        /// reads no controls.
        /// </summary>
        private int iIDStart;
        private int iIDEnd;
        /// <summary>
        /// Running row number given to each search result. It is reset only at load, so numbers
        /// keep counting across searches.
        /// </summary>
        private int iStart;
        /// <summary>
        /// Escaped keyword as placed in the query, with a trailing "+" only when the keyword is not
        /// empty.
        /// </summary>
        private string TB_KeyWordText;
        private string TB_TypeText;
        /// <summary>
        /// Last save folder built with one trailing backslash; StartThread, the open-document menu
        /// and the context menu each rebuild it.
        /// </summary>
        private string sSavePath;
        /// <summary>
        /// Read buffer size in bytes, taken from TB_Bytes each time StartThread runs. A worker
        /// reads the field when it allocates its buffer, after it has started.
        /// </summary>
        private int iTB_Bytes;
        /// <summary>
        /// Set by the stop button or by AddLog(…, true). The search thread checks it once per
        /// parsed result.
        /// </summary>
        public bool bStop = false;
        /// <summary>
        /// Prefix removed from each result link before the rest is stored in column 3, and put back
        /// in front of it whenever the file is fetched.
        /// </summary>
        private string sBaiduDownloadUrl = "http://www.baidu.com/link?url=";
        /// <summary>
        /// Shared database connection, opened once by TestMDB and queried by KeyReplace from the
        /// search thread.
        /// </summary>
        public static OleDbConnection Conn;
        /// <summary>
        /// The download pool. Each entry is a Thread named with the decimal index of its list row.
        /// The timer counts entries against CB_Limited, and CheckThreadState aborts any worker
        /// whose name is no longer here.
        /// </summary>
        private ArrayList ALThread = new ArrayList();
        /// <summary>
        /// Copy of CB_CheckSize taken at search start. When true, each result costs one extra
        /// request for its size before the row is added.
        /// </summary>
        private bool bCheckSize=false;
        /// <summary>
        /// 主窗体类
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
            // The sorter is attached as the list's item sorter, so list_BookList.Sort in the
            // column-click handler orders rows through it.
            this.lvwColumnSorter = new ListViewColumnSorter();
            this.list_BookList.ListViewItemSorter = this.lvwColumnSorter;
        }

        /// <summary>
        /// 连接数据库
        /// </summary>
        /// <returns></returns>
        public static OleDbConnection OleConn()
        {
            // Builds a Jet 4.0 connection to WordDown.db in the application base folder. It is not
            // opened here.
            OleDbConnection myconn = new OleDbConnection("Provider=Microsoft.Jet.OleDb.4.0;Jet OLEDB:Database Password=;Data Source=" + System.AppDomain.CurrentDomain.BaseDirectory + "\\WordDown.db");
            return myconn;
        }
        /// <summary>
        /// Opens the shared connection. On failure only a message box is shown and the form goes on
        /// loading.
        /// </summary>
        public  void TestMDB()
        {
            try
            {
                Conn.Open();           
            }
            catch (Exception ex)
            {
                MessageBox.Show("尝试打开数据库时发生错误，无法启用队列任务功能\n错误描述:"+ex.Message.ToString(),"错误,程序无法运行",MessageBoxButtons.OK,MessageBoxIcon.Error);            
            }
         
        }


        /// <summary>
        /// 窗体加载运行函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_Load(object sender, EventArgs e)
        {
            // Must come before LoadIni, which builds the Config.ini path from this value.
            FormMain.sCurrentDir = Directory.GetCurrentDirectory();
            this.LoadIni();
            // Appends the executable's last write time to the window title.
            this.Text = this.Text + "[LastUpdate:" + File.GetLastWriteTime(Application.ExecutablePath) + "]";
            //初始化委托
            Set_Text = new set_Text(AddLog);
            Set_ListBook = new set_ListBook(ListBookSet);
            Set_ListBookDownStatus = new set_ListBookDownStatus(ListBookSetDownLoadStatus);
            list_BookList.Items.Clear();
            iStart = 0;
            // The connection is created here and then opened by TestMDB.
            Conn = OleConn();
            // Overrides any CB_Limited value LoadIni read above, so each session starts with a
            // limit of 5 downloads.
            CB_Limited.Text = "5";
            TestMDB();
          }

        /// <summary>
        /// 检查URL是否已在列表中
        /// </summary>
        /// <param name="sFileUrl"></param>
        /// <returns></returns>
        private bool CheckRepeat(string sFileUrl)
        {
            // Linear scan with an exact string compare on column 3, so the cost grows with the
            // number of rows.
            for (int i = 0; i < list_BookList.Items.Count; i++)
            {
                if (sFileUrl == list_BookList.Items[i].SubItems[3].Text)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs on the UI thread. It addresses the row by position, so sorting or deleting rows
        /// would send a worker's progress to another row. The sort and delete handlers guard
        /// against this.
        /// </summary>
        private void ListBookSetDownLoadStatus(int iID, string sStatusText)
        {
            list_BookList.Items[iID].SubItems[6].Text = sStatusText;
        }
        private void ListBookSet(string iStart, string sFileName, string sFileType, string sFileUrl, string sFileMark,string sFileSize)
        {
            // Rows with an empty name or URL are dropped without notice. With 防URL重复 ticked, a
            // URL already in column 3 is reported and not added again.
            if (sFileName.Trim() != "" && sFileUrl != "")
            {
                if (CB_CheckRepeat.Checked == true && CheckRepeat(sFileUrl) == true)
                {
                    // Passes false, so the search goes on after a duplicate.
                    StateBar.Invoke(Set_Text, "重复文件URL"+sFileUrl, false);
                    return;
                }
                try
                {
                    // Column order must match the indices used elsewhere: 1 name, 3 URL tail, 5
                    // size, 6 status. "就绪" is the ready state that 下载所选 turns into waiting.
                    ListViewItem li = new ListViewItem(iStart);
                    li.SubItems.Add(sFileName);
                    li.SubItems.Add(sFileType);
                    li.SubItems.Add(sFileUrl);
                    li.SubItems.Add(sFileMark);
                    li.SubItems.Add(sFileSize);
                    li.SubItems.Add("就绪");
                    list_BookList.Items.Add(li);
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// 取得列表
        /// </summary>
        private void GetDocList()
        {
            // Runs on pGetDocList. Pages are fetched in order; a range of 1 to 3 makes at most
            // three requests, fewer if a page has no next-page link.
            for (int i = iIDStart; i <= iIDEnd; i++)
            {
                StateBar.Invoke(Set_Text, "开始搜索第" + i.ToString() + "页", false);
                // Offsets run at 100 results per page, so page i asks for result offset (i-1)*100.
                // Page 1 therefore starts at offset 0 and page 3 at 200. The "+" added to the
                // keyword keeps it apart from the FileType term.
                string pageContent = ClassGetHtml.GetWebHtml("http://www.baidu.com/s?wd=" + TB_KeyWordText + "FileType%3A" + TB_TypeText + "&pn=" + Convert.ToString((i - 1) * 100) + "&ct=1&tn=baiduhome_pg&rn=100&ie=utf-8", "UTF-8");
                // sFileSize stays "未获取" for every row of the page when size checking is off.
                string sFileUrl = "";
                string sFileName = "";
                string sFileType = "";
                string sFileMark = "";
                string sFileSize = "未获取";
                // Newlines and all spaces are stripped so the patterns below can be written
                // without whitespace ("tablecellpadding…"). File names and summaries therefore
                // lose their spaces too.
                pageContent = pageContent.Replace("\n", "").Replace("\r", "");
                pageContent = pageContent.Replace(" ", "");
                // An empty page adds no rows and gives no message; the loop moves on to the next
                // page number.
                if (pageContent != "")
                {
                    #region 无结果判断
                    // The site's no-results notice. If it appears, the search stops with a message
                    // and AddLog resets the controls.
                    string RegexStr = "<p>抱歉，没有找到与(.+?)相关的网页。</p>";

                    Regex re = new Regex(RegexStr, RegexOptions.IgnoreCase | RegexOptions.Compiled| RegexOptions.Singleline);
            MatchCollection matches = re.Matches(pageContent);

                    if(matches.Count==0)
                    {
                    #endregion
                        // One result block. Only the named groups FileUrl, FileName, FileType and
                        // FileMark are read. If the markup differs, the page yields no matches and
                        // adds no rows, and the next-page test below still decides whether to go
                        // on.
                        RegexStr = "<tablecellpadding=\"0\"cellspacing=\"0\"class=\"result\"" +
                                                      "id=\"([\\s\\S]*?)\"><tr><tdclass=f><h3class=\"t\">" +
                                                      "<fontsize=-1color=#0000cc><b>【(.+?)】</b></font>" +
                                                      "<adata-click=\"([\\s\\S]*?)\"href=\"(?<FileUrl>[\\s\\S]*?)\"target=\"_blank\">(?<FileName>[\\s\\S]*?)</a></h3>" +
                                                      "<fontsize=-1><fontclass=c>文件格式:</font>" +
                                                      "(?<FileType>[\\s\\S]*?)-" +
                                                      "<adata-nologhref=\"([\\s\\S]*?)\"" +
                                                      "target=\"_blank\">HTML版</a><br>" +
                                                      "(?<FileMark>[\\s\\S]*?)" +
                                                      "<br><spanclass=\"g\">([\\s\\S]*?)" +
                                                      "</span><spandata-nologclass=\"liketip\"id=\"([\\s\\S]*?)\"></span><br></font></td></tr></table>";
                        Regex r = new Regex(RegexStr, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
                        matches = r.Matches(pageContent);
                        string[] aNumber = new string[matches.Count];

                        for (int k = 0; k < matches.Count; k++)
                        {
                            // A stop takes effect only here, at the next parsed result. A page
                            // fetch or size request already under way runs to its end first.
                            if (bStop)
                            {
                                Thread.CurrentThread.Abort();
                            }
                            sFileName = matches[k].Groups["FileName"].Value.Trim().ToString();
                            // Keeps only the part after the fixed prefix, which is what column 3
                            // holds.
                            sFileUrl = matches[k].Groups["FileUrl"].Value.Trim().ToString().Replace(sBaiduDownloadUrl, "");
                            sFileType = matches[k].Groups["FileType"].Value.Trim().ToString();
                            sFileMark = matches[k].Groups["FileMark"].Value.Trim().ToString();

                            // The name passes through the database rules and then loses
                            // punctuation and spaces. The summary passes only through the rules.
                            sFileName = FilterSpecial(KeyReplace(sFileName));
                            sFileMark = KeyReplace(sFileMark);
                            if (bCheckSize == true)
                            {
                                // A size request made on the search thread, so each result waits
                                // for it before being listed.
                                sFileSize = GetFileSize(sBaiduDownloadUrl + sFileUrl);
                            }
                            // Invoke blocks until the UI thread has handled the row, so iStart is
                            // not advanced before the row is added or rejected.
                            list_BookList.Invoke(Set_ListBook, iStart.ToString(), sFileName, sFileType, sFileUrl, sFileMark, sFileSize);
                            //向列表中写入一条数据
                            iStart++;
                        }
                        //下一页判断
                        RegexStr = "class=\"n\">下一页&gt;</a>";
                        //下一页判断
                        re = new Regex(RegexStr, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
                        matches = re.Matches(pageContent);
                        if (matches.Count == 0)
                        {
                            break;
                        }
                        #region  无结果
                    }
                    else
                    {
                        // Passes true, so AddLog sets bStop and re-enables the search inputs.
                        StateBar.Invoke(Set_Text, "未找到相关文档，请确定您的文档扩展名设置正确", true);
                        return;
                    }
                    #endregion
                }

                
            }
                    // Passes true, which returns the button to "开始搜索" and re-enables the inputs.
                    // An aborted thread never reaches this line.
                    StateBar.Invoke(Set_Text, "搜索完毕", true);
        }
        

        /// <summary>
        /// 保存配置文件
        /// </summary>
        public void SaveIni()
        {
            // Writes each column width by index (list_BookList_Width_0, _1, …) and the box texts.
            // Check boxes are stored as "0" or "1". Called at closing and when LoadIni fails.
            Ini myinc = new Ini(sCurrentDir + "/Config.ini");
            for (int i = 0; i < list_BookList.Columns.Count; i++)
            {
                myinc.Writue("Setting", "list_BookList_Width_" + i.ToString().Trim(), list_BookList.Columns[i].Width.ToString());
            }
            myinc.Writue("Setting", "TB_IDEnd", TB_IDEnd.Text);
            myinc.Writue("Setting", "TB_IDStart", TB_IDStart.Text);
            myinc.Writue("Setting", "TB_KeyWord", TB_KeyWord.Text);
            myinc.Writue("Setting", "TB_SavePath", TB_SavePath.Text);
            myinc.Writue("Setting", "TB_Type", TB_Type.Text);
            myinc.Writue("Setting", "TB_Bytes", TB_Bytes.Text);
            myinc.Writue("Setting", "CB_Limited", CB_Limited.Text);
            myinc.Writue("Setting", "CB_CheckSize", Convert.ToInt32(this.CB_CheckSize.Checked).ToString());
            myinc.Writue("Setting", "CB_CheckRepeat", Convert.ToInt32(this.CB_CheckRepeat.Checked).ToString());
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        public void LoadIni()
        {
            // Reads values in the same order SaveIni writes them. Values read before a failure
            // stay applied.
            Ini myinc = new Ini(sCurrentDir + "/Config.ini");
            try
            {
                for (int i = 0; i < list_BookList.Columns.Count; i++)
                {
                    // A missing or non-numeric width throws here and jumps to the catch.
                    list_BookList.Columns[i].Width = Convert.ToInt32(myinc.ReadValue("Setting", "list_BookList_Width_" + i.ToString().Trim()));
                }
                TB_IDEnd.Text = myinc.ReadValue("Setting", "TB_IDEnd");
                TB_IDStart.Text = myinc.ReadValue("Setting", "TB_IDStart");
                TB_KeyWord.Text = myinc.ReadValue("Setting", "TB_KeyWord");
                TB_SavePath.Text = myinc.ReadValue("Setting", "TB_SavePath");
                TB_Type.Text = myinc.ReadValue("Setting", "TB_Type");
                TB_Bytes.Text = myinc.ReadValue("Setting", "TB_Bytes");
                CB_Limited.Text = myinc.ReadValue("Setting", "CB_Limited");
                // Stored as "0"/"1", so the value is parsed to an int first and then to bool.
                CB_CheckSize.Checked = Convert.ToBoolean(Convert.ToInt32(myinc.ReadValue("Setting", "CB_CheckSize")));
                CB_CheckRepeat.Checked = Convert.ToBoolean(Convert.ToInt32(myinc.ReadValue("Setting", "CB_CheckRepeat")));
            }
            catch
            {
                // Any read failure writes the current control values back as the stored settings.
                SaveIni();
            }
        }

        /// <summary>
        /// 状态显示
        /// </summary>
        /// <param name="sStr"></param>
        /// <param name="beStop"></param>
        public void AddLog(string sStr, bool beStop)
        {
            // Writes the first status-bar label. It must run on the UI thread, which is why worker
            // threads call it through Invoke.
            StateBar.Items[0].Text = sStr;
            if (beStop == true)
            {
                // Same idle reset as the stop branch of BTN_Start_Click.
                bStop = true;
                TB_IDEnd.Enabled = true;
                TB_IDStart.Enabled = true;
                TB_Type.Enabled = true;
                TB_KeyWord.Enabled = true;
                BTN_Start.Text = "开始搜索";
            }

        }

        /// <summary>
        /// 活动启动菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_Start_Click(object sender, EventArgs e)
        {
            // Disabled for the length of the handler so a second click cannot start two searches.
            BTN_Start.Enabled = false;
            // Runs in both branches: starting aborts a running search thread, and so does
            // stopping.
            KillAllProcess();
            // The button text doubles as the mode flag; "开始搜索" means no search is running.
            if (BTN_Start.Text == "开始搜索")
            {
                if (TB_Type.Text == "")
                {
                    TB_Type.Focus();
                    BTN_Start.Enabled = true;
                    return;
                }
                // An empty page box starts nothing either, and gets the focus.
                if (TB_IDStart.Text == "" || TB_IDEnd.Text == "")
                {
                    (TB_IDStart.Text == "" ? TB_IDStart : TB_IDEnd).Focus();
                    BTN_Start.Enabled = true;
                    return;
                }
                bStop = false;
                TB_IDEnd.Enabled = false;
                TB_IDStart.Enabled = false;
                TB_Type.Enabled = false;
                TB_KeyWord.Enabled = false;
                // With the keyword "annual report" the query part becomes "annual%20report+" ahead
                // of FileType. An empty keyword gives only the FileType term.
                if (TB_KeyWord.Text.Trim() != "")
                {
                    TB_KeyWordText = Uri.EscapeDataString(TB_KeyWord.Text) + "+";
                }
                else
                {
                    TB_KeyWordText = Uri.EscapeDataString(TB_KeyWord.Text);
                }
                // Copied now so the search thread reads no controls while running.
                bCheckSize = CB_CheckSize.Checked;
                TB_TypeText = TB_Type.Text;
                // The page numbers come from digit-only boxes, found not empty above.
                iIDStart = Convert.ToInt32(TB_IDStart.Text);
                iIDEnd = Convert.ToInt32(TB_IDEnd.Text);
               
                // A new thread for each search. The fields set above are its only inputs.
                pGetDocList = new Thread(GetDocList);
                pGetDocList.Start();
              
                BTN_Start.Text = "停止搜索";
            }
            else
            {
                // The search thread has already been aborted by KillAllProcess; this only records
                // the stop and restores the inputs.
                bStop = true;
                TB_IDEnd.Enabled = true;
                TB_IDStart.Enabled = true;
                TB_Type.Enabled = true;
                TB_KeyWord.Enabled = true;
                BTN_Start.Text = "开始搜索";
            }
            BTN_Start.Enabled = true;
         
        }

        /// <summary>
        /// Only a thread whose state is exactly Running is aborted. In any other state, such as a
        /// blocking wait, the loop does nothing. Errors, including the one from a search thread
        /// that was never created, are swallowed.
        /// </summary>
        private void KillAllProcess()
        {
            try
            {
                while (pGetDocList.ThreadState == ThreadState.Running)
                {
                    pGetDocList.Abort();
                    // Logged once for each abort attempt.
                    AddLog("搜索被终止.", false);
                }

            }
            catch { }
        }

        /// <summary>
        /// 替换管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTN_Replace_Click(object sender, EventArgs e)
        {
            // Opens FormReplace without waiting, so this form stays usable.
            FormReplace fr = new FormReplace();
            fr.Show();
        }

        /// <summary>
        /// 查询对应内容
        /// </summary>
        /// <param name="sSource"></param>
        /// <returns></returns>
        public string KeyReplace(string sSource)
        {
            try
            {
                // Rules are queried again on every call, so a rule edit takes effect on the next
                // result without a restart. Each result costs two queries, one for its name and
                // one for its summary.
                OleDbDataAdapter da = new OleDbDataAdapter("select  * from Tab_Keys where KeyEnable>0", Conn);
                DataSet ds = new DataSet();
                da.Fill(ds, "Tab_Keys");
                //取出对应列表


                for (int i = 0; i < ds.Tables["Tab_Keys"].Rows.Count; i++)
                {

                    // When column 3 (KeyEnable) of the rule row is "1", column 1 is replaced as
                    // plain text. Otherwise column 1 is compiled as a regular expression and each
                    // matched text is replaced by column 2.
                    if (ds.Tables["Tab_Keys"].Rows[i].ItemArray[3].ToString().Trim() == "1")
                    {
                        sSource = sSource.Replace(ds.Tables["Tab_Keys"].Rows[i].ItemArray[1].ToString(), ds.Tables["Tab_Keys"].Rows[i].ItemArray[2].ToString());
                    }
                    else
                    {
                        // Each matched text is replaced everywhere it occurs in the string, not
                        // only at the match position. With pattern \d+ and replacement "#", "a1b1"
                        // first matches "1" and becomes "a#b#". The next match, taken from the
                        // first input, finds "1" again and changes nothing.
                        Regex r = new Regex(ds.Tables["Tab_Keys"].Rows[i].ItemArray[1].ToString(), RegexOptions.Compiled);
                        Match m = r.Match(sSource);
                        m = r.Match(sSource);
                        while (m.Success)
                        {
                            sSource = sSource.Replace(m.ToString(), ds.Tables["Tab_Keys"].Rows[i].ItemArray[2].ToString());
                            m = m.NextMatch();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Rules applied before the failing one stay applied in the returned text. Invoke
                // is used because this runs on the search thread.
                StateBar.Invoke(Set_Text, "替换关键字时出错..."+exp.Message, false);
            }
            return sSource;
        }

        /// <summary>
        /// 选择路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Chdir_Click(object sender, EventArgs e)
        {
            // Only a confirmed choice replaces the save path.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                TB_SavePath.Text = folderBrowserDialog1.SelectedPath;
            }

        }
       
        /// <summary>
        /// 取得URL
        /// </summary>
        /// <param name="URL"></param>
        /// <returns></returns>
        public string GetFileSize(string URL)
        {
            // Sends a full request and reads only the Content-Length header, then closes the
            // response. Integer division gives whole KB: 1536 bytes shows "1KB" and 1023 shows
            // "1023B". Any error yields the failure text, which is written into the size column.
            try
            {
                HttpWebRequest Myrq = (HttpWebRequest)WebRequest.Create(URL);//建立HttpWebRequest对象
                HttpWebResponse myrp = (HttpWebResponse)Myrq.GetResponse();//通过创建HttpWebRequest来创建HttpWebRespons对象
                long totalBytes = myrp.ContentLength; //取回页面长度,实际上就是文件的长度
                myrp.Close();
                if (totalBytes >= 1024)
                {
                    return Convert.ToString((totalBytes / 1024)) + "KB";
                }
                else
                {
                    return Convert.ToString(totalBytes) + "B";
                }
            }
            catch
            {
                return "获取文件大小失败";
            }

        }
        /// <summary>
        /// 下载文件到本地
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="filename"></param>
        public void DownloadFile(string URL, string filename)
        {
            // Runs on a worker thread whose name is its row index. Every status write uses that
            // index.
            bool bException = false;
            float percent = 0;
            list_BookListInvoke("初始化下载");
            HttpWebResponse myrp = null;
            Stream so = null;
            try
            {
                HttpWebRequest Myrq = (HttpWebRequest)WebRequest.Create(URL);
                myrp = (HttpWebResponse)Myrq.GetResponse();
                long totalBytes = myrp.ContentLength; //取回页面长度,实际上就是文件的长度 
                Stream st = myrp.GetResponseStream(); //创建一个Stream,下面从此Stream中读取文件 
                so = new FileStream(filename, FileMode.Create); //创建本地文件写入流 
                long totalDownloadedByte = 0;
                // Buffer size comes from the shared field at this moment, not from when the thread
                // was queued.
                byte[] by = new byte[iTB_Bytes];
                int osize;
                osize = st.Read(by, 0, (int)by.Length); //向Stream流按字节读取0-->(int)by.Length位置 
                while (osize > 0)
                {
                    totalDownloadedByte = osize + totalDownloadedByte; //用于显示百分比的统计 
                    System.Windows.Forms.Application.DoEvents();
                    so.Write(by, 0, osize);
                    osize = st.Read(by, 0, (int)by.Length);
                    // Progress is bytes so far over Content-Length: 4096 of 8192 shows 50%. The
                    // "%" in the text is how other handlers recognise an active download.
                    percent = (float)totalDownloadedByte / (float)totalBytes * 100;
                    list_BookList.Invoke(Set_ListBookDownStatus, Convert.ToInt32(Thread.CurrentThread.Name), percent.ToString() + "%");
                    // Called after every chunk. This is where removing a worker from the pool, or
                    // aborting it, actually stops the download.
                    CheckThreadState();
                }
                so.Close();
                st.Close();
                so.Dispose();
                st.Dispose();
                // "下载完成" is the text the timer looks for to remove the thread from the pool.
                list_BookListInvoke("下载完成");
                bException = true;
            }
            catch (Exception ex)
            {
                // A stopped download ends here too; its file and response are closed so that it
                // leaves no file open and does not hold one of the two connections to the server.
                if (so != null)
                {
                    so.Close();
                }
                if (myrp != null)
                {
                    myrp.Close();
                }
                list_BookListInvoke("下载出错:" + ex.Message);
                bException = true;
            }
            // An abort raised from CheckThreadState also lands in the catch above, and the runtime
            // raises it again at the end of that block, so this code runs only after a normal
            // finish or an ordinary error.
            if (bException == true)
            {
                RemoveThread(Thread.CurrentThread.Name);
            }
            else
            {
                CheckThreadState();
            }
        }
        /// <summary>
        /// Aborts the calling worker if its state is no longer Running, or if its name has left
        /// ALThread. Removing or clearing pool entries therefore stops workers at their next chunk.
        /// </summary>
        public void CheckThreadState()
        {
            if (Thread.CurrentThread.ThreadState != ThreadState.Running)
            {
                Thread.CurrentThread.Abort();
            }
            bool bExists = false;
            for (int i = 0; i < ALThread.Count; i++)
            {
                if (((Thread)ALThread[i]).Name == Thread.CurrentThread.Name)
                {
                    bExists = true;
                    break;
                }
            }
            if (bExists == false)
            {
                Thread.CurrentThread.Abort();
            }
        }
        /// <summary>
        /// Writes the current worker's row status. Any exception from the Invoke is swallowed so a
        /// status write never ends the download.
        /// </summary>
        private void list_BookListInvoke(string sStr)
        {
            try
            {
                list_BookList.Invoke(Set_ListBookDownStatus, Convert.ToInt32(Thread.CurrentThread.Name),	sStr );
            }
            catch { }
        }
     

        /// <summary>
        /// 下载所选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 下载所选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only marks rows as "下载等待"; the timer does the starting. Ready, failed and finished
            // rows are marked, while rows in progress or already waiting are left as they are.
            if (list_BookList.SelectedItems.Count > 0)
            {
                for (int i = 0; i < list_BookList.SelectedItems.Count; i++)
                {
                    string sFileResponse = list_BookList.SelectedItems[i].SubItems[6].Text;
                    if (sFileResponse == "就绪")
                    {
                        list_BookList.SelectedItems[i].SubItems[6].Text = "下载等待";
                        continue;
                    }
                    if (sFileResponse.IndexOf("出错") >= 0)
                    {
                        list_BookList.SelectedItems[i].SubItems[6].Text = "下载等待";
                        continue;
                    }
                    // Re-downloading a finished row is allowed. StartThread then adds a time
                    // suffix if the file name is taken.
                    if (sFileResponse.IndexOf("下载完成") >= 0)
                    {
                        list_BookList.SelectedItems[i].SubItems[6].Text = "下载等待";
                        continue;
                    }
                 
                }
            }
        }

        /// <summary>
        /// Waiting rows go back to ready. A row whose status shows progress is marked for forced
        /// stop and its thread is taken out of the pool, so the worker aborts itself at its next
        /// CheckThreadState.
        /// </summary>
        private void 停止下载ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (list_BookList.SelectedItems.Count > 0)
            {
                for (int i = 0; i < list_BookList.SelectedItems.Count; i++)
                {
                    string sFileResponse = list_BookList.SelectedItems[i].SubItems[6].Text;
                    if (sFileResponse == "下载等待")
                    {
                        list_BookList.SelectedItems[i].SubItems[6].Text = "就绪";
                        continue;
                    }
                    if (sFileResponse.IndexOf("%") > 0)
                    {
                        list_BookList.SelectedItems[i].SubItems[6].Text = "强制停止下载线程";
                        RemoveThread(list_BookList.SelectedItems[i].Index.ToString());
                        continue;
                    }
                    if (sFileResponse.IndexOf("%") > 0)
                    {
                        RemoveThread(list_BookList.SelectedItems[i].Index.ToString());
                        continue;
                    }

                }
            }
        }

        /// <summary>
        /// 定时触发开始下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerProcess_Tick(object sender, EventArgs e)
        {
            // Runs on the UI thread every 1000 ms from construction on. With workers named 3 and 7
            // the label reads "<time> 后台下载线程数:2 {3,7}". With none, "{}" is removed and the label
            // ends after the count.
            try
            {
                ToolTime.Text = DateTime.Now.ToLongTimeString() + " 后台下载线程数:" + this.ALThread.Count.ToString() + " {";
                for (int i = 0; i < this.ALThread.Count; i++)
                {
                    ToolTime.Text += ((Thread)ALThread[i]).Name + ",";
                }
                ToolTime.Text += "}";
                ToolTime.Text = this.ToolTime.Text.Replace(",}", "}").Replace("{}", "");
                for (int i = 0; i < list_BookList.Items.Count; i++)
                {
                    // A waiting row that already has a worker under its index ends the whole tick
                    // with return, leaving later rows for the next tick.
                    if (list_BookList.Items[i].SubItems[6].Text == "下载等待")
                    {
                        for (int j = 0; j < this.ALThread.Count; j++)
                        {
                            if (((Thread)ALThread[j]).Name == i.ToString())
                            {
                                return;
                            }
                        }

                        // StartThread adds to the pool before returning, so the count grows within
                        // the tick. With a limit of 5, three running and four waiting, two start
                        // now and the rest wait.
                        if (ALThread.Count < Convert.ToInt32(this.CB_Limited.Text))
                        {
                            StartThread(i);
                        }
                        continue;
                    }
                    
                    // A forced stop returns the row to ready and drops any pool entry still named
                    // after it.
                    if (list_BookList.Items[i].SubItems[6].Text == "强制停止下载线程")
                    {
                        list_BookList.Items[i].SubItems[6].Text = "就绪";
                        RemoveThread(i.ToString());
                        continue;
                    }
                    // Finished and failed rows release their pool slot here, which frees room
                    // under the limit.
                    if (list_BookList.Items[i].SubItems[6].Text == "下载完成")
                    {
                       RemoveThread(i.ToString());
                        continue;
                    }
                    if (list_BookList.Items[i].SubItems[6].Text.IndexOf("出错") >= 0)
                    {
                        RemoveThread(i.ToString());
                        continue;
                    }

                }
            }
            catch (Exception ex)
            {
                // If StartThread throws before adding its thread (bad buffer size or save path),
                // the row stays waiting and is tried again next tick.
                AddLog("启动下载出错:" + ex.Message, false);
            }
        }

        /// <summary>
        /// 移除对应线程
        /// </summary>
        /// <param name="sThreadName"></param>
        public void RemoveThread(string sThreadName)
        {
            // Matches by thread name, which is the row index as text. A Running thread is aborted
            // before its entry is removed.
            for (int i = 0; i < ALThread.Count; i++)
            {
                if (((Thread)ALThread[i]).Name==sThreadName)
                {
                    try
                    {
                        while (((Thread)ALThread[i]).ThreadState == ThreadState.Running)
                        {
                            ((Thread)ALThread[i]).Abort();
                        }
                    }
                    catch { }
                    ALThread.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Threads not Running are not aborted here. Once the list is cleared, their names are gone
        /// and CheckThreadState ends them at their next chunk.
        /// </summary>
        public void RemoveAllThread()
        {
            for (int i = 0; i < ALThread.Count; i++)
            {
                try
                {
                    while (((Thread)ALThread[i]).ThreadState == ThreadState.Running)
                    {
                        ((Thread)ALThread[i]).Abort();
                    }
                }
                catch { }
            }
            ALThread.Clear();
        }
        /// <summary>
        /// 添加线程
        /// </summary>
        /// <param name="pThread"></param>
        public void AddThread(Thread pThread)
        {
            // Called before Start, so the worker is already listed when its first CheckThreadState
            // looks for its name.
            ALThread.Add(pThread);
        }
        /// <summary>
        /// 启动线程函数
        /// </summary>
        /// <param name="sID"></param>
        public void StartThread(int sID)
        {
            string sFileName;
            string sFileUrl;          
            iTB_Bytes = Convert.ToInt32(TB_Bytes.Text);
            //创建文件
            sSavePath = (TB_SavePath.Text + "\\");
            sSavePath = sSavePath.Replace("\\\\", "\\");
            if (Directory.Exists(sSavePath) == false)
            {
                DirectoryInfo direct = Directory.CreateDirectory(sSavePath);
            }
            // The extension is the current TB_Type text, not the row's type column.
            sFileName = sSavePath + ToFileNamePart(list_BookList.Items[sID].SubItems[1].Text) + "." + TB_Type.Text;
            if (File.Exists(sFileName) == true)
            {
                // On a name clash the short time is added with ":" turned to "-", giving for
                // example "report_14-05.doc".
                sFileName = sSavePath + ToFileNamePart(list_BookList.Items[sID].SubItems[1].Text) + "_" + DateTime.Now.ToShortTimeString().Replace(":", "-") + "." + TB_Type.Text;
            }
            sFileUrl = sBaiduDownloadUrl + list_BookList.Items[sID].SubItems[3].Text;
             // The anonymous delegate captures these locals, so each worker keeps its own URL and
             // path even after sSavePath changes.
             ThreadStart Mythread =delegate() { DownloadFile(sFileUrl, sFileName); };
                Thread thread1 = new Thread(Mythread);
                thread1.Name = sID.ToString();
                this.AddThread(thread1);
                thread1.Start();
        }

        /// <summary>
        /// Removes every character the platform forbids in file names; on Windows "a/b:c" becomes
        /// "abc".
        /// </summary>
        private static string ToFileNamePart(string sName)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                sName = sName.Replace(c.ToString(), string.Empty);
            }
            return sName;
        }

        /// <summary>
        /// 过滤特殊字符
        /// </summary>
        /// <param name="strHtml"></param>
        /// <returns></returns>
        public string FilterSpecial(string strHtml)
        {
            // An empty string is returned unchanged. Otherwise each listed character is removed,
            // including '.', '-' and space, so "Q3-2010 report.v2" becomes "Q32010reportv2".
            if (string.Empty== strHtml)
            {
                return strHtml;
            }
            else
            {
                string[] aryReg = { "'", "?", "<", ">", "%", "\"", ",", ".", "=", ";", "[", "]", "&", "/", "-", "|", " " };
                for (int i = 0; i < aryReg.Length; i++)
                {
                    strHtml = strHtml.Replace(aryReg[i], string.Empty);
                }
                return strHtml;
            }
        }

        /// <summary>
        /// Opens a fixed web address in the default browser, then saves settings.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Process.Start("http://www.piaotian.com/?AppName=WordDown");
            SaveIni();
        }




        private void FormMain_Resize(object sender, EventArgs e)
        {
            // The list fills the window width less 25 pixels and runs down to the status bar,
            // keeping a 40-pixel margin.
            list_BookList.Width = this.Width - 25;
            list_BookList.Height = this.Height - list_BookList.Top - StateBar.Height - 40;
        }

        /// <summary>
        /// Only '0' to '9' (48 to 57) and backspace (8) pass; every other key is swallowed by
        /// setting Handled.
        /// </summary>
        private void TB_IDStart_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if (((e.KeyChar >= 48 && e.KeyChar <= 57) || e.KeyChar == 8))
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Same key filter as TB_IDStart.
        /// </summary>
        private void TB_IDEnd_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if (((e.KeyChar >= 48 && e.KeyChar <= 57) || e.KeyChar == 8))
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Same key filter as TB_IDStart.
        /// </summary>
        private void TB_Bytes_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if (((e.KeyChar >= 48 && e.KeyChar <= 57) || e.KeyChar == 8))
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Rebuilds the path the way StartThread first names a file, so a copy saved with a time
        /// suffix is not found by it. Only the first selected row is used.
        /// </summary>
        private void 打开文档ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (list_BookList.SelectedItems.Count > 0)
            {
                sSavePath = (TB_SavePath.Text + "\\");
                sSavePath = sSavePath.Replace("\\\\", "\\");
                string sFileName = sSavePath + ToFileNamePart(list_BookList.SelectedItems[0].SubItems[1].Text) + "." + TB_Type.Text;
                if (list_BookList.SelectedItems[0].SubItems[6].Text.IndexOf("%") < 0)
                {
                    if (File.Exists(sFileName) == true)
                    {
                        Process.Start(sFileName);
                    }
                    else
                    {
                        MessageBox.Show("请确定该文档您已经下载完毕了"+"\r\n文件路径:"+sFileName,"文件不存在",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("该文件正在下载中，请稍后再试" + "\r\n文件路径:" + sFileName, "文件下载中", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// The open item is enabled only when the first selected row's file exists and the row
        /// shows no progress. With no selection the whole menu is disabled.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            this.打开文档ToolStripMenuItem.Enabled = true;
            this.contextMenu.Enabled = true;
            if (list_BookList.SelectedItems.Count > 0)
            {
                sSavePath = (TB_SavePath.Text + "\\");
                sSavePath = sSavePath.Replace("\\\\", "\\");
                string sFileName = sSavePath + ToFileNamePart(list_BookList.SelectedItems[0].SubItems[1].Text) + "." + TB_Type.Text;
                if (list_BookList.SelectedItems[0].SubItems[6].Text.IndexOf("%") < 0)
                {
                    if (File.Exists(sFileName) != true)
                    {
                        this.打开文档ToolStripMenuItem.Enabled = false;
                    }
                }
                else
                {
                    this.打开文档ToolStripMenuItem.Enabled = false;
                }
            }
            else
            {
                this.contextMenu.Enabled = false;
                this.导入结果列表ToolStripMenuItem.Enabled = true;
            }
        }


        private void toolStripStatusLabel2_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.studio.example/");
        }

        /// <summary>
        /// Also reached by Ctrl+A in the list.
        /// </summary>
        private void 全选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < list_BookList.Items.Count; i++)
            {
                list_BookList.Items[i].Selected = true;
            }
        }

        /// <summary>
        /// Workers are stopped first because they write status by row index, which clearing would
        /// leave pointing at no row.
        /// </summary>
        private void 清空ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveAllThread();
            list_BookList.Items.Clear();
        }

        private void 停止所有下载ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveAllThread();
        }

        /// <summary>
        /// Existing comment covers the rule. The check looks at each worker's row: with rows 2 and
        /// 5 selected, a worker on row 4 blocks deletion, while one on row 1 does not.
        /// </summary>
        private void 删除所选项ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (list_BookList.SelectedItems.Count > 0)
            {
                // Download threads address rows by index, so no row may be removed ahead of a
                // download that goes on.
                for (int j = 0; j < ALThread.Count; j++)
                {
                    // Thread names are row indexes, so parsing them gives the row each worker
                    // writes to.
                    int iRow = Convert.ToInt32(((Thread)ALThread[j]).Name);
                    if (iRow > list_BookList.SelectedIndices[0] && list_BookList.Items[iRow].Selected == false)
                    {
                        MessageBox.Show("有下载任务进行中，不允许删除其前面的项！", "操作未成功");
                        return;
                    }
                }
                // The count is fixed at the start and the first remaining selected row is removed
                // each pass. Its thread, if any, is dropped first, and rows after it shift up one
                // place.
                for (int i = list_BookList.SelectedItems.Count; i > 0; i--)
                {
                    RemoveThread(list_BookList.SelectedItems[0].Index.ToString()); //删除所选项对应的线程
                    list_BookList.SelectedItems[0].Remove();
                }
            }
        }

        private void list_BookList_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        /// <summary>
        /// The dialog's return value is not read. The FileOk handler sets Tag to "OK", and that tag
        /// is the sign the user confirmed.
        /// </summary>
        public void OutputDataExcel()
        {
            saveFileDialog1.Title = "请选择导出的EXCEL文件存放路径";
            saveFileDialog1.FileName = "文档搜索结果-" + DateTime.Now.ToShortDateString();
            saveFileDialog1.Filter = "Excel文档(*.xls)|*.xls";
            saveFileDialog1.ShowDialog();
            Thread.Sleep(100);
            if (saveFileDialog1.FileName != "" && Convert.ToString(saveFileDialog1.Tag) == "OK")
            {
                string path = saveFileDialog1.FileName;
                saveFileDialog1.Tag = "";
                try
                {
                    // Hidden Excel automation: row 1 takes the column headers and list rows start
                    // at row 2.
                    Microsoft.Office.Interop.Excel.Application MyExcel = new Microsoft.Office.Interop.Excel.Application();
                    MyExcel.Visible = false;
                    Microsoft.Office.Interop.Excel.Workbook wBook = MyExcel.Workbooks.Add(true);
                    for (int i = 0; i <= list_BookList.Columns.Count - 1; i++)
                    {
                        MyExcel.Cells[1, i + 1] = list_BookList.Columns[i].Text;   //添加标题
                    }
                    for (int i = 0; i < list_BookList.Items.Count; i++)
                    {
                        for (int j = 0; j < list_BookList.Columns.Count; j++)
                        {
                            // The leading apostrophe makes Excel keep each cell as text, so a
                            // value like "0012" keeps its zeros. The header texts are the column
                            // names the import reads back.
                            MyExcel.Cells[i + 2, j + 1] = "'" + list_BookList.Items[i].SubItems[j].Text;
                        }
                    }
                    wBook.SaveCopyAs(path);
                    MessageBox.Show("已导出搜索结果到" + path, "恭喜，导出成功");
                    saveFileDialog1.Tag = "";
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Ctrl+A in the list selects every row.
        /// </summary>
        private void list_BookList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                全选ToolStripMenuItem_Click(null, null);
            }
        }

        private void Btn_Output_Click(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Marks the save dialog as confirmed for OutputDataExcel.
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            saveFileDialog1.Tag = "OK";
        }

        /// <summary>
        /// Menu entry for the Excel export.
        /// </summary>
        private void 导出搜索结果ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OutputDataExcel();
        }

        /// <summary>
        /// Opens a fixed web address in the default browser.
        /// </summary>
        private void toolStripStatusLabel4_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.studio.example/post/DocumentsDownloadPlan_2175.html");
        }

        /// <summary>
        /// Selects every row that has a worker in the pool, matched by thread name.
        /// </summary>
        private void ToolTime_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < list_BookList.Items.Count; i++)
            {
                for (int j = 0; j < this.ALThread.Count; j++)
                {
                    if (((Thread)ALThread[j]).Name == i.ToString())
                    {
                        list_BookList.Items[i].Selected = true;
                    }
                }
            }
        }

        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs each request on the UI thread, one selected row at a time. DoEvents lets "正在获取..."
        /// appear before the request blocks.
        /// </summary>
        private void 获取文件大小ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (list_BookList.SelectedItems.Count > 0)
            {
                for (int i = 0; i < list_BookList.SelectedItems.Count; i++)
                {
                    list_BookList.SelectedItems[i].SubItems[5].Text = "正在获取...";
                    System.Windows.Forms.Application.DoEvents();
                    list_BookList.SelectedItems[i].SubItems[5].Text = GetFileSize(sBaiduDownloadUrl + list_BookList.SelectedItems[i].SubItems[3].Text);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Refused while any worker exists, because sorting moves rows and workers write to rows by
        /// index.
        /// </summary>
        private void list_BookList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (ALThread.Count > 0)
            {
                MessageBox.Show("有下载任务进行中，不允许进行排序操作！","操作未成功");
            }
            else
            {
            // 检查点击的列是不是现在的排序列.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // 重新设置此列的排序方法.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    // Clicking the current sort column flips its direction; a new column starts
                    // ascending.
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // 设置排序列，默认为正向排序
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // 用新的排序方法对ListView排序
            list_BookList.Sort();

            }
        }

        /// <summary>
        /// Reads Sheet1 with its first row as column names. The names must match the export
        /// headers: 文件名, 文件类型, URL(加密了), 文件摘要, 文件大小.
        /// </summary>
        private void 导入结果列表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openFileDialog1.ShowDialog();
            if (openFileDialog1.FileName != "" && Convert.ToString(openFileDialog1.Tag) == "OK")
            {
                OleDbConnection mycon = null;
                try
                {
                    //IMEX=1 ，使用混合数据导出，解决所有行的数据不一致问题
                    string strConn = " Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.openFileDialog1.FileName+";Extended Properties='Excel 8.0;HDR=Yes;IMEX=1'";
                    mycon = new OleDbConnection(strConn);
                    mycon.Open();
                    string strCom = " SELECT * FROM [Sheet1$] ";
                    OleDbDataAdapter myda = new OleDbDataAdapter(strCom, mycon);
                    DataSet ds = new DataSet();
                    myda.Fill(ds,"Sheet1");
                    DataTable mytable = ds.Tables["Sheet1"];
                    // Numbering continues from the current row count.
                    int xuhao = this.list_BookList.Items.Count;

                    foreach (DataRow row in mytable.Rows)
                    {
                        // Rows go through ListBookSet, so the duplicate check and the empty-name
                        // rule apply. The message below counts every sheet row, including any that
                        // were dropped.
                        list_BookList.Invoke(Set_ListBook, xuhao.ToString(), row["文件名"].ToString(), row["文件类型"].ToString(), row["URL(加密了)"].ToString(), row["文件摘要"].ToString(), row["文件大小"].ToString());
                        xuhao++;
                    } 
                    MessageBox.Show("导入完毕，共读取"+mytable.Rows.Count.ToString()+"条记录", "导入完毕");
                    mycon.Close();
                    mycon.Dispose();
                    myda.Dispose();
                    ds.Dispose();
                    openFileDialog1.Tag = "";
                    
                }
                catch
                {
                    // The connection is closed if it was created; the message box covers any
                    // failure from opening to reading.
                    if (mycon != null)
                    {
                        mycon.Close();
                    }
                    MessageBox.Show("文件读取错误，请确定该文档没有被独占或者是正确的格式", "读取失败");
                }
            }
        }

        /// <summary>
        /// Marks the open dialog as confirmed for the import handler.
        /// </summary>
        private void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
           
             openFileDialog1.Tag = "OK";
        }

        /// <summary>
        /// Same action as the export menu entry.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            导出搜索结果ToolStripMenuItem_Click(null,null);
        }

        /// <summary>
        /// Same action as the import menu entry.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            导入结果列表ToolStripMenuItem_Click(null,null);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// Holds the components created with this container (context menu, timer) so Dispose
        /// releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the container's components, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every handler. The column order set here fixes the indices
        /// used in code, and timerProcess is enabled with a 1000 ms interval, so the download
        /// scheduler runs from construction on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.list_BookList = new System.Windows.Forms.ListView();
            this.CH_ID = new System.Windows.Forms.ColumnHeader();
            this.CH_FILENAME = new System.Windows.Forms.ColumnHeader();
            this.CH_Type = new System.Windows.Forms.ColumnHeader();
            this.CH_URL = new System.Windows.Forms.ColumnHeader();
            this.CH_Mark = new System.Windows.Forms.ColumnHeader();
            this.CH_FileSize = new System.Windows.Forms.ColumnHeader();
            this.CH_DownLoad = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.工作室ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.下载所选ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.停止下载ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.停止所有下载ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.获取文件大小ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.全选ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清空ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除所选项ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.导出搜索结果ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导入结果列表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TB_IDStart = new System.Windows.Forms.TextBox();
            this.TB_IDEnd = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.TB_KeyWord = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TB_SavePath = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.CB_Limited = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.timerProcess = new System.Windows.Forms.Timer(this.components);
            this.StateBar = new System.Windows.Forms.StatusStrip();
            this.ToolState = new System.Windows.Forms.ToolStripStatusLabel();
            this.ToolTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CB_CheckRepeat = new System.Windows.Forms.CheckBox();
            this.CB_CheckSize = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.TB_Bytes = new System.Windows.Forms.TextBox();
            this.Btn_Chdir = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.TB_Type = new System.Windows.Forms.ComboBox();
            this.BTN_Start = new System.Windows.Forms.Button();
            this.BTN_Replace = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.contextMenu.SuspendLayout();
            this.StateBar.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // list_BookList
            // 
            this.list_BookList.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.list_BookList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CH_ID,
            this.CH_FILENAME,
            this.CH_Type,
            this.CH_URL,
            this.CH_Mark,
            this.CH_FileSize,
            this.CH_DownLoad});
            this.list_BookList.ContextMenuStrip = this.contextMenu;
            this.list_BookList.FullRowSelect = true;
            this.list_BookList.GridLines = true;
            this.list_BookList.Location = new System.Drawing.Point(0, 92);
            this.list_BookList.Name = "list_BookList";
            this.list_BookList.ShowItemToolTips = true;
            this.list_BookList.Size = new System.Drawing.Size(869, 400);
            this.list_BookList.TabIndex = 0;
            this.list_BookList.UseCompatibleStateImageBehavior = false;
            this.list_BookList.View = System.Windows.Forms.View.Details;
            this.list_BookList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.list_BookList_ColumnClick);
            this.list_BookList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.list_BookList_KeyPress);
            this.list_BookList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.list_BookList_KeyDown);
            // 
            // CH_ID
            // 
            this.CH_ID.Text = "序号";
            // 
            // CH_FILENAME
            // 
            this.CH_FILENAME.Text = "文件名";
            this.CH_FILENAME.Width = 204;
            // 
            // CH_Type
            // 
            this.CH_Type.Text = "文件类型";
            // 
            // CH_URL
            // 
            this.CH_URL.Text = "URL(加密了)";
            this.CH_URL.Width = 197;
            // 
            // CH_Mark
            // 
            this.CH_Mark.Text = "文件摘要";
            this.CH_Mark.Width = 158;
            // 
            // CH_FileSize
            // 
            this.CH_FileSize.Text = "文件大小";
            // 
            // CH_DownLoad
            // 
            this.CH_DownLoad.Text = "下载状态";
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.工作室ToolStripMenuItem,
            this.toolStripMenuItem2,
            this.下载所选ToolStripMenuItem,
            this.停止下载ToolStripMenuItem,
            this.停止所有下载ToolStripMenuItem,
            this.获取文件大小ToolStripMenuItem,
            this.打开文档ToolStripMenuItem,
            this.toolStripMenuItem1,
            this.全选ToolStripMenuItem,
            this.清空ToolStripMenuItem,
            this.删除所选项ToolStripMenuItem1,
            this.toolStripMenuItem3,
            this.导出搜索结果ToolStripMenuItem,
            this.导入结果列表ToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(253, 264);
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // 工作室ToolStripMenuItem
            // 
            this.工作室ToolStripMenuItem.Enabled = false;
            this.工作室ToolStripMenuItem.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.工作室ToolStripMenuItem.ForeColor = System.Drawing.Color.Blue;
            this.工作室ToolStripMenuItem.Name = "工作室ToolStripMenuItem";
            this.工作室ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.工作室ToolStripMenuItem.Text = "示例工作室[www.studio.example]";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(249, 6);
            // 
            // 下载所选ToolStripMenuItem
            // 
            this.下载所选ToolStripMenuItem.Name = "下载所选ToolStripMenuItem";
            this.下载所选ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.下载所选ToolStripMenuItem.Text = "下载所选";
            this.下载所选ToolStripMenuItem.Click += new System.EventHandler(this.下载所选ToolStripMenuItem_Click);
            // 
            // 停止下载ToolStripMenuItem
            // 
            this.停止下载ToolStripMenuItem.Name = "停止下载ToolStripMenuItem";
            this.停止下载ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.停止下载ToolStripMenuItem.Text = "停止下载(不支持断点续创)";
            this.停止下载ToolStripMenuItem.Click += new System.EventHandler(this.停止下载ToolStripMenuItem_Click);
            // 
            // 停止所有下载ToolStripMenuItem
            // 
            this.停止所有下载ToolStripMenuItem.Name = "停止所有下载ToolStripMenuItem";
            this.停止所有下载ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.停止所有下载ToolStripMenuItem.Text = "停止所有下载线程";
            this.停止所有下载ToolStripMenuItem.Click += new System.EventHandler(this.停止所有下载ToolStripMenuItem_Click);
            // 
            // 获取文件大小ToolStripMenuItem
            // 
            this.获取文件大小ToolStripMenuItem.Name = "获取文件大小ToolStripMenuItem";
            this.获取文件大小ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.获取文件大小ToolStripMenuItem.Text = "获取文件大小";
            this.获取文件大小ToolStripMenuItem.Click += new System.EventHandler(this.获取文件大小ToolStripMenuItem_Click);
            // 
            // 打开文档ToolStripMenuItem
            // 
            this.打开文档ToolStripMenuItem.Name = "打开文档ToolStripMenuItem";
            this.打开文档ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.打开文档ToolStripMenuItem.Text = "打开文档(所选项中第一个)";
            this.打开文档ToolStripMenuItem.Click += new System.EventHandler(this.打开文档ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(249, 6);
            // 
            // 全选ToolStripMenuItem
            // 
            this.全选ToolStripMenuItem.Name = "全选ToolStripMenuItem";
            this.全选ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.全选ToolStripMenuItem.Text = "选择全部";
            this.全选ToolStripMenuItem.Click += new System.EventHandler(this.全选ToolStripMenuItem_Click);
            // 
            // 清空ToolStripMenuItem
            // 
            this.清空ToolStripMenuItem.Name = "清空ToolStripMenuItem";
            this.清空ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.清空ToolStripMenuItem.Text = "清空所有";
            this.清空ToolStripMenuItem.Click += new System.EventHandler(this.清空ToolStripMenuItem_Click);
            // 
            // 删除所选项ToolStripMenuItem1
            // 
            this.删除所选项ToolStripMenuItem1.Name = "删除所选项ToolStripMenuItem1";
            this.删除所选项ToolStripMenuItem1.Size = new System.Drawing.Size(252, 22);
            this.删除所选项ToolStripMenuItem1.Text = "删除所选项";
            this.删除所选项ToolStripMenuItem1.Click += new System.EventHandler(this.删除所选项ToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(249, 6);
            // 
            // 导出搜索结果ToolStripMenuItem
            // 
            this.导出搜索结果ToolStripMenuItem.Name = "导出搜索结果ToolStripMenuItem";
            this.导出搜索结果ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.导出搜索结果ToolStripMenuItem.Text = "导出搜索结果";
            this.导出搜索结果ToolStripMenuItem.Click += new System.EventHandler(this.导出搜索结果ToolStripMenuItem_Click);
            // 
            // 导入结果列表ToolStripMenuItem
            // 
            this.导入结果列表ToolStripMenuItem.Name = "导入结果列表ToolStripMenuItem";
            this.导入结果列表ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.导入结果列表ToolStripMenuItem.Text = "导入结果列表";
            this.导入结果列表ToolStripMenuItem.Click += new System.EventHandler(this.导入结果列表ToolStripMenuItem_Click);
            // 
            // TB_IDStart
            // 
            this.TB_IDStart.Location = new System.Drawing.Point(157, 47);
            this.TB_IDStart.Name = "TB_IDStart";
            this.TB_IDStart.Size = new System.Drawing.Size(37, 21);
            this.TB_IDStart.TabIndex = 1;
            this.TB_IDStart.Text = "1";
            this.TB_IDStart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TB_IDStart_KeyPress);
            // 
            // TB_IDEnd
            // 
            this.TB_IDEnd.Location = new System.Drawing.Point(219, 47);
            this.TB_IDEnd.Name = "TB_IDEnd";
            this.TB_IDEnd.Size = new System.Drawing.Size(34, 21);
            this.TB_IDEnd.TabIndex = 3;
            this.TB_IDEnd.Text = "10";
            this.TB_IDEnd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TB_IDEnd_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(120, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "页码:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(199, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "到";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 39;
            this.label3.Text = "扩展名:";
            // 
            // TB_KeyWord
            // 
            this.TB_KeyWord.Location = new System.Drawing.Point(68, 20);
            this.TB_KeyWord.Name = "TB_KeyWord";
            this.TB_KeyWord.Size = new System.Drawing.Size(185, 21);
            this.TB_KeyWord.TabIndex = 40;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 12);
            this.label4.TabIndex = 41;
            this.label4.Text = "关键字:";
            // 
            // TB_SavePath
            // 
            this.TB_SavePath.Location = new System.Drawing.Point(95, 18);
            this.TB_SavePath.Name = "TB_SavePath";
            this.TB_SavePath.Size = new System.Drawing.Size(145, 21);
            this.TB_SavePath.TabIndex = 43;
            this.TB_SavePath.Text = "c:\\";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 12);
            this.label5.TabIndex = 44;
            this.label5.Text = "文件保存位置:";
            // 
            // CB_Limited
            // 
            this.CB_Limited.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CB_Limited.FormattingEnabled = true;
            this.CB_Limited.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "15",
            "20",
            "50",
            "100",
            "1000",
            "10000"});
            this.CB_Limited.Location = new System.Drawing.Point(246, 47);
            this.CB_Limited.Name = "CB_Limited";
            this.CB_Limited.Size = new System.Drawing.Size(58, 20);
            this.CB_Limited.TabIndex = 46;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(157, 50);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 12);
            this.label6.TabIndex = 47;
            this.label6.Text = "下载任务限制:";
            // 
            // timerProcess
            // 
            this.timerProcess.Enabled = true;
            this.timerProcess.Interval = 1000;
            this.timerProcess.Tick += new System.EventHandler(this.timerProcess_Tick);
            // 
            // StateBar
            // 
            this.StateBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolState,
            this.ToolTime,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4});
            this.StateBar.Location = new System.Drawing.Point(0, 495);
            this.StateBar.Name = "StateBar";
            this.StateBar.Size = new System.Drawing.Size(1050, 22);
            this.StateBar.TabIndex = 48;
            this.StateBar.Text = "statusStrip1";
            // 
            // ToolState
            // 
            this.ToolState.Name = "ToolState";
            this.ToolState.Size = new System.Drawing.Size(56, 17);
            this.ToolState.Text = "准备就绪";
            // 
            // ToolTime
            // 
            this.ToolTime.ForeColor = System.Drawing.Color.Red;
            this.ToolTime.Name = "ToolTime";
            this.ToolTime.Size = new System.Drawing.Size(32, 17);
            this.ToolTime.Text = "时间";
            this.ToolTime.ToolTipText = "点击此处查看所有正在下载的任务";
            this.ToolTime.Click += new System.EventHandler(this.ToolTime_Click);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(132, 17);
            this.toolStripStatusLabel1.Text = "示例工作室 原创作品";
            this.toolStripStatusLabel1.Click += new System.EventHandler(this.toolStripStatusLabel1_Click);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolStripStatusLabel2.ForeColor = System.Drawing.Color.Blue;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(96, 17);
            this.toolStripStatusLabel2.Text = "www.studio.example";
            this.toolStripStatusLabel2.Click += new System.EventHandler(this.toolStripStatusLabel2_Click);
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(402, 17);
            this.toolStripStatusLabel3.Text = "承接信息采集类，群发类，数据管理类软件定制业务 作者QQ:10000000 ";
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolStripStatusLabel4.ForeColor = System.Drawing.Color.Blue;
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            this.toolStripStatusLabel4.Size = new System.Drawing.Size(56, 17);
            this.toolStripStatusLabel4.Text = "检查更新";
            this.toolStripStatusLabel4.Click += new System.EventHandler(this.toolStripStatusLabel4_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CB_CheckRepeat);
            this.groupBox1.Controls.Add(this.CB_CheckSize);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.TB_Bytes);
            this.groupBox1.Controls.Add(this.TB_SavePath);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.Btn_Chdir);
            this.groupBox1.Controls.Add(this.CB_Limited);
            this.groupBox1.Location = new System.Drawing.Point(434, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(391, 78);
            this.groupBox1.TabIndex = 49;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "下载设置";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // CB_CheckRepeat
            // 
            this.CB_CheckRepeat.AutoSize = true;
            this.CB_CheckRepeat.ForeColor = System.Drawing.Color.Red;
            this.CB_CheckRepeat.Location = new System.Drawing.Point(310, 22);
            this.CB_CheckRepeat.Name = "CB_CheckRepeat";
            this.CB_CheckRepeat.Size = new System.Drawing.Size(78, 16);
            this.CB_CheckRepeat.TabIndex = 51;
            this.CB_CheckRepeat.Text = "防URL重复";
            this.CB_CheckRepeat.UseVisualStyleBackColor = true;
            // 
            // CB_CheckSize
            // 
            this.CB_CheckSize.AutoSize = true;
            this.CB_CheckSize.ForeColor = System.Drawing.Color.Red;
            this.CB_CheckSize.Location = new System.Drawing.Point(310, 50);
            this.CB_CheckSize.Name = "CB_CheckSize";
            this.CB_CheckSize.Size = new System.Drawing.Size(72, 16);
            this.CB_CheckSize.TabIndex = 50;
            this.CB_CheckSize.Text = "检测大小";
            this.CB_CheckSize.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 50);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 12);
            this.label7.TabIndex = 49;
            this.label7.Text = "下载缓存设置:";
            // 
            // TB_Bytes
            // 
            this.TB_Bytes.Location = new System.Drawing.Point(95, 45);
            this.TB_Bytes.Name = "TB_Bytes";
            this.TB_Bytes.Size = new System.Drawing.Size(57, 21);
            this.TB_Bytes.TabIndex = 48;
            this.TB_Bytes.Text = "4096";
            this.TB_Bytes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TB_Bytes_KeyPress);
            // 
            // Btn_Chdir
            // 
            this.Btn_Chdir.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Btn_Chdir.Location = new System.Drawing.Point(246, 18);
            this.Btn_Chdir.Name = "Btn_Chdir";
            this.Btn_Chdir.Size = new System.Drawing.Size(58, 23);
            this.Btn_Chdir.TabIndex = 45;
            this.Btn_Chdir.Text = "浏览";
            this.Btn_Chdir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.Btn_Chdir.UseVisualStyleBackColor = true;
            this.Btn_Chdir.Click += new System.EventHandler(this.Btn_Chdir_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.TB_Type);
            this.groupBox2.Controls.Add(this.BTN_Start);
            this.groupBox2.Controls.Add(this.BTN_Replace);
            this.groupBox2.Controls.Add(this.TB_KeyWord);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.TB_IDEnd);
            this.groupBox2.Controls.Add(this.TB_IDStart);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(5, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(423, 78);
            this.groupBox2.TabIndex = 50;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "搜索选项";
            // 
            // TB_Type
            // 
            this.TB_Type.FormattingEnabled = true;
            this.TB_Type.Items.AddRange(new object[] {
            "doc",
            "docx",
            "xls",
            "pdf",
            "ppt",
            "lrc"});
            this.TB_Type.Location = new System.Drawing.Point(68, 47);
            this.TB_Type.Name = "TB_Type";
            this.TB_Type.Size = new System.Drawing.Size(46, 20);
            this.TB_Type.TabIndex = 43;
            // 
            // BTN_Start
            // 
            this.BTN_Start.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BTN_Start.Image = global::WordDown.Properties.Resources.Toolbar___Find;
            this.BTN_Start.Location = new System.Drawing.Point(259, 21);
            this.BTN_Start.Name = "BTN_Start";
            this.BTN_Start.Size = new System.Drawing.Size(75, 47);
            this.BTN_Start.TabIndex = 42;
            this.BTN_Start.Text = "开始搜索";
            this.BTN_Start.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.BTN_Start.UseVisualStyleBackColor = true;
            this.BTN_Start.Click += new System.EventHandler(this.BTN_Start_Click);
            // 
            // BTN_Replace
            // 
            this.BTN_Replace.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BTN_Replace.Image = global::WordDown.Properties.Resources._1;
            this.BTN_Replace.Location = new System.Drawing.Point(340, 21);
            this.BTN_Replace.Name = "BTN_Replace";
            this.BTN_Replace.Size = new System.Drawing.Size(75, 47);
            this.BTN_Replace.TabIndex = 37;
            this.BTN_Replace.Text = "替换管理";
            this.BTN_Replace.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.BTN_Replace.UseVisualStyleBackColor = true;
            this.BTN_Replace.Click += new System.EventHandler(this.BTN_Replace_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "*.xls";
            this.openFileDialog1.Filter = "EXCEL文件|*.xls|所有文件|*.*";
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 19);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 51;
            this.button1.Text = "导出结果";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(6, 45);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 52;
            this.button2.Text = "导入结果";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.button2);
            this.groupBox3.Controls.Add(this.button1);
            this.groupBox3.Location = new System.Drawing.Point(831, 7);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(89, 79);
            this.groupBox3.TabIndex = 53;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "数据操作";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1050, 517);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.StateBar);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.list_BookList);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "斗波文档搜索批量下载工具 免费版[示例工作室 www.studio.example]";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            this.contextMenu.ResumeLayout(false);
            this.StateBar.ResumeLayout(false);
            this.StateBar.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Columns by index: 0 number, 1 file name, 2 type, 3 URL tail, 4 summary, 5 size, 6
        /// status.
        /// </summary>
        private System.Windows.Forms.ListView list_BookList;
        private System.Windows.Forms.ColumnHeader CH_ID;
        private System.Windows.Forms.ColumnHeader CH_FILENAME;
        private System.Windows.Forms.ColumnHeader CH_URL;
        private System.Windows.Forms.TextBox TB_IDStart;
        private System.Windows.Forms.TextBox TB_IDEnd;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ColumnHeader CH_Type;
        private System.Windows.Forms.ColumnHeader CH_Mark;
        private System.Windows.Forms.Button BTN_Replace;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TB_KeyWord;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ColumnHeader CH_DownLoad;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem 下载所选ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 停止下载ToolStripMenuItem;
        private System.Windows.Forms.TextBox TB_SavePath;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button Btn_Chdir;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Drop-down list whose text is the maximum number of workers the timer keeps in the pool.
        /// </summary>
        private System.Windows.Forms.ComboBox CB_Limited;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// The download scheduler; its tick handler starts and retires workers.
        /// </summary>
        private System.Windows.Forms.Timer timerProcess;
        /// <summary>
        /// Item 0, ToolState, is the label AddLog writes to.
        /// </summary>
        private System.Windows.Forms.StatusStrip StateBar;
        private System.Windows.Forms.ToolStripStatusLabel ToolState;
        /// <summary>
        /// Shows the time and the pool's thread names each tick; a click selects those rows.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel ToolTime;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button BTN_Start;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox TB_Bytes;
        private System.Windows.Forms.ToolStripMenuItem 打开文档ToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripMenuItem 工作室ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 全选ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 清空ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除所选项ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 停止所有下载ToolStripMenuItem;
        /// <summary>
        /// Its Tag holds "OK" once FileOk has fired, until the export resets it.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem 导出搜索结果ToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        /// <summary>
        /// An editable combo box. Its text is both the search file type and the extension of saved
        /// files.
        /// </summary>
        private System.Windows.Forms.ComboBox TB_Type;
        private System.Windows.Forms.ToolStripMenuItem 导入结果列表ToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader CH_FileSize;
        /// <summary>
        /// Read once per search into bCheckSize.
        /// </summary>
        private System.Windows.Forms.CheckBox CB_CheckSize;
        /// <summary>
        /// When checked, ListBookSet refuses rows whose URL tail is already listed.
        /// </summary>
        private System.Windows.Forms.CheckBox CB_CheckRepeat;
        private System.Windows.Forms.ToolStripMenuItem 获取文件大小ToolStripMenuItem;
        /// <summary>
        /// Its Tag holds "OK" once FileOk has fired, until a successful import resets it.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.GroupBox groupBox3;

    }
}
