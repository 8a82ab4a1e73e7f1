/*
 * Builds a multi-week booking grid for one tb04dxmc object and offers four Excel downloads of the
 * same schedule. Page_Load checks access, resolves the object id from the dxid query value, and
 * fills a dictionary keyed by date text plus period index. Each entry is first set from NewClass1,
 * then rewritten from the tb06yyjh booking rows as pipe-separated fields, and the dictionary is
 * rendered as HTML table rows into retustr. The four button handlers build an NPOI HSSF workbook
 * with one row per period per week and stream it as an .xls attachment. They read id, fidxid,
 * tabletitle, jcs and ftjcsz, which Page_Load sets earlier in the same postback, and differ only
 * in their week range and in whether every slot or only the current user's slots are filled.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;

public partial class fjhb1 : System.Web.UI.Page
{
    public String tempnavmenu = "";

    public String copystr = "";
    public String titlestr = "";



    public String fvxymc = "";
    /// <summary>
    /// Holds the same digits as id once Page_Load has run, and is the value spliced into the SQL
    /// conditions of this page.
    /// </summary>
    public String fidxid = "";



    /// <summary>
    /// Built in Page_Load; every export uses it for the merged title cell and as the download file
    /// name.
    /// </summary>
    public string tabletitle = "";
    /// <summary>
    /// Collects the grid's table-row HTML in Page_Load; it starts empty on each request because
    /// ASP.NET creates a new page instance per request.
    /// </summary>
    public string retustr = "";
    public DateTime starttime = new DateTime(2018, 3, 5, 0, 0, 0);

    public DateTime endtime = new DateTime(2018, 7, 15, 0, 0, 0);
    public string id = "";
    public string fixdkc = "";
    /// <summary>
    /// Set in Page_Load to true only when tb04dxmc has a row with this id whose figlid equals the
    /// session value qyytxid.
    /// </summary>
    public bool mbgly = true;
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fjhb1djjy");
    /// <summary>
    /// Per-request fields of this page. Each Page_Load assigns them before use.
    /// </summary>
    public string ftjcsz = "";
    /// <summary>
    /// Number of period rows per day; it sizes the inner loops of the HTML grid and of every
    /// export, and Page_Load gets it from Getftjcsz.
    /// </summary>
    public int jcs = 0;
    /// <summary>
    /// Runs on every request, postbacks included, so the export handlers always see fields it has
    /// just set; it ends with retustr holding the complete grid rows.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Response.Redirect ends the response, so a rejected request never reaches the id lookup
        // or any query below.
        if (QHDEDUPAGE.PDTJSTR() == true)
        {
            Response.Redirect("zerror.aspx?bz=accesserr");
            Response.End();
            return;
        }

        // Only a result longer than one character counts as a redirect target; an empty or
        // one-character result lets the page continue.
        String adminurl = QHDEDUPAGE.ScanAdmin("A");

        if (adminurl.Length > 1)
        {
            Response.Redirect(adminurl);
            Response.End();
            return;
        }

        // dxid is kept only when it is all digits, because id is spliced straight into SQL text
        // further down. For example, dxid=12 is kept, while 12a, an empty value or a missing one
        // fall back to the tb04dxmc row marked fiplsx=1.
        id = Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["dxid"]);

        if ((id == null) || (id == "") || !Regex.IsMatch(id, "^[0-9]+$"))
        {
            id = QHDEDUMYSQL.GetIdContent("tb04dxmc", "id", " fiplsx=1 ");
        }
        fidxid = id;

        // mbgly depends on a match between this object's figlid and the session's qyytxid; no
        // other check on this page reads it.
        if ((QHDEDUMYSQL.Countrecord("tb04dxmc", " id=" + fidxid + " and  figlid=" + Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"])) > 0))
        {
            mbgly = true;
        }
        else
        {
            mbgly = false;
        }

        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfiyhlx"]));
        //固定导航
        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();

        // The title joins the Readxnxq text, the object's fvdxmc and a fixed suffix.
        tabletitle = TALRIMEX.TALDARIO_PUBLIC.Readxnxq() + QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + id) + "使用计划表";

        // The grid covers fixszs whole weeks from this week's Monday, and endtime is its last day,
        // Monday + 7*fixszs - 1. With fixszs = 3, endtime is Monday + 20 and day is 20.
        DateTime monday = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        DateTime endtime = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate().AddDays(Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixszs", " id=" + fidxid)) * 7 - 1);
        TimeSpan span = endtime.Subtract(monday);

        // day is the offset of the last date rather than a count of days, which is why the loops
        // below run j <= day to include endtime.
        int day = span.Days;

        string cstr = "";
        string str = "";

        // ftjcsz and jcs are assigned here on every load. The export handlers read them and rely
        // on this Page_Load having run earlier in the same postback.
        ftjcsz = QHDEDUMYSQL.GetIdContent("tb04dxmc", "ftjcsz", " id=" + fidxid);
        jcs = QHDEDUMYSQL.Getftjcsz(ftjcsz);

        // Every day and period gets a key before any lookup, so each cell the render loop reads
        // exists. Key and placeholder value are both the date text followed by the period index.
        // With day = 20 and jcs = 8 that makes 21 * 8 = 168 keys, and Add would throw if one were
        // built twice.
        Dictionary<string, string> pclasslist = new Dictionary<string, string>();

        for (int j = 0; j <= day; j++)
        {
            cstr = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(j));

            for (int i = 0; i < jcs; i++)
            {
                str = cstr + i; pclasslist.Add(str, str);

            }
        }

        // weekall is the last week index, not a count: day 20 gives 20 / 7 = 2, and the render
        // loop m <= weekall draws weeks 0, 1 and 2. Since day is always 7*fixszs - 1, those
        // 7*(weekall+1) days are exactly the seeded keys. With fixszs 0, day is -1, nothing is
        // seeded, weekall is still 0, and the first render lookup throws KeyNotFoundException.
        int weekall = day / 7;

        int somday = 0;

        String datea;
        string classname = "";
        String dkx = "";

        // fixdsc chooses the cut-off date dkx used when rendering.
        int weekday = Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixdsc", " id=" + id));


        // Render cells dated on or before dkx get class jsred in place of their booking class. The
        // default cut-off is yesterday, so today's cells keep their class. fixdsc 1 moves the
        // cut-off to today, 7 moves it to GetSundayDate's date, and 0 or any other value keeps
        // yesterday.
        dkx = TALRIMEX.TALDARIO_PUBLIC.ConDate(DateTime.Now.AddDays(-1));
        switch (weekday)
        {
            case 1:
                dkx = TALRIMEX.TALDARIO_PUBLIC.ConDate(DateTime.Now);
                break;
            case 7:
                dkx = TALRIMEX.TALDARIO_PUBLIC.ConDate(TALRIMEX.TALDARIO_PUBLIC.GetSundayDate());
                break;
            case 0:
                break;

        }
           
        
        int pljy4 = Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + fidxid));

        int pljyxh4 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=2  and fidxid=" + fidxid + " and fijyxh=4");
        int pljy6 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=1  and fidxid=" + fidxid + " and fijyxh=6");
        int pljy7 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=1  and fidxid=" + fidxid + " and fijyxh=7");
        classname = "";
        // Replaces each seeded placeholder with NewClass1's result for that date and period. pljy4
        // is recounted for each period index i from tb05pljy rows with fijylx=2, while pljy6 and
        // pljy7 are the fixed counts taken just above. That is one Countrecord query per slot, 168
        // in the 21-day, 8-period example.
        for (int j = 0; j <= day; j++)
        {
            cstr = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(j));

            for (int i = 0; i < jcs; i++)
            {
                str = cstr + i;
                pljy4 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=2  and fidxid=" + fidxid + " and fijyxh=" + i);
                classname = QHDEDUMYSQL.NewClass1(cstr, fidxid, i, pljy4, pljy6, pljy7);
                pclasslist[str] = classname;
            }

        }

        // The connection serves only the booking query below.
        String strconn = QHDEDUMYSQL.GetConnstr();
        MySqlConnection conn = new MySqlConnection(strconn);
        conn.Open();
        // Loads this object's tb06yyjh bookings dated from monday through the local endtime,
        // joined to tb04dxmc for the object's fidxsl and fipbxm and to ta02yhmc for the booker's
        // fvyhxm. The aliases keep the joined columns apart from tb06yyjh's own fidxsl and fidxid.
        // The date bounds are ConDate text compared against fvrqbm as strings.
        string sqlcode2 = "select tb06yyjh.*,tb04dxmc.fidxsl  as tb04dxmcfidxsl,tb04dxmc.fipbxm  as tb04dxmcfipbxm,ta02yhmc.fvyhxm as  ta02yhmcfvyhxm  FROM tb06yyjh,tb04dxmc,ta02yhmc  where  tb06yyjh.fidxid=tb04dxmc.id and  tb06yyjh.firyid=ta02yhmc.id and fidxid=" + fidxid + " and fvrqbm>='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday) + "' and  fvrqbm<='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(endtime) + "'  order by fvrqbm,fijcxh";

        MySqlDataAdapter udatatable2 = new MySqlDataAdapter(sqlcode2, conn);
        DataSet dataset2 = new DataSet();
        // The connection is closed as soon as Fill has copied the rows into the DataSet, or has failed.
        try { udatatable2.Fill(dataset2); } finally { conn.Close(); }
        string aicode = "";
        String yydate, avalue;

        // Rows come ordered by date and then period, so several rows for the same slot are handled
        // one after another.
        int acount = dataset2.Tables[0].Rows.Count;

        for (int i = 0; i < acount; i++)
        {
            // yydate rebuilds the dictionary key from the row's date and period. It matches a
            // seeded key only when fvrqbm has the ConDate form and fijcxh is below jcs; otherwise
            // the read in the nonzero branch throws KeyNotFoundException, while the fidxsl 0
            // branch adds a key the grid never reads.
            yydate = Convert.ToString(dataset2.Tables[0].Rows[i]["fvrqbm"]) + Convert.ToString(dataset2.Tables[0].Rows[i]["fijcxh"]);

            // A row whose own fidxsl is 0 overwrites the slot with five fields: the row's fidxsl
            // twice, the object's fidxsl, a name, and the class. The class is jsmy when the
            // session's qyytxfvyhxm equals the booker's fvyhxm, and jshas_use otherwise.
            if (Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) == "0")
            {
                ///当前使用相同
                if (Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]) == Convert.ToString(dataset2.Tables[0].Rows[i]["ta02yhmcfvyhxm"]))
                {
                    classname = "jsmy";
                }
                else
                {
                    classname = "jshas_use";
                }
                // When Getpbxm returns true for this object, booker and fipbxm, the name field is
                // the literal **** in place of fvyhxm. The class above was still chosen from the
                // real booker.
                if (QHDEDUMYSQL.Getpbxm(Convert.ToString(dataset2.Tables[0].Rows[i]["fidxid"]),
                    Convert.ToString(dataset2.Tables[0].Rows[i]["firyid"]), Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfipbxm"])))
                {
                    pclasslist[yydate] = Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"])
                         + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|****|" + classname;
                }
                else
                {
                    pclasslist[yydate] = Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"])
                 + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["ta02yhmcfvyhxm"]) + "|" + classname;
                }
            }
            else
            {
                // The presence of '|' decides between merging and a first write: a value without
                // it counts as not yet booked and is overwritten outright.
                if (pclasslist[yydate].IndexOf('|') > -1)
                {
                    // For a merge, aicode has four fields and no class: n|n|object fidxsl|name(n),
                    // where n is this row's fidxsl and name is fvyhxm or ****. GroupData then
                    // combines it with the value already stored.
                    aicode = "";
                    if (QHDEDUMYSQL.Getpbxm(Convert.ToString(dataset2.Tables[0].Rows[i]["fidxid"]),
                        Convert.ToString(dataset2.Tables[0].Rows[i]["firyid"]), Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfipbxm"])))
                    {
                        aicode = Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"])
                                + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|****(" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + ")";
                    }
                    else
                    {
                        aicode = Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"])
                                + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["ta02yhmcfvyhxm"])
                                + "(" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + ")"; ;
                    }
                    pclasslist[yydate] = QHDEDUMYSQL.GroupData(pclasslist[yydate], aicode);
                }
                else
                {
                    // First write: the same four fields are stored directly. For example, a row
                    // with fidxsl 3 on an object whose fidxsl is 10 gives 3|3|10|name(3).
                    if (QHDEDUMYSQL.Getpbxm(Convert.ToString(dataset2.Tables[0].Rows[i]["fidxid"]),
                        Convert.ToString(dataset2.Tables[0].Rows[i]["firyid"]), Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfipbxm"])))
                    {
                        pclasslist[yydate] = Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"])
                                + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|****(" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + ")";
                    }
                    else
                    {
                        pclasslist[yydate] = Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"])
                                + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|" + Convert.ToString(dataset2.Tables[0].Rows[i]["ta02yhmcfvyhxm"])
                                + "(" + Convert.ToString(dataset2.Tables[0].Rows[i]["fidxsl"]) + ")"; ;
                    }
                }
                // The class comes from fields 1 and 2 of the stored value. In the example, 3
                // against 10 gives jshas1_use, 12 against 10 would give jsuse, and equal text such
                // as 10 and 10 gives jshas_use. Once the two differ, both must parse as Int32 or
                // Convert.ToInt32 throws.
                String[] aarr = pclasslist[yydate].Split('|');
                if (aarr[1] != aarr[2])
                {
                    if (Convert.ToInt32(aarr[1]) < Convert.ToInt32(aarr[2]))
                    {
                        classname = "jshas1_use";
                    }
                    else
                    {
                        classname = "jsuse";
                    }
                }
                else
                {
                    classname = "jshas_use";
                }

                // Field 3 holds either one name or several "name(count)" entries joined by
                // GroupData. The current user matches an exact name or any "name(" entry (at the
                // start or after a "<br/>"), and a match always overrides the fill class with "jsmy".
                if (aarr[3] == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]) || ("<br/>" + aarr[3]).IndexOf("<br/>" + Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    classname = "jsmy";
                }


                // Appends the class as the last field, so the first write becomes
                // 3|3|10|name(3)|jshas1_use. The render loop passes this text to GetFromArray with
                // "class" and with "name".
                pclasslist[yydate] = pclasslist[yydate] + "|" + classname;

            }
        }


        /// 头部计划时间
        for (int m = 0; m <= weekall; m++)
        {
            // Week m writes jcs table rows, one per period i. somday is the day offset of week m's
            // Monday and grows by 7 after each week.
            for (int i = 0; i < jcs; i++)
            {
                // datea goes back to the week's Monday on every period row, because the day cells
                // below move it forward to Sunday.
                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday));

                retustr = retustr + "<tr week_no='" + i + "'>\r\n";
                // Only the first period row gets the week label cell, and its rowspan of jcs
                // stretches it over the week's other period rows. ReadWeek gets the week index m
                // and both dates with their first four characters dropped. The anchor id is tr
                // plus m plus _0, e.g. tr2_0 for week 2.
                if (i == 0)
                {
                    retustr = retustr + " <td class='jsweekname' rowspan='" + jcs + "'  style='vertical- align: middle'  title ='" + datea + "--" +
                        TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday + 6))
                        + "'>" + QHDEDUMYSQL.ReadWeek(Convert.ToString(m), "<br/>" + datea.Substring(4) + "-" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday + 6)).Substring(4) + "");

                    retustr = retustr + "<a name='tr" + m + "_0' id='tr" + m + "_0'></a></td>\r\n";
                }



                // The period label comes from Getfijcxhnew with the period index and the object's
                // ftjcsz.
                retustr = retustr + "<td  >" + QHDEDUMYSQL.Getfijcxhnew(i, ftjcsz) + "</td>\r\n";

                // Each day cell compares its date with dkx as integers parsed from the ConDate
                // text. A date not after dkx gets jsred and a later one gets the stored class, but
                // the cell text is the slot's name in both cases.
                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ? QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "class") : "jsred";

                // week 1 to 7 marks the day column, class_no the period index and title the date,
                // on every one of the seven cells.
                retustr = retustr + "<td class='" + avalue + "' week='1' class_no='" + Convert.ToString(i) + "'  title ='" + datea + "'>"
                    + QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "name") + "</td>\r\n";

                // Tuesday through Sunday repeat the Monday pattern at offsets somday+1 to
                // somday+6, each reading the key date text plus period index.
                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday + 1));
                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ? QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "class") : "jsred";

                retustr = retustr + "<td class='" + avalue + "' week='2' class_no='" + Convert.ToString(i) + "'  title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday + 2));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ? QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "class") : "jsred";

                retustr = retustr + "<td class='" + avalue + "' week='3' class_no='" + Convert.ToString(i) + "'  title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday + 3));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ? QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "class") : "jsred";

                retustr = retustr + "<td class='" + avalue + "' week='4'" + " class_no='" + Convert.ToString(i) + "' title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday + 4));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ? QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "class") : "jsred";

                retustr = retustr + "<td class='" + avalue + "' week='5' class_no='" + Convert.ToString(i) + "' title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday + 5));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ? QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "class") : "jsred";

                retustr = retustr + "<td class='" + avalue + "' week='6' class_no='" + Convert.ToString(i) + "' title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday + 6));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ? QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "class") : "jsred";

                retustr = retustr + "<td class='" + avalue + "' week='7' class_no='" + Convert.ToString(i) + "' title ='" + datea + "'>" + QHDEDUMYSQL.GetFromArray(pclasslist[datea + Convert.ToString(i)], "name") + "</td>\r\n";


                retustr = retustr + "</tr>\r\n";
            }
            retustr = retustr + "\r\n";
            // Moves on to the next week's Monday; with weekall 2 the offsets used are 0, 7 and 14.
            somday = somday + 7;
        }
    }








    /// <summary>
    /// Exports the same fixszs-week range as the grid, with every slot filled from Getfvyhxm.
    /// pclasslist is local to Page_Load, so the handler fetches each cell again instead of reusing
    /// it.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {

        NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
        NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("计划表");

        sheet.CreateRow(0);
        List<string> addcol = new List<string>() { "周次", "节次", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六", "星期日" };
        List<string> colwidth = new List<string>() { "15", "10", "12", "12", "12", "12", "12", "12", "12" };
        // Merges row 0 over all nine columns, 0 to 8, so the title spans the table.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, addcol.Count - 1));
        // First style: centred text in a 14-point bold font, used only for the title cell.
        NPOI.SS.UserModel.ICellStyle cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
        NPOI.SS.UserModel.IFont font1 = workbook.CreateFont();
        font1.FontHeightInPoints = 14;
        font1.FontName = "微软雅黑";

        NPOI.SS.UserModel.IFont font3 = workbook.CreateFont();
        font3.FontName = "微软雅黑";

        font1.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyle.SetFont(font1);
        NPOI.SS.UserModel.IRow rowTitle = sheet.CreateRow(0);
        NPOI.SS.UserModel.ICell cell = rowTitle.CreateCell(0);


        cell.SetCellValue(tabletitle);
        cell.CellStyle = cellStyle;


        // A fresh style for the header and body cells, so changes to it leave the title's style
        // alone.
        cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        // Row 1 holds the nine header labels: week, period, then Monday to Sunday in the same
        // order as columns 2 to 8.
        NPOI.SS.UserModel.IRow rowHead = sheet.CreateRow(1);
        int i;
        for (i = 0; i < addcol.Count; i++)
        {
            cell = rowHead.CreateCell(i);
            cell.SetCellValue(addcol[i]);
            cell.CellStyle = cellStyle;
            // If AutoSizeColumn throws, the catch sets a fixed width from colwidth. NPOI widths
            // are in 1/256 of a character, so 15 becomes 15 * 256 = 3840.
            try
            {
                sheet.AutoSizeColumn(i, true);
            }
            catch
            {
                sheet.SetColumnWidth(i, Convert.ToInt32(colwidth[i]) * 256);
            }
        }
        // Same range as Page_Load: this Monday through Monday + 7*fixszs - 1.
        DateTime monday = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        DateTime endtime = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate().AddDays(Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixszs", " id=" + fidxid)) * 7 - 1);
        TimeSpan span = endtime.Subtract(monday);

        int day = span.Days;

        String filename = "";
        filename = tabletitle;

        // Here weekall is a count: day 20 gives 20 / 7 + 1 = 3 weeks, and the loop writes 3 * jcs
        // body rows from sheet row 2.
        int weekall = day / 7 + 1;
        int somday = 0;

        string str;
        String weektype = "";
        // Row i holds period i % jcs of week i / jcs, and somday is that week index, stepped up
        // after the week's last period. With jcs = 8, row 19 is period 3 of week 2 on sheet row
        // 21.
        for (i = 0; i < weekall * jcs; i++)
        {
            rowHead = sheet.CreateRow(i + 2);

            weektype = "";
            weektype = QHDEDUMYSQL.Getfijcxhnew(i % jcs, ftjcsz);
            cell = rowHead.CreateCell(1);
            cell.SetCellValue(weektype);
            cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(2);
            // Columns 2 to 8 are Monday to Sunday: each asks Getfvyhxm about object id, the
            // period, and the date somday*7 + 0 to 6 days after monday, passing "EXCEL" as the
            // last argument.
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 0)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(3);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 1)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(4);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 2)), "EXCEL")); cell.CellStyle = cellStyle;


            cell = rowHead.CreateCell(5);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 3)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(6);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 4)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(7);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 5)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(8);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 6)), "EXCEL")); cell.CellStyle = cellStyle;


            cell = rowHead.CreateCell(0);
            // cellStyle is the one style object shared by the header and every body cell, so
            // turning WrapText on here affects all of them, not only column 0.
            cellStyle.WrapText = true;
            // On a week's first period, column 0 gets the week label and is merged down over that
            // week's jcs rows, rows i+2 through i+jcs+1. For i = 8 and jcs = 8 that is sheet rows
            // 10 to 17.
            if (i % jcs == 0)
            {

                // 7 * i / jcs multiplies before it divides, and i is a multiple of jcs here, so
                // the result is exactly seven times the week index. With i = 16 and jcs = 8 it
                // gives 14, the third week's Monday.
                str = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(7 * i / jcs)) + "-" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(7 * i / jcs + 6));

                cell.SetCellValue(QHDEDUMYSQL.ReadWeek1(Convert.ToString(i / jcs), "\r\n" + str));
                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i + 2, i + (jcs + 1), 0, 0));

                cellStyle.WrapText = true;
                cell.CellStyle = cellStyle;
            }
            // The last period of a week moves somday on, so the next row reads the following
            // week's dates.
            if (i % jcs == (jcs) - 1)
            {
                somday++;
            }
        }


        // After the loop i equals weekall * jcs, so row i + 2 is the first one below the body; it
        // is merged over all nine columns for the footer.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i + 2, i + 2, 0, addcol.Count - 1));

        // Footer style: right-aligned, 10-point bold, holding the fixed label and the current
        // DateTime.Now.
        cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;
        font1 = workbook.CreateFont();
        font1.FontHeightInPoints = 10;
        font1.FontName = "微软雅黑";

        font3 = workbook.CreateFont();
        font3.FontName = "微软雅黑";

        font1.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyle.SetFont(font1);
        rowTitle = sheet.CreateRow(i + 2);
        cell = rowTitle.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = cellStyle;

        string savename = filename;


        // The workbook goes to memory first; then the buffered page output is cleared so the
        // response body holds only the file bytes.
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            workbook.Write(ms);


            ms.Seek(0, System.IO.SeekOrigin.Begin);

            Response.Clear();
            // The file name is tabletitle plus .xls, URL-encoded for the header.
            Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(savename + ".xls"));
            Response.ContentType = "application/vnd.ms-excel";
            Response.Charset = "gb2312";
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(ms.ToArray());
            Response.Flush();
            // Response.End stops the request after the file, so no page markup is rendered after
            // the bytes.
            Response.End();
        }

    }
    /// <summary>
    /// Same sheet layout as Button1_Click, but the weeks run from the week of the earliest booking
    /// up to GetSundayDate.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {

        NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
        NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("计划表");

        sheet.CreateRow(0);
        List<string> addcol = new List<string>() { "周次", "节次", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六", "星期日" };
        List<string> colwidth = new List<string>() { "15", "10", "12", "12", "12", "12", "12", "12", "12" };
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, addcol.Count - 1));
        NPOI.SS.UserModel.ICellStyle cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
        NPOI.SS.UserModel.IFont font1 = workbook.CreateFont();
        font1.FontHeightInPoints = 14;
        font1.FontName = "微软雅黑";

        NPOI.SS.UserModel.IFont font3 = workbook.CreateFont();
        font3.FontName = "微软雅黑";

        font1.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyle.SetFont(font1);
        NPOI.SS.UserModel.IRow rowTitle = sheet.CreateRow(0);
        NPOI.SS.UserModel.ICell cell = rowTitle.CreateCell(0);


        cell.SetCellValue(tabletitle);
        cell.CellStyle = cellStyle;


        cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        NPOI.SS.UserModel.IRow rowHead = sheet.CreateRow(1);
        int i;
        for (i = 0; i < addcol.Count; i++)
        {
            cell = rowHead.CreateCell(i);
            cell.SetCellValue(addcol[i]);
            cell.CellStyle = cellStyle;
            try
            {
                sheet.AutoSizeColumn(i, true);
            }
            catch
            {
                sheet.SetColumnWidth(i, Convert.ToInt32(colwidth[i]) * 256);
            }
        }

        // The query condition orders by fvrqbm descending, and GetIdContent keeps the last row it
        // reads, so the date returned is the earliest booking ("" when there is none). The export
        // starts at the Monday of that week, or of this week, and ends at GetSundayDate.
        string datex = QHDEDUMYSQL.GetIdContent("tb06yyjh", "fvrqbm", " fidxid=" + fidxid + " order by fvrqbm  desc");


        // With no booking, datex is empty and the range starts this week; otherwise YMdtodate
        // turns the stored date text into a value Convert.ToDateTime can parse before
        // GetMondayDate1 is applied.
        DateTime monday = datex == "" ? TALRIMEX.TALDARIO_PUBLIC.GetMondayDate() : TALRIMEX.TALDARIO_PUBLIC.GetMondayDate1(Convert.ToDateTime(TALRIMEX.TALDARIO_PUBLIC.YMdtodate(datex)));
        DateTime endtime = TALRIMEX.TALDARIO_PUBLIC.GetSundayDate();
        TimeSpan span = endtime.Subtract(monday);

        int day = span.Days;

        String filename = "";
        filename = tabletitle;

        // Adding 1 counts the week that holds endtime. A 27-day span gives 27 / 7 + 1 = 4 weeks,
        // and a 13-day span gives 2.
        int weekall = day / 7 + 1;
        int somday = 0;


        string str = "";
        String weektype = "";
        // Rows are laid out as in Button1_Click: row i is period i % jcs of week i / jcs, and only
        // monday differs.
        for (i = 0; i < weekall * jcs; i++)
        {
            rowHead = sheet.CreateRow(i + 2);

            weektype = "";
            weektype = QHDEDUMYSQL.Getfijcxhnew(i % jcs, ftjcsz);
            cell = rowHead.CreateCell(1);
            cell.SetCellValue(weektype);
            cell.CellStyle = cellStyle;
            cell = rowHead.CreateCell(2);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 0)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(3);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 1)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(4);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 2)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(5);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 3)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(6);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 4)), "EXCEL")); cell.CellStyle = cellStyle;


            cell = rowHead.CreateCell(7);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 5)), "EXCEL")); cell.CellStyle = cellStyle;

            cell = rowHead.CreateCell(8);
            cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 6)), "EXCEL")); cell.CellStyle = cellStyle;


            cell = rowHead.CreateCell(0);
            cellStyle.WrapText = true;
            if (i % jcs == 0)
            {

                // i is a multiple of jcs here, so 7 * i / jcs is the exact day offset of the
                // week's Monday.
                str = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(7 * i / jcs)) + "-" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(7 * i / jcs + 6));

                cell.SetCellValue(QHDEDUMYSQL.ReadWeek1(Convert.ToString(i / jcs), "\r\n" + str));
                // The week label is merged over the rows i+2 to i+jcs+1 that belong to this week.
                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i + 2, i + (jcs + 1), 0, 0));

                cellStyle.WrapText = true;
                cell.CellStyle = cellStyle;
            }
            if (i % jcs == (jcs) - 1)
            {
                somday++;
            }
        }


        // The footer row sits just below the last body row, at weekall * jcs + 2.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i + 2, i + 2, 0, addcol.Count - 1));

        cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;
        font1 = workbook.CreateFont();
        font1.FontHeightInPoints = 10;
        font1.FontName = "微软雅黑";

        font3 = workbook.CreateFont();
        font3.FontName = "微软雅黑";

        font1.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyle.SetFont(font1);
        rowTitle = sheet.CreateRow(i + 2);
        cell = rowTitle.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = cellStyle;

        string savename = filename;


        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            workbook.Write(ms);


            ms.Seek(0, System.IO.SeekOrigin.Begin);

            Response.Clear();
            // The download is named after tabletitle, the same as in the other exports.
            Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(savename + ".xls"));
            Response.ContentType = "application/vnd.ms-excel";
            Response.Charset = "gb2312";
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(ms.ToArray());
            Response.Flush();
            Response.End();
        }

    }
    /// <summary>
    /// Same range as Button1_Click, but a day cell is created only when Getfvyhxm's text for the
    /// slot equals the session's qyytxfvyhxm exactly. Other day cells are never created, so the
    /// sheet shows only the current user's slots beside the week and period labels.
    /// </summary>
    protected void Button3_Click(object sender, EventArgs e)
    {

        NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
        NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("计划表");

        sheet.CreateRow(0);

        List<string> addcol = new List<string>() { "周次", "节次", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六", "星期日" };
        // Column 0's fallback width is 10 here rather than the 15 of the first two exports.
        List<string> colwidth = new List<string>() { "10", "10", "12", "12", "12", "12", "12", "12", "12" };
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, addcol.Count - 1));
        NPOI.SS.UserModel.ICellStyle cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
        NPOI.SS.UserModel.IFont font1 = workbook.CreateFont();
        font1.FontHeightInPoints = 14;
        font1.FontName = "微软雅黑";

        NPOI.SS.UserModel.IFont font3 = workbook.CreateFont();
        font3.FontName = "微软雅黑";

        font1.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyle.SetFont(font1);
        NPOI.SS.UserModel.IRow rowTitle = sheet.CreateRow(0);
        NPOI.SS.UserModel.ICell cell = rowTitle.CreateCell(0);


        cell.SetCellValue(tabletitle);
        cell.CellStyle = cellStyle;


        cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        NPOI.SS.UserModel.IRow rowHead = sheet.CreateRow(1);
        int i;
        for (i = 0; i < addcol.Count; i++)
        {
            cell = rowHead.CreateCell(i);

            cell.SetCellValue(addcol[i]);
            cell.CellStyle = cellStyle;
            try
            {
                sheet.AutoSizeColumn(i, true);
            }
            catch
            {
                sheet.SetColumnWidth(i, Convert.ToInt32(colwidth[i]) * 256);
            }
        }


        DateTime monday = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        DateTime endtime = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate().AddDays(Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixszs", " id=" + fidxid)) * 7 - 1);
        TimeSpan span = endtime.Subtract(monday);

        int day = span.Days;

        String filename = "";
        filename = tabletitle;

        // As in Button1_Click, fixszs 3 gives day 20 and weekall 3.
        int weekall = day / 7 + 1;
        int somday = 0;


        string str = "";
        String weektype = "";
        for (i = 0; i < weekall * jcs; i++)
        {
            rowHead = sheet.CreateRow(i + 2);
            weektype = "";
            weektype = QHDEDUMYSQL.Getfijcxhnew(i % jcs, ftjcsz);
            cell = rowHead.CreateCell(1);
            cell.SetCellValue(weektype);
            cell.CellStyle = cellStyle;

            // Getfvyhxm runs twice for each matching cell, once to compare and once to write. With
            // 3 weeks, 8 periods and 7 days, that is 168 comparison calls before any write.
            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 0)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(2);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 0)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 1)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(3);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 1)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 2)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(4);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 2)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 3)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(5);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 3)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 4)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(6);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 4)), "EXCEL"));
                cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 5)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(7);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 5)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 6)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(8);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 6)), "EXCEL"));
                cell.CellStyle = cellStyle;
            }





            // Column 0 is created on every row, but only a week's first row gets the label and the
            // merge.
            cell = rowHead.CreateCell(0);
            cellStyle.WrapText = true;
            if (i % jcs == 0)
            {

                str = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(7 * i / jcs)) + "-" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(7 * i / jcs + 6));

                cell.SetCellValue(QHDEDUMYSQL.ReadWeek1(Convert.ToString(i / jcs), "\r\n" + str));
                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i + 2, i + (jcs + 1), 0, 0));

                cellStyle.WrapText = true;
                cell.CellStyle = cellStyle;
            }
            if (i % jcs == (jcs) - 1)
            {
                somday++;
            }
        }


        // i is now weekall * jcs, so the merged footer lands just below the body.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i + 2, i + 2, 0, addcol.Count - 1));



        cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;
        font1 = workbook.CreateFont();
        font1.FontHeightInPoints = 10;
        font1.FontName = "微软雅黑";

        font3 = workbook.CreateFont();
        font3.FontName = "微软雅黑";

        font1.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyle.SetFont(font1);
        rowTitle = sheet.CreateRow(i + 2);
        cell = rowTitle.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = cellStyle;
        string savename = filename;


        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            workbook.Write(ms);


            ms.Seek(0, System.IO.SeekOrigin.Begin);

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
    /// <summary>
    /// Combines Button2_Click's range, from the earliest booking's week to GetSundayDate, with
    /// Button3_Click's filter on the current user's name.
    /// </summary>
    protected void Button4_Click(object sender, EventArgs e)
    {

        NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
        NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("计划表");

        sheet.CreateRow(0);

        List<string> addcol = new List<string>() { "周次", "节次", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六", "星期日" };
        List<string> colwidth = new List<string>() { "10", "10", "12", "12", "12", "12", "12", "12", "12" };
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, addcol.Count - 1));
        NPOI.SS.UserModel.ICellStyle cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
        NPOI.SS.UserModel.IFont font1 = workbook.CreateFont();
        font1.FontHeightInPoints = 14;
        font1.FontName = "微软雅黑";

        NPOI.SS.UserModel.IFont font3 = workbook.CreateFont();
        font3.FontName = "微软雅黑";

        font1.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyle.SetFont(font1);
        NPOI.SS.UserModel.IRow rowTitle = sheet.CreateRow(0);
        NPOI.SS.UserModel.ICell cell = rowTitle.CreateCell(0);


        cell.SetCellValue(tabletitle);
        cell.CellStyle = cellStyle;


        cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        NPOI.SS.UserModel.IRow rowHead = sheet.CreateRow(1);
        int i;
        for (i = 0; i < addcol.Count; i++)
        {
            cell = rowHead.CreateCell(i);
            cell.SetCellValue(addcol[i]);
            cell.CellStyle = cellStyle;
            try
            {
                sheet.AutoSizeColumn(i, true);
            }
            catch
            {
                sheet.SetColumnWidth(i, Convert.ToInt32(colwidth[i]) * 256);
            }
        }

        // The start week comes from the descending fvrqbm query, as in Button2_Click: the week of
        // the earliest booking, or this week when there is none.
        string datex = QHDEDUMYSQL.GetIdContent("tb06yyjh", "fvrqbm", " fidxid=" + fidxid + " order by fvrqbm  desc");


        DateTime monday = datex == "" ? TALRIMEX.TALDARIO_PUBLIC.GetMondayDate() : TALRIMEX.TALDARIO_PUBLIC.GetMondayDate1(Convert.ToDateTime(TALRIMEX.TALDARIO_PUBLIC.YMdtodate(datex)));
        DateTime endtime = TALRIMEX.TALDARIO_PUBLIC.GetSundayDate();
        TimeSpan span = endtime.Subtract(monday);

        int day = span.Days;

        String filename = "";
        filename = tabletitle;

        // A span that ends partway through a week still counts that week, e.g. 27 days give 4.
        int weekall = day / 7 + 1;
        int somday = 0;


        string str = "";
        String weektype = "";
        for (i = 0; i < weekall * jcs; i++)
        {
            rowHead = sheet.CreateRow(i + 2);

            weektype = "";
            weektype = QHDEDUMYSQL.Getfijcxhnew(i % jcs, ftjcsz);

            cell = rowHead.CreateCell(1);



            cell.SetCellValue(weektype);
            cell.CellStyle = cellStyle;


            // Only an exact match of the whole returned text puts the slot in the sheet, as in
            // Button3_Click.
            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 0)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(2);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 0)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 1)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(3);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 1)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 2)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(4);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 2)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 3)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(5);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 3)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 4)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(6);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 4)), "EXCEL"));
                cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 5)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(7);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 5)), "EXCEL")); cell.CellStyle = cellStyle;
            }

            if (QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 6)), "EXCEL") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]))

            {
                cell = rowHead.CreateCell(8);
                cell.SetCellValue(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(i % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(somday * 7 + 6)), "EXCEL"));
                cell.CellStyle = cellStyle;
            }





            cell = rowHead.CreateCell(0);
            cellStyle.WrapText = true;
            if (i % jcs == 0)
            {

                // For i = 24 and jcs = 8 this gives offsets 21 and 27, the fourth week's Monday
                // and Sunday.
                str = TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(7 * i / jcs)) + "-" + TALRIMEX.TALDARIO_PUBLIC.ConDate(monday.AddDays(7 * i / jcs + 6));

                cell.SetCellValue(QHDEDUMYSQL.ReadWeek1(Convert.ToString(i / jcs), "\r\n" + str));
                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i + 2, i + (jcs + 1), 0, 0));

                cellStyle.WrapText = true;
                cell.CellStyle = cellStyle;
            }
            // somday steps up on the last period so the next row reads the next week's dates.
            if (i % jcs == (jcs) - 1)
            {
                somday++;
            }
        }


        // The footer merge starts at row weekall * jcs + 2, directly below the body.
        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i + 2, i + 2, 0, addcol.Count - 1));


        cellStyle = workbook.CreateCellStyle();
        cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;
        font1 = workbook.CreateFont();
        font1.FontHeightInPoints = 10;
        font1.FontName = "微软雅黑";

        font3 = workbook.CreateFont();
        font3.FontName = "微软雅黑";

        font1.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
        cellStyle.SetFont(font1);
        rowTitle = sheet.CreateRow(i + 2);
        cell = rowTitle.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = cellStyle;
        string savename = filename;


        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            workbook.Write(ms);


            ms.Seek(0, System.IO.SeekOrigin.Begin);

            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(savename + ".xls"));
            Response.ContentType = "application/vnd.ms-excel";
            Response.Charset = "gb2312";
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(ms.ToArray());
            Response.Flush();
            // Response.End ends the request once the bytes are written, so the page itself is not
            // rendered.
            Response.End();
        }

    }
}
