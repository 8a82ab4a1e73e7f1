/*
 * Lists and exports the tb04dxmc records whose figlid equals the session value qyytxid, for users
 * who pass the page's access and admin checks. Page_Load runs those checks and then fills public
 * string fields with navigation, footer, title and option-list markup for the page template. flist
 * builds the paged HTML table rows, together with First/Previous/Next/Last links and a page
 * selector that post back as PageSize and PageIndex. Button1_Click writes the same query result to
 * an .xls workbook and streams it as a download. Both share the static sql field, and flist builds
 * its links from the static webfilename1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MySql.Data.MySqlClient;

public partial class fdxsz : System.Web.UI.Page
{
    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";
    public string fiplsx = "";
    public string figlid = "";
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fdxszedit");
    public string fixdsc = "";
    public string fixszs = "";
    public string fipbxm = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // A true result sends the request to the error page before any markup is built.
        if (QHDEDUPAGE.PDTJSTR())
        {
            Response.Redirect("zerror.aspx?bz=accesserr");
            Response.End();
        }
        //判断管理员是否具备相应权限
        string tempstr = "";
        // ScanAdmin returns a redirect target when the rights checked with "1" are missing; a
        // result of length 0 or 1 lets the page continue.
        tempstr = QHDEDUPAGE.ScanAdmin("1");
        if (tempstr.Length > 1)
        {
            Response.Redirect(tempstr);
            Response.End();
        }
        // The menu depends on the user type kept in session under qyytxfiyhlx, which the index
        // page sets at sign-in.
        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(System.Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]));
        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();
        //填写预约次数设置下列表
        fixdsc = " <option value =\"0\"  >0--昨日(含)之前</option>\r\n";
        fixdsc += " <option value =\"1\"  >1--限当日（含）之前</option>\r\n";
        fixdsc += " <option value =\"7\"  >7--限当周（含）之前</option>\r\n";
        //预约日设置下拉列表
        fixszs = "";
        // Produces options 1 through 53, because the loop stops before 54.
        for (int n = 1; n < 54; n++)
        {
            fixszs += " <option value=\"" + n + "\">" + n + "</option>\r\n";
        }
        fipbxm = "";
        // Two fixed choices, 0 and 1, for whether names are shown.
        fipbxm = " <option value =\"0\"  >0--显示姓名</option>\r\n";
        fipbxm += " <option value =\"1\"  >1--不显示姓名</option>\r\n";
        //填写排序列表
        fiplsx = fiplsxlist();
    }

    /// <summary>
    /// Static fields are shared by every request in the application, so a value set during one
    /// request is seen by all others.
    /// </summary>
    public static string webfilename1 = "";
    public static string sql = "";

    /// <summary>
    /// 功能：查看列表，没有处理()
    /// </summary>
    public static string flist()
    {
        //设置分页
        int defaultpagesize = System.Convert.ToInt32(QHDEDUMYSQL.GetIdContent("ta01xtpz", "fisize", " id=1"));
        int pageSize = defaultpagesize;
        int pageIndex = 1;
        try
        {
            // Form fields take priority over the query string: posted values come from the page
            // selector, and query values come from the paging links. Convert.ToInt32 turns a
            // missing field (null) into 0, which triggers the next fallback.
            pageSize = System.Convert.ToInt32(HttpContext.Current.Request.Form["PageSize"]);
            if (pageSize == 0)
            {
                pageSize = System.Convert.ToInt32(HttpContext.Current.Request.QueryString["PageSize"]);
            }
            if (pageSize == 0)
            {
                pageSize = defaultpagesize;
            }
            pageIndex = System.Convert.ToInt32(HttpContext.Current.Request.Form["PageIndex"]);
            if (pageIndex == 0)
            {
                pageIndex = System.Convert.ToInt32(HttpContext.Current.Request.QueryString["PageIndex"]);
                if (pageIndex == 0)
                {
                    pageIndex = 1;
                }
            }
        }
        catch
        {
            // A non-numeric value throws, and both settings fall back to their defaults.
            pageSize = defaultpagesize;
            pageIndex = 1;
        }
        finally
        {
            // This runs after the catch as well, so negative values from either source are
            // clamped: PageSize=-5 becomes the default and PageIndex=-2 becomes 1.
            if (pageSize < 1)
            {
                pageSize = defaultpagesize;
            }
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
        }

        //连接数据库
        string connStr = QHDEDUMYSQL.GetConnstr();
        using (MySqlConnection conn = new MySqlConnection(connStr))
        {
        conn.Open();
        sql = "select  * from tb04dxmc  where figlid=@figlid order by  fiplsx asc,id desc";
        MySqlDataAdapter da = new MySqlDataAdapter(sql, conn);
        // Only rows whose figlid equals the session's qyytxid are listed; the index page's auto
        // sign-in stores the user's id there.
        da.SelectCommand.Parameters.AddWithValue("@figlid", System.Convert.ToString(HttpContext.Current.Session["qyytxid"]));
        DataSet ds = new DataSet();
        DataSet ds1 = new DataSet();
        // The first fill loads every matching row only to count them for the total and the page
        // count.
        da.Fill(ds1);
        string selectStr = "";//列表初始化***
        int rowcount = ds1.Tables[0].Rows.Count;
        // Rows to skip for the current page; e.g. pageSize 10 and pageIndex 3 give 20, so rows 21
        // to 30 are loaded.
        int firstindex = pageSize * (pageIndex - 1);
        // Fill with a start record and a maximum loads only that window into a table named TEMP.
        // ds holds no other table, so Tables[0] below is the same table.
        da.Fill(ds, firstindex, pageSize, "TEMP");
        for (int i = 0, count = ds.Tables["TEMP"].Rows.Count; i < count; i++)
        {

            selectStr = selectStr + "<tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
            // Running number across pages: on page 3 with 10 rows per page, the first row shows
            // 21.
            selectStr = selectStr + "<td >" + (pageSize * (pageIndex - 1) + i + 1) + "</td>";
            selectStr = selectStr + "<td >" + ds.Tables[0].Rows[i]["id"] + "</td>\r\n";
            // An fiplsx of 0 is shown as the same "not displayed" label that fiplsxlist uses for
            // its option 0, instead of the number.
            if (System.Convert.ToString(ds.Tables[0].Rows[i]["fiplsx"]) == "0")
            {
                selectStr = selectStr + "<td >不显示</td>\r\n";
            }
            else
            {

                selectStr = selectStr + "<td >" + ds.Tables[0].Rows[i]["fiplsx"] + "</td>\r\n";
            }

            // The free-text name and description are HTML-encoded before they are inserted; the
            // numeric columns are written as read.
            selectStr = selectStr + "<td >" + HttpUtility.HtmlEncode(System.Convert.ToString(ds.Tables[0].Rows[i]["fvdxmc"])) + "</td>\r\n";

            selectStr = selectStr + "<td >" + ds.Tables[0].Rows[i]["fidxsl"] + "</td>\r\n";
            // The cell shows the result of Getftjcsz for the raw ftjcsz value, not the value
            // itself.
            selectStr = selectStr + "<td >" + QHDEDUMYSQL.Getftjcsz(System.Convert.ToString(ds.Tables[0].Rows[i]["ftjcsz"])) + "</td>\r\n";

            selectStr = selectStr + "<td >" + HttpUtility.HtmlEncode(System.Convert.ToString(ds.Tables[0].Rows[i]["fvdxsm"])) + "</td>\r\n";


            // Mobile requests get a clickable cell and desktop requests get a button; both call
            // the client-side addUser with a title and the row id.
            if (System.Convert.ToString(QHDEDUPAGE.IsWap()).ToLower() == "true")
            {
                //手机页面
                selectStr = selectStr + "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick=\"addUser('修改预约对象','" + System.Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "')\">编辑</td>\r\n";

            }
            else
            {

                selectStr = selectStr + "<td ><input name=\"button0\" type=\"button\" class=\"extbut\" id=\"button0\" value=\"编辑\"  onclick=\"addUser('修改预约对象','" + System.Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "')\" /></td>\r\n";

            }

            selectStr = selectStr + "</tr>";
        }

        // The total-count row is always appended, even when no rows match. Its colspan of 8 covers
        // the eight cells of each data row.
        selectStr = selectStr + " <tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">\r\n";

        selectStr = selectStr + "<td  colspan =\"8\" >\r\n";
        selectStr = selectStr + "共" + rowcount + " 条记录&nbsp;&nbsp;&nbsp;&nbsp;";
        selectStr = selectStr + "</td>\r\n";
        selectStr = selectStr + " </tr>\r\n";

        string webfilename = TALRIMEX.TALDARIO_PUBLIC.GetFileName(webfilename1);
        int pagecount;
        // Ceiling division: 25 rows at 10 per page give 3 pages, while 20 rows give exactly 2.
        if (rowcount % (pageSize) == 0)
            pagecount = rowcount / pageSize;
        else
            pagecount = rowcount / pageSize + 1;
        // Paging controls appear only when the rows do not all fit on one page.
        if (rowcount > pageSize)
        {
            string StrFirst = webfilename + "?PageSize=" + pageSize + "&PageIndex=1";
            string StrPrevious = webfilename + "?PageSize=" + pageSize + "&PageIndex=" + (pageIndex - 1).ToString();
            string StrNext = webfilename + "?PageSize=" + pageSize + "&PageIndex=" + (pageIndex + 1).ToString();
            string StrEnd = webfilename + "?PageSize=" + pageSize + "&PageIndex=" + pagecount;
            selectStr = selectStr + "<tr bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
            selectStr = selectStr + "<td id=\"cstd\" colspan =\"8\"><div class=\"navzxz\">&nbsp;&nbsp;&nbsp;&nbsp;共" + rowcount + " 条记录    共 " + pagecount + " 页   当前为   " + pageIndex + "   页 &nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrFirst + "'>首页</a>  ";
            // On the first page "Previous" is plain text, and on the page equal to pagecount
            // "Next" is plain text.
            if (pageIndex <= 1)
            {
                selectStr = selectStr + "&nbsp;&nbsp;&nbsp;&nbsp;上一页";
            }
            else
            {
                selectStr = selectStr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrPrevious + "'>上一页</a>  ";
            }
            if (pageIndex == pagecount)
            {
                selectStr = selectStr + "&nbsp;&nbsp;&nbsp;&nbsp;下一页";
            }
            else
            {
                selectStr = selectStr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrNext + "'>下一页</a>  ";
            }
            selectStr = selectStr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrEnd + "'>尾页</a> ";
            //output with dropdownlist
            selectStr = selectStr + "&nbsp;&nbsp;&nbsp;&nbsp;每页<input id=\"Text2\"  name=\"PageSize\" style=\"width: 28px\" type=\"text\" value=\"" + pageSize + "\"/>  条记录     转到：";
            selectStr = selectStr + "<select name=\"PageIndex\" onchange =\"javascript: form1.submit();\">";
            for (int n = 1; n <= pagecount; n++)
            {
                if (pageIndex == n)
                {
                    selectStr = selectStr + "<option value='" + n + "' selected >" + n + "</option>";
                }
                else
                {
                    selectStr = selectStr + "<option value='" + n + "'>" + n + "</option>";
                }
            }
            selectStr = selectStr + "</select>";
            selectStr = selectStr + "</div></td></tr>";

        }
        ds.Dispose();
        ds1.Dispose();
        da.Dispose();
        conn.Close();
        conn.Dispose();
        //返回相应
        return selectStr;
        }
    }

    /// <summary>
    /// Builds options 1 to 32 with 32 preselected, because the loop runs while n &lt; 33.
    /// </summary>
    public static string fidxsllist()
    {
        int cishu = 33;
        string strlist = "";
        for (int n = 1; n < cishu; n++)
        {
            if (cishu - 1 == n)
            {
                strlist = strlist + "<option value=\"" + n + "\" selected =\"selected\" >" + n + "</option>\r\n";
            }
            else
            {
                strlist = strlist + "<option value=\"" + n + "\">" + n + "</option>\r\n";
            }
        }
        return strlist;
    }

    public static string fiplsxlist()
    {
        // The option count follows the number of tb04dxmc rows with id > 1, plus 3. With 5 such
        // rows cishu is 8, giving option 0 and options 1 to 7, with 7 preselected.
        int cishu = QHDEDUMYSQL.Countrecord("tb04dxmc", " id>1 ");
        cishu = cishu + 3;
        string strlist = "";
        strlist = strlist + "<option value=\"0\">不显示</option>\r\n";
        for (int n = 1; n < cishu; n++)
        {
            if (cishu - 1 == n)
            {
                strlist = strlist + "<option value=\"" + n + "\" selected =\"selected\" >" + n + "</option>\r\n";
            }
            else
            {
                strlist = strlist + "<option value=\"" + n + "\">" + n + "</option>\r\n";
            }
        }
        return strlist;
    }





    /// <summary>
    /// Exports every matching row to an .xls workbook. Row 0 holds a merged title, row 1 the column
    /// headers, and data starts at row 2. A generation-time footer sits at row rowcount + 3, which
    /// leaves one empty row after the data.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {


        NPOI.HSSF.UserModel.HSSFWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook();
        NPOI.SS.UserModel.ISheet sheet = wk.CreateSheet("预约对象表");

        sheet.CreateRow(0);//第一行
        /***************/
        System.Collections.Generic.List<string> temlgs = new System.Collections.Generic.List<string>();
        temlgs.Add("序号");
        temlgs.Add("ID");
        temlgs.Add("显示顺序");
        temlgs.Add("预约对象名称");
        temlgs.Add("子对象");
        temlgs.Add("说明");
        temlgs.Add("管理人");
        temlgs.Add("时间段数");
        temlgs.Add("时间段设置");


        System.Collections.Generic.List<string> temwidths = new System.Collections.Generic.List<string>();
        temwidths.Add("6");
        temwidths.Add("6");
        temwidths.Add("6");
        temwidths.Add("30");
        temwidths.Add("10");
        temwidths.Add("40");
        temwidths.Add("20");
        temwidths.Add("10");
        temwidths.Add("60");


        //设置第一行标题
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, temlgs.Count - 1));
        /************* 创建标题的单元格的格式和字体*************/
        NPOI.SS.UserModel.ICellStyle cellStyletemp = wk.CreateCellStyle();
        cellStyletemp.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;//垂直方向为Center
        cellStyletemp.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;//横向方向为Center
        NPOI.SS.UserModel.IFont fonttemp = wk.CreateFont();
        fonttemp.FontHeightInPoints = 14;
        //设置字体样式
        fonttemp.FontName = "微软雅黑";
        NPOI.SS.UserModel.IFont fonttemp1 = wk.CreateFont();
        fonttemp1.FontName = "微软雅黑";

        fonttemp.Boldweight = (Int16)NPOI.SS.UserModel.FontBoldWeight.Bold;

        cellStyletemp.SetFont(fonttemp);
        //创建第一行标题
        NPOI.SS.UserModel.IRow rowtemp = (NPOI.SS.UserModel.IRow)sheet.CreateRow(0);

        NPOI.SS.UserModel.ICell cell = rowtemp.CreateCell(0);
        // The title is the result of Readxnxq followed by the fixed sheet name; the same prefix
        // names the downloaded file.
        cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.Readxnxq() + "预约对象表");
        cell.CellStyle = cellStyletemp;//设置样式为src表标题样式
        /************结束创建标题行********/

        cellStyletemp = wk.CreateCellStyle();
        cellStyletemp.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;//垂直方向为Center
        cellStyletemp.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;//横向方向为Center

        //根据列表创建第二行标题
        NPOI.SS.UserModel.IRow rowli = (NPOI.SS.UserModel.IRow)sheet.CreateRow(1);
        for (int i = 0; i < temlgs.Count; i++)
        {
            try
            {
                // If auto-sizing throws, the fallback widths are given in characters; NPOI
                // measures width in 1/256 of a character, so 30 becomes 7680.
                sheet.AutoSizeColumn(i, true);
            }
            catch
            {
                sheet.SetColumnWidth(i, System.Convert.ToInt32(temwidths[i]) * 256);
            }
            cell = rowli.CreateCell(i);
            cell.SetCellValue(temlgs[i]);
            cell.CellStyle = cellStyletemp;
        }
        //从第三行开始添加内容
        //连接数据库
        sql = "select  * from tb04dxmc  where figlid=@figlid order by  fiplsx asc,id desc";
        string connStr = QHDEDUMYSQL.GetConnstr();
        using (MySqlConnection conn = new MySqlConnection(connStr))
        {
        conn.Open();
        MySqlDataAdapter da = new MySqlDataAdapter(sql, conn);
        // Same filter and order as flist, but without paging, so every matching row is exported.
        da.SelectCommand.Parameters.AddWithValue("@figlid", System.Convert.ToString(HttpContext.Current.Session["qyytxid"]));
        DataSet ds = new DataSet();
        da.Fill(ds);
        int rowcount = ds.Tables[0].Rows.Count;
        //添加列表中的列
        for (int k = 0; k < rowcount; k++)
        {
            temlgs = new System.Collections.Generic.List<string>();
            // The value order must match the nine headers above; the serial number starts at 1.
            temlgs.Add((k + 1).ToString());
            temlgs.Add(System.Convert.ToString(ds.Tables[0].Rows[k]["id"]));
            temlgs.Add(System.Convert.ToString(ds.Tables[0].Rows[k]["fiplsx"]));
            temlgs.Add(System.Convert.ToString(ds.Tables[0].Rows[k]["fvdxmc"]));

            temlgs.Add(System.Convert.ToString(ds.Tables[0].Rows[k]["fidxsl"]));

            temlgs.Add(System.Convert.ToString(ds.Tables[0].Rows[k]["fvdxsm"]));

            // The manager column combines two ta02yhmc lookups by the row's figlid, joined as
            // fvyhgh--fvyhxm.
            temlgs.Add(System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(ds.Tables[0].Rows[k]["figlid"]))) + "--" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm", " id=" + System.Convert.ToString(ds.Tables[0].Rows[k]["figlid"]))));

            // The last two columns hold the Getftjcsz text and the raw ftjcsz value.
            temlgs.Add(System.Convert.ToString(QHDEDUMYSQL.Getftjcsz(System.Convert.ToString(ds.Tables[0].Rows[k]["ftjcsz"]))));
            temlgs.Add(System.Convert.ToString(ds.Tables[0].Rows[k]["ftjcsz"]));



            // k + 2 puts each data row below the title row and the header row.
            rowli = (NPOI.SS.UserModel.IRow)sheet.CreateRow(k + 2);
            for (int i = 0; i < temlgs.Count; i++)
            {
                try
                {
                    // A failure here is ignored, and the column keeps whatever width it already
                    // had.
                    sheet.AutoSizeColumn(i, true);
                }
                catch
                {
                }
                cell = rowli.CreateCell(i);
                cell.SetCellValue(temlgs[i]);
                cell.CellStyle = cellStyletemp;
            }
        }

        //关闭数据库连接
        ds.Dispose();
        da.Dispose();
        conn.Close();
        conn.Dispose();

        //添加最后一行生成时间信息
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rowcount + 3, rowcount + 3, 0, temlgs.Count - 1));
        cellStyletemp = wk.CreateCellStyle();
        cellStyletemp.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;//垂直方向为Center
        cellStyletemp.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;//横向方向为Right
        fonttemp = wk.CreateFont();
        fonttemp.FontHeightInPoints = 10;
        //设置字体样式
        fonttemp.FontName = "微软雅黑";
        fonttemp1 = wk.CreateFont();
        fonttemp1.FontName = "微软雅黑";
        fonttemp.Boldweight = (Int16)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyletemp.SetFont(fonttemp);
        rowtemp = (NPOI.SS.UserModel.IRow)sheet.CreateRow(rowcount + 3);
        cell = rowtemp.CreateCell(0);
        cell.SetCellValue("生成时间：" + System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = cellStyletemp;//设置样式为生成时间样式

        //导出为excel
        string fileName1 = TALRIMEX.TALDARIO_PUBLIC.Readxnxq() + "预约对象表";
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        wk.Write(ms);
        ms.Seek(0, System.IO.SeekOrigin.Begin);
        HttpContext.Current.Response.Clear();
        // The file name is URL-encoded so that its non-ASCII title survives in the header.
        HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(fileName1 + ".xls"));
        HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";
        HttpContext.Current.Response.Charset = "gb2312";
        HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.UTF8;
        HttpContext.Current.Response.BinaryWrite(ms.ToArray());
        HttpContext.Current.Response.Flush();
        // End stops the page after the file is sent, so no page markup is appended to the
        // download.
        HttpContext.Current.Response.End();
        }
    }


        



}
