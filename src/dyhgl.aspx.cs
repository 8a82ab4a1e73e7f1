/*
 * Serves an admin-only user management page: it lists rows of table ta02yhmc with optional
 * job-number and name filters and paging, exports the filtered list to an .xls workbook, and
 * bulk-imports users from an uploaded .xls sheet. The static flist builds the list HTML and saves
 * its SQL in the session property sql. Button1_Click reuses that SQL, so the export holds the same
 * filtered rows without paging. If the session holds no query yet, it calls flist first to create
 * one. Buttonup_Click reads rows from the upload and inserts each job number that ta02yhmc does
 * not already hold.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.IO;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;
using System.Text;

using System.Web.Services;
using System.Web.Script.Services;
using System.Web.SessionState;

using MySql.Data.MySqlClient;


public partial class dyhgl : System.Web.UI.Page
{
    /// <summary>
    /// Set by Buttonup_Click to the path of the saved upload; no other shown code reads it.
    /// </summary>
    private string fileName;
    /// <summary>
    /// Assigned in Buttonup_Click while the uploaded file is parsed; it stays null until an import
    /// runs.
    /// </summary>
    private NPOI.SS.UserModel.IWorkbook workbook;
    /// <summary>
    /// Opened and closed inside the using block of Buttonup_Click.
    /// </summary>
    private System.IO.FileStream fs;

    /// <summary>
    /// Recomputed in Page_Load on every request, postbacks included.
    /// </summary>
    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";
    public string fvxymc = "";
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dyhgledit");
    /// <summary>
    /// Static, so one value is shared by every request in the application; flist passes it to
    /// GetFileName to build the pager link base.
    /// </summary>
    public static string webfilename1 = "";
    //条件查询
    public static String sql { get { return Convert.ToString(HttpContext.Current.Session["dyhglsql"]); } set { HttpContext.Current.Session["dyhglsql"] = value; } }
    /// <summary>
    /// Guard checks run before anything else; each redirect is followed by Response.End so the rest
    /// of the page does not run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (QHDEDUPAGE.PDTJSTR()) { Response.Redirect("zerror.aspx?bz=accesserr"); Response.End(); }
        // ScanAdmin returns a target URL when the caller must be sent elsewhere; a result of one
        // character or less means access is allowed.
        string str = QHDEDUPAGE.ScanAdmin("0");
        if (str.Length > 1) { Response.Redirect(str); Response.End(); }//系统管理员

        if (!IsPostBack)
        {
            // Comma-separated rules of the form field|rule|message|extra are turned into
            // client-side validation script, only on the first GET, since JS_div keeps its content
            // across postbacks.
            string xt_userjs = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs(
                "act|16|页面错误！,id|16|页面错误id！,fvyhgh|4|工号需4位以上|4,fvyhxm|0|请输入姓名！,fiyhlx|1|请选择权限类型！,fvyhdh|3|请输入手机号！|11," +
                "fvyhyx|5|请输入邮箱！,fvyhsm|0|说明可为“无”！,fbsfky|12|请选择"
                );
            JS_div.InnerHtml = xt_userjs;//在页头上添加脚本函数
        }
        // Navigation menu depends on the user type held in session key qyytxfiyhlx.
        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]));
        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();
    }

    /*----------------------------------以下开始为其他函数代码区-------------------------------------------*/
    //以下为开始native文件的函数区
    public static string flist()  //获取文件列表
    {
        // Builds the table rows for one page of users as an HTML string, plus a search row and,
        // when needed, a pager row; the default page size comes from fisize of row id=1 in
        // ta01xtpz.
        int defaultpagesize = Convert.ToInt32(QHDEDUMYSQL.GetIdContent("ta01xtpz", "fisize", " id=1"));
        int ysize = defaultpagesize; int ypage = 1;
        // Form values win over query-string values; Convert.ToInt32 turns a missing value into 0,
        // which falls through to the next source. Non-numeric input throws and resets both to
        // defaults. The finally block then lifts anything below 1, e.g. PageSize=-5 becomes the
        // default size.
        try
        {
            ysize = Convert.ToInt32(HttpContext.Current.Request.Form["PageSize"]);
            if (ysize == 0) { ysize = Convert.ToInt32(HttpContext.Current.Request.QueryString["PageSize"]); }
            if (ysize == 0) { ysize = defaultpagesize; }
            ypage = Convert.ToInt32(HttpContext.Current.Request.Form["PageIndex"]);
            if (ypage == 0) { ypage = Convert.ToInt32(HttpContext.Current.Request.QueryString["PageIndex"]); if (ypage == 0) { ypage = 1; } }
        }
        catch { ysize = defaultpagesize; ypage = 1; }
        finally { if (ysize < 1) { ysize = defaultpagesize; } if (ypage < 1) { ypage = 1; } }
        /***************************************** 以下是分页开始 *************************************/
        string tempstr = "";
        // Filters arrive only through the query string, so pager links must carry them forward.
        string gh1 = Convert.ToString(HttpContext.Current.Request.QueryString["fvyhgh"]);
        string xm1 = Convert.ToString(HttpContext.Current.Request.QueryString["fvyhxm"]);

        String ghwhere = "";
        // An empty or missing filter adds no condition; otherwise the escaped text is matched
        // anywhere in the column with LIKE '%…%'.
        if (gh1 == "" || gh1 == null)
        { ghwhere = ""; }
        else
        { ghwhere = " and   fvyhgh  like '%" + MySqlHelper.EscapeString(gh1) + "%' "; }
        String xmwhere = "";
        if (xm1 == "" || xm1 == null)
        { xmwhere = ""; }
        else
        { xmwhere = " and  fvyhxm  like '%" + MySqlHelper.EscapeString(xm1) + "%' "; }

        string connstr = QHDEDUMYSQL.GetConnstr();//无条件转入
        using (MySqlConnection conn = new MySqlConnection(connstr))//封装好的设置
        {
        conn.Open();//打卡数据库连接

        // Rows with fiyhlx 100 are always hidden. The assignment also stores the query in the
        // session, where Button1_Click picks it up.
        sql = "select  * from ta02yhmc  where  fiyhlx<>100  " + ghwhere + xmwhere + " order by  fiyhlx asc,id desc";
        MySqlDataAdapter adapter = new MySqlDataAdapter(sql, conn);

        DataSet my_dataset = new DataSet(); DataSet _dataset = new DataSet();
        // The first fill loads every matching row only to count them.
        adapter.Fill(_dataset); //总记录数
        string StrFirst = "";
        int totalRecord = _dataset.Tables[0].Rows.Count;
        // Zero-based offset of the first row on the page, e.g. size 20 and page 3 give 40, so rows
        // 41–60 are shown.
        int firstindex = ysize * (ypage - 1);
        // The second fill keeps only ysize rows starting at firstindex; a page past the end yields
        // an empty table.
        adapter.Fill(my_dataset, firstindex, ysize, "TEMP");

        // TEMP is the only table in my_dataset, so Tables[0] below refers to it.
        for (int count = my_dataset.Tables["TEMP"].Rows.Count, dd = 0; dd < count; dd++)
        {            string csmm = TALRIMEX.TALDARIO_PUBLIC.GetLastStr(Convert.ToString(my_dataset.Tables[0].Rows[dd]["fvyhgh"]), 4); csmm = csmm + csmm;
            // Rebuilds the initial password hash: the last four characters of the job number,
            // repeated twice, then MD5. Buttonup_Click stores the same hash on import, so a match
            // with fvyhmm means the stored password still equals that initial value.
            csmm = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(csmm);
            // Phone, email and description are HTML-encoded and shown as a multi-line tooltip on
            // the row.
            tempstr += "<tr title=\"" + HttpUtility.HtmlEncode(Convert.ToString(my_dataset.Tables[0].Rows[dd]["fvyhdh"])) + "\r\n" + HttpUtility.HtmlEncode(Convert.ToString(my_dataset.Tables[0].Rows[dd]["fvyhyx"])) + "\r\n" +
                              HttpUtility.HtmlEncode(Convert.ToString(my_dataset.Tables[0].Rows[dd]["fvyhsm"])) + "\" bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";

            // Running number across pages, e.g. page 3 of size 20 starts at 41.
            tempstr += "<td >" + (ysize * (ypage - 1) + dd + 1) + "</td>";
            tempstr += "<td >" + Convert.ToString(my_dataset.Tables[0].Rows[dd]["id"]) + "</td>\r\n";
            tempstr += "<td style=\"word-wrap:break-word;\">" + HttpUtility.HtmlEncode(Convert.ToString(my_dataset.Tables[0].Rows[dd]["fvyhgh"])) + "</td>\r\n";
            // Users whose fbsfky is anything other than "1" have their name shown in red.
            tempstr += "<td style=\"word-wrap:break-word;\"><font  color=\"" + ("1" == Convert.ToString(my_dataset.Tables[0].Rows[dd]["fbsfky"]) ? "" : "red") + "\">" + HttpUtility.HtmlEncode(Convert.ToString(my_dataset.Tables[0].Rows[dd]["fvyhxm"])) + "</font></td>\r\n";
            tempstr += "<td style=\"word-wrap:break-word;\">" + TALRIMEX.TALDARIO_PUBLIC.Readfiyhlx(Convert.ToString(my_dataset.Tables[0].Rows[dd]["fiyhlx"])) + "</td>\r\n";

            // On devices where IsWap is true, plain clickable cells are used; otherwise input
            // buttons. Both call the same script functions with the row id.
            if (Convert.ToString(QHDEDUPAGE.IsWap()).ToLower() == "true")
            {
                // The label shows 未改 when fvyhmm still equals the initial hash from above, and 初密
                // otherwise.
                tempstr += "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick =\"javascript:return  FYHGLCSMM(" + Convert.ToString(my_dataset.Tables[0].Rows[dd]["id"]) + ")\">" + (csmm == Convert.ToString(my_dataset.Tables[0].Rows[dd]["fvyhmm"]) ? "未改" : "初密") + "</td>\r\n";
                tempstr += "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick=\"addUser('修改用户','" + Convert.ToString(my_dataset.Tables[0].Rows[dd]["id"]) + "')\">编辑</td>\r\n";
                tempstr += "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick =\"javascript:return  ZDELESELE(" + Convert.ToString(my_dataset.Tables[0].Rows[dd]["id"]) + ")\">删除</td>\r\n";
            }
            else
            {
                tempstr += "<td style=\"word-wrap:break-word;\"><input name=\"button1\" type=\"button\" class=\"extbut\"  id=\"button1\" value=\"" + (csmm == Convert.ToString(my_dataset.Tables[0].Rows[dd]["fvyhmm"]) ? "未改" : "初密") + "\" onclick =\"javascript:return  FYHGLCSMM(" + Convert.ToString(my_dataset.Tables[0].Rows[dd]["id"]) + ")\"/></td>\r\n";
                tempstr += "<td style=\"word-wrap:break-word;\"><input name=\"button0\" type=\"button\" class=\"extbut\" id=\"button0\" value=\"编辑\"  onclick=\"addUser('修改用户','" + Convert.ToString(my_dataset.Tables[0].Rows[dd]["id"]) + "')\"/></td>\r\n";
                tempstr += "<td style=\"word-wrap:break-word;\"><input name=\"button2\" type=\"button\" class=\"extbut\" id=\"button2\" value=\"删除\"  onclick =\"javascript:return  ZDELESELE(" + Convert.ToString(my_dataset.Tables[0].Rows[dd]["id"]) + ")\"/></td>\r\n";
            }

            tempstr += "</tr>";
        }

        // The search row is always appended, even when there are no results; its colspan of 8
        // matches the eight cells of each data row.
        tempstr += " <tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">\r\n";
        tempstr += "<td  colspan =\"8\" >\r\n";
        tempstr += "共" + totalRecord + " 条记录&nbsp;&nbsp;&nbsp;&nbsp;";
        tempstr += "<input name=\"button3\" type=\"button\" class=\"btn btn-primary\" id=\"button3\" value=\"全部记录\" onclick =\"javascript:return ZALLRZ()\"/>&nbsp;&nbsp;<input name=\"button4\" type=\"button\" class=\"btn btn-primary\" id=\"button4\" value=\"按条件查询\" onclick =\"javascript:return ZJLCX()\"/></br>\r\n";
        // Current filter values are attribute-encoded back into the search boxes.
        tempstr += "按工号查询<input type=\"text\" size=\"20\" name=\"fvyhgh1\" id=\"fvyhgh1\" value=\"" + HttpUtility.HtmlAttributeEncode(gh1) + "\"  />\r\n";
        tempstr += "按姓名查询<input type=\"text\" size=\"20\" name=\"fvyhxm1\" id=\"fvyhxm1\" value=\"" + HttpUtility.HtmlAttributeEncode(xm1) + "\"  /></br>\r\n";
        tempstr += "</td>\r\n";
        tempstr += " </tr>\r\n";

        string webfilename = TALRIMEX.TALDARIO_PUBLIC.GetFileName(webfilename1);

        int totalPage;
        // Ceiling division, e.g. 45 records at 20 per page give 2 full pages plus one partial, so
        // 3.
        if (totalRecord % ysize == 0) { totalPage = totalRecord / ysize; } else { totalPage = totalRecord / ysize + 1; }

        // The pager appears only when there is more than one page of records.
        if (totalRecord > ysize)
        {
            string ghparam = HttpUtility.UrlEncode(gh1 ?? "");
            string xmparam = HttpUtility.UrlEncode(xm1 ?? "");
            // Each link URL-encodes both filters (null becomes empty) and repeats the current page
            // size, so paging keeps the search.
            StrFirst = webfilename + "?fvyhgh=" + ghparam + "&fvyhxm=" + xmparam + "&PageSize=" + ysize + "&PageIndex=1";
            string StrPrevious = webfilename + "?fvyhgh=" + ghparam + "&fvyhxm=" + xmparam + "&PageSize=" + ysize + "&PageIndex=" + (ypage - 1);
            string StrNext = webfilename + "?fvyhgh=" + ghparam + "&fvyhxm=" + xmparam + "&PageSize=" + ysize + "&PageIndex=" + (ypage + 1);
            string StrEnd = webfilename + "?fvyhgh=" + ghparam + "&fvyhxm=" + xmparam + "&PageSize=" + ysize + "&PageIndex=" + totalPage;

            tempstr = tempstr + "<tr bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
            tempstr += "<td id=\"cstd\" colspan =\"8\"><div class=\"navzxz\">&nbsp;&nbsp;&nbsp;&nbsp;共" + totalRecord + " 条记录    共 " + totalPage + " 页   当前为   " + ypage + "   页 &nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrFirst + "'>首页</a>  ";

            // On page 1 the previous link is plain text.
            if (ypage <= 1)
            { tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;上一页"; }
            else
            { tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrPrevious + "'>上一页</a>  "; }

            // On the last page the next link is plain text.
            if (ypage == totalPage)
            { tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;下一页"; }
            else
            { tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrNext + "'>下一页</a>  "; }

            tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrEnd + "'>尾页</a> ";
            // The PageSize box and PageIndex select are form fields, which the reads at the top of
            // flist prefer over the query string when the form is submitted.
            tempstr += "&nbsp;&nbsp;&nbsp;&nbsp;每页<input id=\"Text2\"  name=\"PageSize\" style=\"width: 28px\" type=\"text\" value=\"" + ysize + "\"/>  条记录     转到：";
            // Changing the page number posts form1 right away.
            tempstr += "<select name=\"PageIndex\" onchange =\"javascript: form1.submit();\">";
            for (int i = 1; i <= totalPage; i++)
            {
                if (ypage == i)
                { tempstr += "<option value='" + i + "' selected >" + i + "</option>"; }
                else
                { tempstr += "<option value='" + i + "'>" + i + "</option>"; }
            }
            tempstr += "</select>";
            tempstr += "</div></td></tr>";
        }
        /***************************************** 以上是分页结束 *************************************/
        my_dataset.Dispose();
        // The datasets and adapter are released here; the connection is also disposed again when
        // the using block ends.
        _dataset.Dispose();

        adapter.Dispose();
        conn.Close();//关闭数据库连接
        conn.Dispose();
        return tempstr;//输出字符串
        }
    }
    //以上为开始native文件的函数区
    protected void Button1_Click(object sender, EventArgs e)
    {
        //创建 Excel
        NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
        // Builds the .xls export. Row 0 is a merged title, row 1 holds the column headers, data
        // starts at row 2, and a timestamp footer goes below the data.
        NPOI.SS.UserModel.ISheet sheet1 = workbook.CreateSheet("用户表");
        NPOI.SS.UserModel.IRow hearderrow = sheet1.CreateRow(0);

        // Header labels; their order must match the values added per data row below.
        List<string> list = new List<string>();
        list.Add("序号");
        list.Add("id");
        list.Add("工号");
        list.Add("姓名");
        list.Add("用户类型");
        list.Add("电话");
        list.Add("邮箱");
        list.Add("登录权限");
        list.Add("说明");

        // Fallback column widths in characters, one per header label.
        List<string> list2 = new List<string>();
        list2.Add("6");
        list2.Add("8");
        list2.Add("10");
        list2.Add("10");
        list2.Add("10");
        list2.Add("15");
        list2.Add("20");
        list2.Add("15");
        list2.Add("20");
        // The title cell spans every header column, 0 to 8.
        sheet1.AddMergedRegion(new CellRangeAddress(0, 0, 0, (list.Count - 1)));//合并单元格
        NPOI.SS.UserModel.ICellStyle cellstyle = workbook.CreateCellStyle();
        cellstyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellstyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
        //字体样式
        NPOI.SS.UserModel.IFont font = workbook.CreateFont();
        font.FontHeightInPoints = 14;
        font.FontName = "微软雅黑";
        NPOI.SS.UserModel.IFont fontb = workbook.CreateFont();
        fontb.FontName = "微软雅黑";
        font.Boldweight = 700;
        cellstyle.SetFont(font);
        NPOI.SS.UserModel.IRow row1 = sheet1.CreateRow(0);
        NPOI.SS.UserModel.ICell cell = row1.CreateCell(0);//创建第一行第一列
        // The title is Readxnxq() followed by a fixed suffix; the same prefix names the downloaded
        // file.
        cell.SetCellValue((TALRIMEX.TALDARIO_PUBLIC.Readxnxq()) + "用户表");
        cell.CellStyle = cellstyle;

        cellstyle = workbook.CreateCellStyle();
        cellstyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellstyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;


        // Header row right under the title.
        NPOI.SS.UserModel.IRow row = sheet1.CreateRow(1);


        // AutoSizeColumn can throw, for example when the server cannot measure the fonts; the
        // catch then sets a fixed width.
        for (int j = 0; j < list.Count; j++)
        {
            try
            {
                sheet1.AutoSizeColumn(j, true);
            }
            catch
            {
                // NPOI column width is in 1/256 of a character, so 10 becomes 2560.
                sheet1.SetColumnWidth(j, Convert.ToInt32(list2[j]) * 256);
            }
            cell = row.CreateCell(j);
            cell.SetCellValue(list[j]);
            cell.CellStyle = cellstyle;
        }

        // If no list has been built in this session, flist is called only for its side effect of
        // storing the query; its HTML output is discarded.
        if (sql == "") { flist(); }//本会话尚未生成列表时按当前条件生成查询
        string connstr = QHDEDUMYSQL.GetConnstr();//无条件转入
        using (MySqlConnection conn = new MySqlConnection(connstr))//封装好的设置
        {
        conn.Open();//打卡数据库连接
        // Runs the stored query with no offset or limit, so every filtered row is exported, not
        // only the visible page.
        MySqlDataAdapter adapter = new MySqlDataAdapter(sql, conn);
        DataSet my_dataset = new DataSet();
        adapter.Fill(my_dataset); //总记录数
        int totalRecord = my_dataset.Tables[0].Rows.Count;

        NPOI.SS.UserModel.ICellStyle cellstyle1 = workbook.CreateCellStyle();
        cellstyle1.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellstyle1.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
        //写入数据
        for (int i = 0; i < totalRecord; i++)
        {
            //创建新的一行
            list = new List<string>();
            // Values in the same order as the header labels; the first is a 1-based running
            // number.
            list.Add((i + 1).ToString());
            list.Add(Convert.ToString(my_dataset.Tables[0].Rows[i]["id"]));
            list.Add(Convert.ToString(my_dataset.Tables[0].Rows[i]["fvyhgh"]));
            list.Add(Convert.ToString(my_dataset.Tables[0].Rows[i]["fvyhxm"]));
            list.Add(TALRIMEX.TALDARIO_PUBLIC.Readfiyhlx(Convert.ToString(my_dataset.Tables[0].Rows[i]["fiyhlx"])));
            list.Add(Convert.ToString(my_dataset.Tables[0].Rows[i]["fvyhdh"]));
            list.Add(Convert.ToString(my_dataset.Tables[0].Rows[i]["fvyhyx"]));
            // fbsfky "1" is written as 可登录, anything else as 受限.
            list.Add(Convert.ToString(my_dataset.Tables[0].Rows[i]["fbsfky"]) == "1" ? "可登录" : "受限");
            list.Add(Convert.ToString(my_dataset.Tables[0].Rows[i]["fvyhsm"]));
            // Offset by 2 to skip the title and header rows.
            row = sheet1.CreateRow(i + 2);
            for (int j = 0; j < list.Count; j++)
            {
                cell = row.CreateCell(j);
                cell.SetCellValue(list[j]);
                cell.CellStyle = cellstyle1;
                // Auto-size is retried after every cell, and failures are ignored, so column
                // widths follow the longest text written so far.
                try
                {
                    sheet1.AutoSizeColumn(j, true);
                }
                catch
                {
                    ;
                }

            }
        }
        my_dataset.Dispose();

        adapter.Dispose();
        conn.Close();//关闭数据库连接
        conn.Dispose();

        // The footer leaves one blank row after the data. With 10 records, data fills rows 2–11,
        // row 12 stays empty and the footer is row 13. It spans the same 9 columns as the title.
        sheet1.AddMergedRegion(new CellRangeAddress((totalRecord + 3), (totalRecord + 3), 0, (list.Count - 1)));//合并单元格
        cellstyle = workbook.CreateCellStyle();
        cellstyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellstyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;
        //字体样式
        font = workbook.CreateFont();
        font.FontHeightInPoints = 10;
        font.FontName = "微软雅黑";
        fontb = workbook.CreateFont();
        fontb.FontName = "微软雅黑";
        font.Boldweight = 700;
        cellstyle.SetFont(font);
        row1 = sheet1.CreateRow((totalRecord + 3));
        cell = row1.CreateCell(0);//创建第一行第一列
        // Records when the export was generated.
        cell.SetCellValue("生成时间：" + (DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss")));
        cell.CellStyle = cellstyle;


        //写入Excel
        String fileName1 = TALRIMEX.TALDARIO_PUBLIC.Readxnxq() + "用户表";

        // The workbook is written to memory first, so the full byte array can be sent in one
        // response.
        MemoryStream ms = new MemoryStream();
        workbook.Write(ms);
        ms.Seek(0, SeekOrigin.Begin);

        Response.Clear();
        // The file name is URL-encoded so non-ASCII characters survive the header.
        Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(fileName1 + ".xls"));//注意格式   
        Response.ContentType = "application/vnd.ms-excel";
        Response.Charset = "gb2312";
        Response.ContentEncoding = System.Text.Encoding.UTF8;
        Response.BinaryWrite(ms.ToArray());
        Response.Flush();
        // Response.End stops the rest of the page lifecycle, so no page HTML is appended to the
        // file.
        Response.End();
        }

    }
    /// <summary>
    /// Imports users from an uploaded .xls. The file is saved under App_Data/temp, named by the
    /// session value qyytxid, so each user overwrites only their own earlier upload.
    /// </summary>
    protected void Buttonup_Click(object sender, EventArgs e)
    {
        //文件名称用序号代替，防止恶意提交 2008-06-23 修改
        string fileName = HttpContext.Current.Server.MapPath("~/App_Data/temp/" + Convert.ToString(HttpContext.Current.Session["qyytxid"]) + ".xls");
        // Default message, overwritten by each outcome below.
        error.InnerHtml = "请选择文件";
        if (FileUpload1.HasFile == true)       //说明确实已经选择文件了
        {
            // The extension check uses the lower-cased client file name; only .xls passes, so
            // .xlsx is rejected here.
            string AppendName = System.IO.Path.GetExtension(Convert.ToString(FileUpload1.FileName).ToLower());
            if (".xls" != AppendName)
            {
                error.InnerHtml = AppendName + " 文件类型错误！只限上传导入:.xls&nbsp;&nbsp;&nbsp;&nbsp;"; return; //限定格式
            }

            int Size_upload = FileUpload1.PostedFile.ContentLength;
            // The size limit is in bytes, just under 41 MB.
            if (Size_upload < 41000000)      //限定大小文件不超过40M
            {
                // The saved path always ends in .xls, so the branch below always picks
                // HSSFWorkbook.
                FileUpload1.SaveAs(fileName);
                this.fileName = fileName;

                NPOI.SS.UserModel.ISheet sheet = null;
                DataTable data = new DataTable();
                int startRow = 0; int totalRecord = 0; int totalColumn = 0; int zrnum = 0;
                string sqlstr = "";
                using (fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    if (fileName.IndexOf(".xlsx") > 0) // 2007版本
                        workbook = new XSSFWorkbook(fs);
                    else if (fileName.IndexOf(".xls") > 0) // 2003版本
                        workbook = new HSSFWorkbook(fs);
                    if (sheet == null)
                    {
                        // Only the first sheet is read.
                        sheet = workbook.GetSheetAt(0);
                    }
                    if (sheet != null)
                    {
                        // Row 0 gives the column count through LastCellNum; a missing row 0 makes
                        // it 0, so no header columns are added.
                        NPOI.SS.UserModel.IRow firstRow = sheet.GetRow(0);
                        //一行最后一个方格的编号 即总的列数
                        totalColumn = firstRow == null ? 0 : firstRow.LastCellNum;

                        for (int j = 2; j < totalColumn; j++)
                        {
                            NPOI.SS.UserModel.ICell cell = firstRow.GetCell(j);
                            if (cell != null)
                            {
                                string cellValue = cell.StringCellValue;
                                if (cellValue != null)
                                {
                                    DataColumn column = new DataColumn(cellValue);
                                    data.Columns.Add(column);
                                }
                            }
                        }
                        // Data is read from row index 2, matching the export layout with its title
                        // and header rows. LastRowNum is a zero-based index, so the loop includes
                        // the last row.
                        startRow = 2;
                        totalRecord = sheet.LastRowNum;
                        for (int i = startRow; i <= totalRecord; ++i)
                        {
                            NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                            // Rows with no cell 2 (job number), or an empty one, are skipped.
                            if (row != null && row.GetCell(2) != null && ((row.GetCell(2)).ToString()) != "")
                            {

                                // Builds one VALUES tuple: NULL first, then job number and name,
                                // with every text value escaped.
                                sqlstr = "( NULL, ";
                                sqlstr = sqlstr + " '" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "',  ";
                                sqlstr = sqlstr + " '" + MySqlHelper.EscapeString(Convert.ToString(row.GetCell(3))) + "',  ";
                                // The initial password is the MD5 of the last four job-number
                                // characters written twice, the same scheme flist checks to label
                                // unchanged passwords.
                                string tempstr = TALRIMEX.TALDARIO_PUBLIC.GetLastStr(((row.GetCell(2)).ToString()), 4); tempstr = tempstr + tempstr;
                                tempstr = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(tempstr);
                                sqlstr = sqlstr + " '" + tempstr + "',  ";
                                // An empty cell 5 falls back to the job number.
                                if (row.GetCell(5) == null || ((row.GetCell(5)).ToString()) == "") { sqlstr = sqlstr + " '" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "',  "; }
                                else { sqlstr = sqlstr + " '" + MySqlHelper.EscapeString((row.GetCell(5)).ToString()) + "',  "; }
                                // An empty cell 6 falls back to the job number plus a fixed domain
                                // suffix.
                                if (row.GetCell(6) == null || ((row.GetCell(6)).ToString()) == "") { sqlstr = sqlstr + " '" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "@school.example',  "; }
                                else { sqlstr = sqlstr + " '" + MySqlHelper.EscapeString((row.GetCell(6)).ToString()) + "',  "; }
                                if (row.GetCell(5) == null || ((row.GetCell(5)).ToString()) == "") { sqlstr = sqlstr + " '" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "',  "; }
                                else { sqlstr = sqlstr + " '" + MySqlHelper.EscapeString((row.GetCell(5)).ToString()) + "',  "; }
                                // An empty cell 9 becomes 无.
                                if (row.GetCell(9) == null || (row.GetCell(9)).ToString() == "") { sqlstr = sqlstr + " '无',  "; }
                                else { sqlstr = sqlstr + " '" + MySqlHelper.EscapeString((row.GetCell(9)).ToString()) + "',  "; }

                                // The remaining values are the same constants for every imported
                                // row.
                                sqlstr = sqlstr + " '导入2019042603A2',  ";
                                sqlstr = sqlstr + "  b'1',  ";
                                sqlstr = sqlstr + " 3,  ";
                                sqlstr = sqlstr + " 1  ";
                                sqlstr = sqlstr + " )  ";

                                // A job number already in ta02yhmc is skipped. Because each insert
                                // is committed before the next check, a repeat later in the same
                                // file is skipped too.
                                if (QHDEDUMYSQL.Countrecord("ta02yhmc", " fvyhgh='" + MySqlHelper.EscapeString((row.GetCell(2)).ToString()) + "'") == 0)
                                {
                                    // zrnum adds up the row counts InsertTable1 returns.
                                    zrnum = zrnum + QHDEDUMYSQL.InsertTable1("ta02yhmc", sqlstr);//插入数据并buy得到插入的行数
                                }
                            }
                        }


                    }
                }
                // The denominator is LastRowNum minus 1, which is the number of rows from index 2
                // to the last, blank rows included; e.g. LastRowNum 51 gives 50.
                error.InnerHtml = "成功上传并导入:&nbsp;&nbsp;&nbsp;&nbsp;" + zrnum + " / " + (totalRecord - 1);
                QHDEDUMYSQL.Writeta03rzjl("成功上传并导入:&nbsp;&nbsp;&nbsp;&nbsp;" + zrnum + " / " + (totalRecord - 1));

                // Redirects back to this page to reload the list.
                Response.Redirect("dyhgl.aspx");  //返回文件列表
            }
            else
            {
                error.InnerHtml = "上传没有成功-文件太大(超过了40M)&nbsp;&nbsp;&nbsp;&nbsp;";
            }

        }
        else
        {
            error.InnerHtml = "必须选择一个文件&nbsp;&nbsp;&nbsp;&nbsp;";
        }
    }
}
