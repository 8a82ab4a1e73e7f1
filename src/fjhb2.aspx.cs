/*
 * Builds a week-by-slot booking grid for one tb04dxmc facility, chosen by the numeric dxid query
 * value, and offers two .xls exports of its tb06yyjh bookings. Page_Load checks access first, then
 * reads the facility's week count and slot setup. It seeds a dictionary keyed by date text plus
 * slot index, fills each key through NewClass1, then overlays the bookings from one joined query.
 * Last, it writes the table rows as HTML into retustr. The button handlers run after Page_Load on
 * a postback, reuse its tabletitle, id, fidxid and ftjcsz, and replace the response with a
 * workbook file.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using System.Security.Cryptography;

using System.IO;
using System.Collections.Generic;
using System.Data.OleDb;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;

public partial class fjhb2 : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load fills these public strings on every request, including postbacks. The handlers
    /// below read tabletitle, id, fidxid and ftjcsz, so they depend on Page_Load having run first.
    /// </summary>
    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";
  
    public string fvxymc = "";
    public string tabletitle = "";
    /// <summary>
    /// After Page_Load, both hold the same facility id, and the code uses them interchangeably in
    /// SQL and lookups.
    /// </summary>
    public string fidxid = "", id = "";
    public static DateTime starttime = new DateTime(2017, 8, 28), endtime = new DateTime(2018, 1, 21);
   
    public string retustr = "";
    public string fvyhgh = "";
    /// <summary>
    /// Typed accessor that casts Context.Profile to DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }

       
    }
    /// <summary>
    /// Returns the HttpApplication serving the current request context.
    /// </summary>
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fjhb0zdjs");

    /// <summary>
    /// ftjcsz is the facility's slot setting text. jcs is the slot count Getftjcsz derives from it,
    /// and it sets how many rows each week gets.
    /// </summary>
    public string ftjcsz = "";
    public int jcs = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        // When PDTJSTR reports true, the request is sent to the error page and stops before any
        // data is read.
        if (QHDEDUPAGE.PDTJSTR())
        {
            Response.Redirect("zerror.aspx?bz=accesserr");
            Response.End();
        }
        // ScanAdmin returns a redirect target when its result is longer than one character.
        // Otherwise the page goes on.
        string scanadminstr = QHDEDUPAGE.ScanAdmin("1");
        if (scanadminstr.Length > 1)
        {
            Response.Redirect(scanadminstr);
            Response.End();
        }
        // The navigation menu depends on the session's qyytxfiyhlx value, converted to a string,
        // so a missing session value passes as empty.
        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]));
        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();
        id = Convert.ToString(HttpContext.Current.Request.QueryString["dxid"]);
        // Only an all-digit dxid is taken from the query string. Anything else falls back to a
        // facility id that GetIdContent picks with the condition fiplsx=1.
        if (id == null || id == "" || !Regex.IsMatch(id, "^[0-9]+$"))
        {
            id = QHDEDUMYSQL.GetIdContent("tb04dxmc", "id", " fiplsx=1 ");
        }
        fidxid = id;

        fvyhgh = QHDEDUMYSQL.RFieldList("fvyhgh", "ta02yhmc", "fvyhxm", "1", "150", "", " fiyhlx=1 order by id");
        // The title is also the sheet title and the download file name in both exports.
        tabletitle = TALRIMEX.TALDARIO_PUBLIC.Readxnxq() + QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + id) + "使用计划列表";
        DateTime monday = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        // The window spans fixszs whole weeks from this week's Monday. With fixszs=2, end is
        // Monday plus 13 days, the second Sunday.
        DateTime end = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate().AddDays(Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixszs", " id=" + fidxid)) * 7 - 1);
        TimeSpan ts1 = new TimeSpan(end.Ticks);
        TimeSpan ts2 = new TimeSpan(monday.Ticks);
        // Subtracting tick spans gives the day distance between Monday and end, so day1 is
        // fixszs*7-1 (13 for two weeks). Both loops below cover day1+1 days.
        TimeSpan ts = ts1.Subtract(ts2);

        int day1 = ts.Days;
        string rq3 = "", yhz = "";
        ftjcsz = QHDEDUMYSQL.GetIdContent("tb04dxmc", "ftjcsz", " id=" + fidxid);
        jcs = QHDEDUMYSQL.Getftjcsz(ftjcsz);

        // Maps ConDate(date) followed by the slot index to that cell's state text. Each key is
        // seeded, then replaced by NewClass1, and booked cells are overwritten again from tb06yyjh
        // rows.
        Dictionary<string, string> jytable = new Dictionary<string, string>();

        string rq = "";
        string yydate = "";
        // Every date/slot key is seeded here first. The later indexer reads (jytable[yydate] and
        // jytable[datea + rows]) would throw KeyNotFoundException for any key not created here.
        for (int row = 0; row <= day1; row++)
        {
            rq = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row));

            for (int line = 0; line < jcs; line++)
            {
                rq3 = rq + line;

                jytable.Add(rq3, rq3);

            }
        }
        // Integer division turns day1 back into the last week index. With day1=13, MaxWeek=1, so
        // the render loop outputs weeks 0 and 1.
        int MaxWeek = day1 / 7;
        // row1 is the day offset of the current week's Monday in the render loop below.
        int row1 = 0;

        int fixdsc = Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixdsc", " id=" + id));
        DateTime nowtime = DateTime.Now;
        string s1 = TALRIMEX.TALDARIO_PUBLIC.ConDate(nowtime.AddDays(-1));
        switch (fixdsc)
        {
            case 1:
                s1 = TALRIMEX.TALDARIO_PUBLIC.ConDate(DateTime.Now);
                break;
            case 7:
                s1 = TALRIMEX.TALDARIO_PUBLIC.ConDate(TALRIMEX.TALDARIO_PUBLIC.GetSundayDate());
                break;
            case 0:
                break;
        }




        int dxsl = Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + fidxid));


        int jc4count = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=2  and fidxid=" + fidxid + " and fijyxh=4");
        // These two counts do not depend on date or slot, so they are counted once and passed to
        // every NewClass1 call.
        int pljy6 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=1  and fidxid=" + fidxid + " and fijyxh=6");
        int pljy7 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=1  and fidxid=" + fidxid + " and fijyxh=7");




       
        for (int row = 0; row <= day1; row++)
        {
            rq = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row));

            
            for (int line = 0; line < jcs; line++)
            {
                rq3 = rq + line;
                // pljy4 depends only on the slot number line, but it is recounted for every day
                // because it sits inside the date loop.
                int pljy4 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=2  and fidxid=" + fidxid + " and fijyxh=" + line);

                // NewClass1 replaces the seed value. The booking loop checks whether the result
                // contains '|' to decide between merging and starting a new entry.
                jytable[rq3] = QHDEDUMYSQL.NewClass1(rq, fidxid, line, pljy4, pljy6, pljy7);


            }
        }





        string argstr = QHDEDUMYSQL.GetConnstr();
        MySqlConnection conn = new MySqlConnection(argstr);
        // The connection is closed in the finally block even when Fill throws. After that, the
        // loop works only on the in-memory DataSet.
        conn.Open();

        // The join brings in the facility's own fidxsl as tb04dxmcfidxsl (the capacity) and the
        // booker's name as ta02yhmcfvyhxm. Each row's own fidxsl is the booked quantity. Rows come
        // sorted by date and slot.
        string sql = "select tb06yyjh.*,tb04dxmc.fidxsl  as tb04dxmcfidxsl,ta02yhmc.fvyhxm as  ta02yhmcfvyhxm  FROM tb06yyjh,tb04dxmc,ta02yhmc  where  tb06yyjh.fidxid=tb04dxmc.id and  tb06yyjh.firyid=ta02yhmc.id and fidxid=" + fidxid + " and fvrqbm>='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday) + "' and  fvrqbm<='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(end) + "'  order by fvrqbm,fijcxh";
        MySqlDataAdapter sda = new MySqlDataAdapter(sql, conn);
        DataSet ds = new DataSet();
        try { sda.Fill(ds); } finally { conn.Close(); }
        for (int row = 0, rows = ds.Tables[0].Rows.Count; row < rows; row++)
        {
            
             // This key is built the same way as the seed key (date text plus slot number), so it
             // finds the cell seeded above for any booking in the window.
             yydate = System.Convert.ToString(ds.Tables[0].Rows[row]["fvrqbm"]) + System.Convert.ToString(ds.Tables[0].Rows[row]["fijcxh"]);
            // A quantity of "0" books the whole slot (the exports label it 全部). It overwrites
            // whatever the cell held, including earlier partial bookings.
            if (Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) == "0")
            {
                if (System.Convert.ToString(HttpContext.Current.Session["qyytxfvyhxm"]) == System.Convert.ToString(ds.Tables[0].Rows[row]["ta02yhmcfvyhxm"]))
                {
                    // jsmy marks the slot as the signed-in user's, matched by exact name against
                    // the session value. Anyone else's whole-slot booking gives jshas_use.
                    yhz = "jsmy";
                }
                else
                {
                    yhz = "jshas_use";
                }
                // Value layout is quantity|quantity|capacity|name|state, so a whole-slot cell
                // reads like "0|0|10|A|jsmy".
                jytable[yydate] = System.Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["tb04dxmcfidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["ta02yhmcfvyhxm"]) + "|" + yhz;
            }
            else
            {
                // A '|' means the cell already holds pipe-separated data, so GroupData combines it
                // with the new entry. Otherwise the new entry replaces the value.
                if (jytable[yydate].IndexOf('|') > -1)
                {
                    // Partial entries tag the name with its quantity. For example, 3 of capacity
                    // 10 by A gives "3|3|10|A(3)". The ownership test below relies on that "("
                    // suffix.
                    string newstr = System.Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["tb04dxmcfidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["ta02yhmcfvyhxm"]) + "(" + System.Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) + ")";

                    jytable[yydate] = QHDEDUMYSQL.GroupData(jytable[yydate], newstr);
                }
                else
                {
                    jytable[yydate] = System.Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["tb04dxmcfidxsl"]) + "|" + System.Convert.ToString(ds.Tables[0].Rows[row]["ta02yhmcfvyhxm"]) + "(" + System.Convert.ToString(ds.Tables[0].Rows[row]["fidxsl"]) + ")";
                }


                string[] jy1 = jytable[yydate].Split('|');




                // Field 1 is compared with capacity in field 2. For example, 3 against 10 gives
                // jshas1_use (partly used), 10 against 10 gives jshas_use, and 12 against 10 gives
                // jsuse. The numbers are parsed only when the two strings differ.
                if (jy1[1].ToString() != jy1[2].ToString())
                {
                    if (System.Convert.ToInt32(jy1[1].ToString()) < System.Convert.ToInt32(jy1[2].ToString()))
                    {
                        yhz = "jshas1_use";
                    }
                    else
                    {
                        yhz = "jsuse";
                    }
                }
                else
                {
                    yhz = "jshas_use";
                }


                // The current user owns the slot if the name field equals their name exactly, or
                // holds an entry of their name followed by "(", as written by the suffix above (at
                // the start or after GroupData's "<br/>"). Ownership overrides the fill state.
                if (jy1[3] == System.Convert.ToString(HttpContext.Current.Session["qyytxfvyhxm"]) || ("<br/>" + jy1[3]).IndexOf("<br/>" + System.Convert.ToString(HttpContext.Current.Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    yhz = "jsmy";
                }

                // The state goes last, after the fields GetFromArray later reads for the cell's
                // class and text.
                jytable[yydate] = jytable[yydate] + "|" + yhz;
            }




        }




        row1 = 0;




        string datea = "", classname = "";
        // The outer loop is the week and the inner loop is the slot. Note that the variable named
        // rows is the slot index, not a row count.
        for (int row = 0; row <= MaxWeek; row++)
        {
            for (int rows = 0; rows < jcs; rows++)
            {

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1));
                // The week_no attribute actually carries the slot index.
                retustr += "<tr week_no='" + rows + "'>\r\n";
                // Only the first slot row of a week emits the week cell. Its rowspan of jcs covers
                // the week's other slot rows.
                if (rows == 0)
                {
                    // The tooltip shows Monday to Sunday of that week. Substring(4) drops the
                    // first four characters of each date for the label. The label comes from
                    // QHDEDUMYSQL.ReadWeek, not from ReadWeek in this class.
                    retustr += " <td class='jsweekname' rowspan='" + jcs + "'  style='vertical- align: middle'  title ='" + datea + "--" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1 + 6)) + "'>" + QHDEDUMYSQL.ReadWeek(System.Convert.ToString(row), "<br/>" + datea.Substring(4) + "-" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1 + 6)).Substring(4)) + "<a name='tr" + row + "_0' id='tr" + row + "_0'></a></td>\r\n";
                }
                // The slot label is derived from the slot index and the facility's ftjcsz setting.
                retustr += "<td  >" + QHDEDUMYSQL.Getfijcxhnew(rows, ftjcsz) + "</td>\r\n";




                // Seven day cells follow, one per day offset 0–6 from row1. The week attribute
                // numbers them 1–7, class_no repeats the slot, and title holds the date. Every
                // lookup needs a seeded key.
                classname = QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "class");
                retustr += "<td class='" + classname + "' week='1' class_no='" + System.Convert.ToString(rows) + "'  title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "name") + "</td>\r\n";
                // datea is reassigned for each weekday here and recomputed from row1 when the next
                // slot row starts.
                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1 + 1));
                classname = QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "class");
                retustr += "<td class='" + classname + "' week='2' class_no='" + System.Convert.ToString(rows) + "'  title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1 + 2));
                classname = QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "class");
                retustr += "<td class='" + classname + "' week='3' class_no='" + System.Convert.ToString(rows) + "'  title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1 + 3));
                classname = QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "class");
                retustr += "<td class='" + classname + "' week='4' class_no='" + System.Convert.ToString(rows) + "' title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1 + 4));
                classname = QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "class");
                retustr += "<td class='" + classname + "' week='5' class_no='" + System.Convert.ToString(rows) + "' title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1 + 5));
                classname = QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "class");
                retustr += "<td class='" + classname + "' week='6' class_no='" + System.Convert.ToString(rows) + "' title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(row1 + 6));
                classname = QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "class");
                retustr += "<td class='" + classname + "' week='7' class_no='" + System.Convert.ToString(rows) + "' title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(jytable[datea + System.Convert.ToString(rows)], "name") + "</td>\r\n";

                retustr += "</tr>\r\n";
            }
            retustr += "\r\n";
            // row1 moves to the next Monday, so week 1 starts at day offset 7.
            row1 = row1 + 7;
        }
    }
    /// <summary>
    /// Parses fvrqbm as yyyyMMdd text. Non-numeric or short input throws from Convert.ToInt32 or
    /// Substring.
    /// </summary>
    public static string ReadWeek(string fvrqbm, string bz)
    {
        string typestr = "";

        DateTime monday = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        int year = Convert.ToInt32(fvrqbm.Substring(0, 4));
        int month = Convert.ToInt32(fvrqbm.Substring(4, 2));
        int day = Convert.ToInt32(fvrqbm.Substring(6, 2));
        DateTime date = new DateTime(year, month, day);
        TimeSpan ts1 = new TimeSpan(date.Ticks);
        TimeSpan ts2 = new TimeSpan(monday.Ticks);
        TimeSpan ts = ts1.Subtract(ts2);
        // With "0", the result is the week number counted from this week's Monday. 9 days later
        // gives 9/7+1=2, and 3 days earlier gives -3/7+1=1, because integer division truncates
        // toward zero.
        if (bz == "0")
        {
            typestr = (ts.Days / 7 + 1).ToString();
        }
        else
        {
            // Any other flag returns the full weekday name formatted with the zh-cn culture.
            typestr = date.ToString("dddd", new System.Globalization.CultureInfo("zh-cn"));
        }
        return typestr;
    }
    /// <summary>
    /// Runs on postback after Page_Load, so the grid was already built. The download then replaces
    /// the response. The sheet has a merged title, a header row, one row per booking in the grid's
    /// window, and a timestamp footer.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        HSSFWorkbook hssfworkbook = new HSSFWorkbook();
        ISheet sheet = hssfworkbook.CreateSheet("计划列表");//创建sheet表  
        sheet.CreateRow(0);
        List<string> rowlist = new List<string>();
        rowlist.Add("序号"); rowlist.Add("日期"); rowlist.Add("星期"); rowlist.Add("时间段"); rowlist.Add("工号及姓名"); rowlist.Add("个（间）数"); rowlist.Add("备注");
        List<string> colislist = new List<string>();
        colislist.Add("6"); colislist.Add("18"); colislist.Add("12"); colislist.Add("10"); colislist.Add("24"); colislist.Add("24"); colislist.Add("30");
        // The title row merges columns 0 through 6, one for each of the seven headers.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, rowlist.Count - 1));//合并CELL 
        ICellStyle styleZ = hssfworkbook.CreateCellStyle();
        styleZ.VerticalAlignment = VerticalAlignment.Center;
        styleZ.Alignment = HorizontalAlignment.Center;
        IFont headerfont = hssfworkbook.CreateFont();
        headerfont.FontHeightInPoints = (short)14;
        headerfont.FontName = "微软雅黑";
        IFont contentfont = hssfworkbook.CreateFont();
        contentfont.FontName = "微软雅黑";
        headerfont.Boldweight = (short)FontBoldWeight.Bold;
        styleZ.SetFont(headerfont);
        IRow rows = sheet.CreateRow(0);
        ICell cell = rows.CreateCell(0);
        cell.SetCellValue(tabletitle);
        cell.CellStyle = styleZ;
        // Header cells get a fresh centered style without the bold title font.
        styleZ = hssfworkbook.CreateCellStyle();
        styleZ.VerticalAlignment = VerticalAlignment.Center;
        styleZ.Alignment = HorizontalAlignment.Center;
        IRow row = sheet.CreateRow(1);
        for (int i = 0; i < rowlist.Count; i++)
        {
            try
            {
                // Widths from colislist, multiplied by 256 because NPOI counts width in 1/256 of a
                // character, are used only when AutoSizeColumn throws.
                sheet.AutoSizeColumn(i, true);
            }
            catch
            {
                sheet.SetColumnWidth(i, Convert.ToInt32(colislist[i]) * 256);//设置列宽
            }

            cell = row.CreateCell(i);//创建行新cell
            cell.SetCellValue(rowlist[i]);
            cell.CellStyle = styleZ;
        }
        DateTime monday = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        // This is the same window as the grid: fixszs weeks from this week's Monday.
        DateTime end = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate().AddDays(Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixszs", " id=" + fidxid)) * 7 - 1);

        // Bookings come sorted by date, then slot, then newest id first within a slot.
        string sql = "select  * from tb06yyjh  where  fidxid=" + id + "  and fvrqbm>= " + monday.ToString("yyyyMMdd") + "  and fvrqbm<= " + end.ToString("yyyyMMdd") + "  order by  fvrqbm asc,fijcxh asc,id desc";
        string argstr = QHDEDUMYSQL.GetConnstr();
        MySqlConnection c = new MySqlConnection(argstr);
        c.Open();
        MySqlDataAdapter a = new MySqlDataAdapter(sql, c);
        DataSet d = new DataSet();
        a.Fill(d);
        int rs = d.Tables[0].Rows.Count;
        ICellStyle styleZA = hssfworkbook.CreateCellStyle();
        styleZA.VerticalAlignment = VerticalAlignment.Center;
        styleZA.Alignment = HorizontalAlignment.Center;
        for (int r = 0; r < rs; r++)
        {
            rowlist = new List<string>();
            rowlist.Add(Convert.ToString(r + 1));
            rowlist.Add(System.Convert.ToString(d.Tables[0].Rows[r]["fvrqbm"]));
            rowlist.Add(ReadWeek(System.Convert.ToString(d.Tables[0].Rows[r]["fvrqbm"]), "1"));
            rowlist.Add(QHDEDUMYSQL.Getfijcxhnew(Convert.ToInt32(d.Tables[0].Rows[r]["fijcxh"]), ftjcsz));
            // Two user lookups per row give the "number--name" text for the booker firyid.
            rowlist.Add(Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(d.Tables[0].Rows[r]["firyid"]))) + "--" + Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm", " id=" + System.Convert.ToString(d.Tables[0].Rows[r]["firyid"]))));
            // A quantity of "0" is a whole-slot booking, shown as 全部. Other quantities are written
            // as numbers in text.
            if (Convert.ToString(d.Tables[0].Rows[r]["fidxsl"]) == "0")
            {
                rowlist.Add("全部");
            }
            else
            {
                rowlist.Add(Convert.ToString(d.Tables[0].Rows[r]["fidxsl"]));
            }
            rowlist.Add("");
            // Data starts at sheet row 2, below the title (row 0) and headers (row 1).
            row = sheet.CreateRow(r + 2);
            for (int i = 0; i < rowlist.Count; i++)
            {
                cell = row.CreateCell(i);
                cell.SetCellValue(rowlist[i]);
                cell.CellStyle = styleZA;
                // Auto-size failures on data columns are ignored, and the width stays as it was.
                try
                {
                    sheet.AutoSizeColumn(i, true);
                }
                catch
                {

                }
            }

        }

        d.Dispose();
        a.Dispose();
        c.Close();
        c.Dispose();



        // The footer goes at rs+3, leaving row rs+2 empty. With rs=5, data fills rows 2–6, row 7
        // stays blank and the footer sits in row 8. rowlist has seven items here whether or not
        // any data rows were added.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rs + 3, rs + 3, 0, rowlist.Count - 1));
        styleZ = hssfworkbook.CreateCellStyle();
        styleZ.VerticalAlignment = VerticalAlignment.Center;
        styleZ.Alignment = HorizontalAlignment.Right;
        headerfont = hssfworkbook.CreateFont();
        headerfont.FontHeightInPoints = (short)10;
        headerfont.FontName = "微软雅黑";
        contentfont = hssfworkbook.CreateFont();
        contentfont.FontName = "微软雅黑";
        headerfont.Boldweight = (short)FontBoldWeight.Bold;
        styleZ.SetFont(headerfont);
        rows = sheet.CreateRow(rs + 3);
        cell = rows.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = styleZ;
        string savename = tabletitle;
        MemoryStream ms = new MemoryStream();
        // The workbook is written to memory first and then sent as a single byte array.
        hssfworkbook.Write(ms);
        ms.Seek(0, SeekOrigin.Begin);
        Response.Clear();
        // The file name is the URL-encoded tabletitle with .xls added.
        Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(savename + ".xls"));
        Response.ContentType = "application/vnd.ms-excel";
        Response.Charset = "gb2312";
        Response.ContentEncoding = System.Text.Encoding.UTF8;
        Response.BinaryWrite(ms.ToArray());
        Response.Flush();
        // Response.End ends the request here, so the page's HTML is not sent after the file.
        Response.End();
    }





    /// <summary>
    /// This is the same sheet layout as Button1_Click, but with a different date window. It starts
    /// at the Monday of the week holding the earliest booked date (this week's when there is none)
    /// and ends at the current week's Sunday.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        // The title row, header row, fonts and fallback widths are built exactly as in
        // Button1_Click.
        HSSFWorkbook hssfworkbook = new HSSFWorkbook();
        ISheet sheet = hssfworkbook.CreateSheet("计划列表");//创建sheet表  
        sheet.CreateRow(0);
        List<string> rowlist = new List<string>();
        rowlist.Add("序号"); rowlist.Add("日期"); rowlist.Add("星期"); rowlist.Add("时间段"); rowlist.Add("工号及姓名"); rowlist.Add("个（间）数"); rowlist.Add("备注");
        List<string> colislist = new List<string>();
        colislist.Add("6"); colislist.Add("18"); colislist.Add("12"); colislist.Add("10"); colislist.Add("24"); colislist.Add("24"); colislist.Add("30");
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, rowlist.Count - 1));//合并CELL 
        ICellStyle styleZ = hssfworkbook.CreateCellStyle();
        styleZ.VerticalAlignment = VerticalAlignment.Center;
        styleZ.Alignment = HorizontalAlignment.Center;
        IFont headerfont = hssfworkbook.CreateFont();
        headerfont.FontHeightInPoints = (short)14;
        headerfont.FontName = "微软雅黑";
        IFont contentfont = hssfworkbook.CreateFont();
        contentfont.FontName = "微软雅黑";
        headerfont.Boldweight = (short)FontBoldWeight.Bold;
        styleZ.SetFont(headerfont);
        IRow rows = sheet.CreateRow(0);
        ICell cell = rows.CreateCell(0);
        cell.SetCellValue(tabletitle);
        cell.CellStyle = styleZ;
        styleZ = hssfworkbook.CreateCellStyle();
        styleZ.VerticalAlignment = VerticalAlignment.Center;
        styleZ.Alignment = HorizontalAlignment.Center;
        IRow row = sheet.CreateRow(1);
        for (int i = 0; i < rowlist.Count; i++)
        {
            try
            {
                sheet.AutoSizeColumn(i, true);
            }
            catch
            {
                sheet.SetColumnWidth(i, Convert.ToInt32(colislist[i]) * 256);//设置列宽
            }

            cell = row.CreateCell(i);//创建行新cell
            cell.SetCellValue(rowlist[i]);
            cell.CellStyle = styleZ;
        }

        // GetIdContent keeps the last row it reads, so ordering by date descending makes it return
        // the earliest booked date for this facility, or "" when there is none.
        string day = Convert.ToString(QHDEDUMYSQL.GetIdContent("tb06yyjh", "fvrqbm", " fidxid=" + fidxid + " order by fvrqbm  desc"));
        DateTime monday = day == "" ? TALRIMEX.TALDARIO_PUBLIC.GetMondayDate() : TALRIMEX.TALDARIO_PUBLIC.GetMondayDate1(Convert.ToDateTime(TALRIMEX.TALDARIO_PUBLIC.YMdtodate(day)));
        // If the earliest booking lies beyond this Sunday, the start is after the end. The sheet
        // then holds only the title, headers and footer.
        DateTime end = TALRIMEX.TALDARIO_PUBLIC.GetSundayDate();

        // The query, ordering and row layout match Button1_Click. Only the monday and end bounds
        // differ.
        string sql = "select  * from tb06yyjh  where  fidxid=" + id + "  and fvrqbm>= " + monday.ToString("yyyyMMdd") + "  and fvrqbm<= " + end.ToString("yyyyMMdd") + "  order by  fvrqbm asc,fijcxh asc,id desc";
        string argstr = QHDEDUMYSQL.GetConnstr();
        MySqlConnection c = new MySqlConnection(argstr);
        c.Open();
        MySqlDataAdapter a = new MySqlDataAdapter(sql, c);
        DataSet d = new DataSet();
        a.Fill(d);
        int rs = d.Tables[0].Rows.Count;
        ICellStyle styleZA = hssfworkbook.CreateCellStyle();
        styleZA.VerticalAlignment = VerticalAlignment.Center;
        styleZA.Alignment = HorizontalAlignment.Center;
        for (int r = 0; r < rs; r++)
        {
            rowlist = new List<string>();
            rowlist.Add(Convert.ToString(r + 1));
            rowlist.Add(System.Convert.ToString(d.Tables[0].Rows[r]["fvrqbm"]));
            rowlist.Add(ReadWeek(System.Convert.ToString(d.Tables[0].Rows[r]["fvrqbm"]), "1"));
            rowlist.Add(QHDEDUMYSQL.Getfijcxhnew(Convert.ToInt32(d.Tables[0].Rows[r]["fijcxh"]), ftjcsz));
            rowlist.Add(Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(d.Tables[0].Rows[r]["firyid"]))) + "--" + Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm", " id=" + System.Convert.ToString(d.Tables[0].Rows[r]["firyid"]))));
            if (Convert.ToString(d.Tables[0].Rows[r]["fidxsl"]) == "0")
            {
                rowlist.Add("全部");
            }
            else
            {
                rowlist.Add(Convert.ToString(d.Tables[0].Rows[r]["fidxsl"]));
            }
            rowlist.Add("");
            row = sheet.CreateRow(r + 2);
            for (int i = 0; i < rowlist.Count; i++)
            {
                cell = row.CreateCell(i);
                cell.SetCellValue(rowlist[i]);
                cell.CellStyle = styleZA;
                try
                {
                    sheet.AutoSizeColumn(i, true);
                }
                catch
                {

                }
            }

        }

        d.Dispose();
        a.Dispose();
        c.Close();
        c.Dispose();

        // The footer goes at rs+3 as in Button1_Click. When the date window is empty, rs is 0, so
        // it lands on row 3.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(rs + 3, rs + 3, 0, rowlist.Count - 1));
        styleZ = hssfworkbook.CreateCellStyle();
        styleZ.VerticalAlignment = VerticalAlignment.Center;
        styleZ.Alignment = HorizontalAlignment.Right;
        headerfont = hssfworkbook.CreateFont();
        headerfont.FontHeightInPoints = (short)10;
        headerfont.FontName = "微软雅黑";
        contentfont = hssfworkbook.CreateFont();
        contentfont.FontName = "微软雅黑";
        headerfont.Boldweight = (short)FontBoldWeight.Bold;
        styleZ.SetFont(headerfont);
        rows = sheet.CreateRow(rs + 3);
        cell = rows.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = styleZ;
        // This export uses the same file name as Button1_Click, so the two downloads share a name.
        string savename = tabletitle;
        MemoryStream ms = new MemoryStream();
        hssfworkbook.Write(ms);
        ms.Seek(0, SeekOrigin.Begin);
        Response.Clear();
        Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(savename + ".xls"));
        Response.ContentType = "application/vnd.ms-excel";
        Response.Charset = "gb2312";
        Response.ContentEncoding = System.Text.Encoding.UTF8;
        Response.BinaryWrite(ms.ToArray());
        Response.Flush();
        Response.End();
    }
}
