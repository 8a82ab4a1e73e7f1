/*
 * Builds a multi-week booking grid for one object and offers it as HTML table rows and as four
 * Excel downloads. Page_Load first checks access and resolves the object id from dxid. It then
 * reads the object's week count (fixszs) and period settings (ftjcsz, jcs) and fills a dictionary
 * keyed by date string plus period index with a class for each slot. Next it lays the tb06yyjh
 * booking rows over that dictionary and concatenates the table rows into retustr. The click
 * handlers build NPOI HSSF sheets with one row per week and period: Button1 and Button3 cover the
 * fixszs weeks from the current Monday, Button2 and Button4 run from the week of a stored fvrqbm
 * to GetSundayDate, and Button3 and Button4 keep only the day cells that name the session user.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;

using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

public partial class fjhb3 : System.Web.UI.Page
{
    /// <summary>
    /// Navigation markup from NavMenu for the session's qyytxfiyhlx value, refreshed on every
    /// Page_Load.
    /// </summary>
    public string tempnavmenu = "";
    /// <summary>
    /// copystr and titlestr hold the WriteCopy and ReadTitle results and are set on every
    /// Page_Load.
    /// </summary>
    public string copystr = "";
    public string titlestr = "";
    public string fvxymc = ""; 
    
    /// <summary>
    /// The button handlers reuse this field, as well as ftjcsz and jcs, which Page_Load sets.
    /// Page_Load runs before any click handler on the same postback, so the exports see the
    /// values from that request's Page_Load. The fields belong to this request's page instance.
    /// </summary>
    public string id = "";
    /// <summary>
    /// Same value as id once Page_Load has run; the SQL filters and the fixszs lookup use this
    /// copy, while the Getfvyhxm calls in the handlers pass id.
    /// </summary>
    public string fidxid = "";


    /// <summary>
    /// The object's ftjcsz setting from tb04dxmc. Getftjcsz turns it into jcs, and Getfijcxhnew
    /// uses it to label each period in the HTML table and in the sheets.
    /// </summary>
    public string ftjcsz = "";
    /// <summary>
    /// Periods per day. Each day gets jcs dictionary keys and each week gets jcs table or sheet
    /// rows. With 0, no period rows are built, and the handlers never reach their modulo by jcs
    /// because their loop bound weeks*jcs is 0.
    /// </summary>
    public int jcs = 0;


    /// <summary>
    /// Readxnxq text, then the object's fvdxmc, then a fixed suffix; the handlers write it into the
    /// title cell and use it as the download file name.
    /// </summary>
    public string tabletitle = "";
    /// <summary>
    /// Collects the &lt;tr&gt; rows that Page_Load builds by string concatenation, one per week and
    /// period; no table tag is added here.
    /// </summary>
    public string retustr = "";
    //周起始
    public DateTime starttime = new DateTime(2018, 3, 5);
    //周终止
    public DateTime endtime = new DateTime(2018, 7, 15);
    public string fixdkc = "";
    /// <summary>
    /// Overwritten on every Page_Load: true only when the tb04dxmc row with this id has figlid
    /// equal to the session's qyytxid.
    /// </summary>
    public bool mbgly = true;

    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fjhb1djjy");

    /// <summary>
    /// Work runs in a fixed order: the access checks, then the object settings, then the slot
    /// dictionary with its classes, then the booking overlay, and finally the HTML rows. The
    /// overlay reads dictionary entries that the class pass must already have created, and the
    /// render pass looks up every date and period key in the range, so these steps cannot be
    /// reordered.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //非法操作校验
        if (QHDEDUPAGE.PDTJSTR())
        {
            // When PDTJSTR returns true, the request is sent to zerror.aspx with bz=accesserr and
            // processing stops here.
            Response.Redirect("zerror.aspx?bz=accesserr");
            Response.End();
        }

        //验证当前账户是否有权限操作
        string adminurl = QHDEDUPAGE.ScanAdmin("A");
        // A ScanAdmin("A") result longer than one character is followed as a redirect target; an
        // empty or one-character result lets the page continue.
        if (adminurl.Length > 1)
        {
            Response.Redirect(adminurl);
            Response.End();
        }

        // Convert.ToString gives null when dxid is absent from the query, and the next check
        // covers that case.
        id = Convert.ToString(HttpContext.Current.Request.QueryString["dxid"]);
        int dxidvalue;
        // Only text that parses as an Int32 is kept. Anything else, including an empty value,
        // falls back to the tb04dxmc id that GetIdContent returns for fiplsx=1. id is concatenated
        // into the SQL conditions below, so query text reaches them only when it is numeric.
        if (id == null || id == "" || !int.TryParse(id, out dxidvalue))
        {
            id = QHDEDUMYSQL.GetIdContent("tb04dxmc", "id", " fiplsx=1 ");
        }

        fidxid = id;
        // mbgly records whether the tb04dxmc row with this id has figlid equal to the session's
        // qyytxid.
        if (QHDEDUMYSQL.Countrecord("tb04dxmc", " id=" + fidxid + " and  figlid=" + Convert.ToString(HttpContext.Current.Session["qyytxid"])) > 0)
        {
            mbgly = true;
        }
        else
        {
            mbgly = false;
        }

        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(Session["qyytxfiyhlx"]));
        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();

        // This title is reused by every export, both as the merged title cell and as the .xls file
        // name.
        tabletitle = TALRIMEX.TALDARIO_PUBLIC.Readxnxq() + QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + id) + "使用计划表";

        //得到本周的起始时间
        DateTime MondayDate = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        //设置为固定周数开始
        DateTime Sunday = MondayDate.AddDays((Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixszs", " id=" + fidxid) )) * 7 - 1);

        // k is the last day offset in the range. With fixszs=2, Sunday is Monday+13 and k=13, so
        // days 0..13 (two full weeks) are covered. With fixszs=0, k is -1.
        TimeSpan sp = Sunday.Subtract(MondayDate);
        int k = sp.Days;
        string strget = "";
        string strstc = "";

        // ftjcsz is read before jcs because Getftjcsz derives the period count from it.
        ftjcsz = QHDEDUMYSQL.GetIdContent("tb04dxmc", "ftjcsz", " id=" + fidxid);
        jcs = QHDEDUMYSQL.Getftjcsz(ftjcsz);

        // Maps ConDate(date) followed by the period index to the slot's text. The value starts as
        // the key itself, becomes NewClass1's class, and for booked slots becomes a '|'-separated
        // entry that ends in a class. Every later step builds keys in this same format.
        Dictionary<string, string> dict = new Dictionary<string, string>();

        // Creates one key per day 0..k and period 0..jcs-1; with k=13 and jcs=5 that is 70 keys.
        // Dictionary.Add throws ArgumentException on a repeated key, so each date string followed
        // by a period number must be unique.
        for (int i = 0; i <= k; i++)
        {
            strstc = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(i));
            for (int j = 0; j < jcs; j++)
            {
                strget = strstc + j;
                dict.Add(strget, strget);
            }
        }

        // weeks is one less than the number of weeks because the render loop below includes it:
        // k=13 gives weeks=1, and weeks 0 and 1 are rendered. With fixszs=0, k=-1 truncates to
        // weeks=0, so the loop still runs once and, when jcs>0, its lookups of keys that were
        // never added throw KeyNotFoundException.
        int weeks = k / 7;
        int weeks_int = 0;
        int weeks_int_curent = 0;


        //设置当前时间为最后可以修改的时间
        int fixdsc = Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixdsc", " id=" + id));

        // dkx is the last date drawn with jsred. By default it is yesterday; fixdsc=1 makes it
        // today and fixdsc=7 makes it GetSundayDate(); 0 and any other value keep yesterday. With
        // fixdsc=1 today's cells are also jsred, while with the default they keep their class.
        string dkx = TALRIMEX.TALDARIO_PUBLIC.ConDate(DateTime.Now.AddDays(-1));
        switch (fixdsc)
        {
            case 1: dkx = TALRIMEX.TALDARIO_PUBLIC.ConDate(DateTime.Now); break;
            case 7: dkx = TALRIMEX.TALDARIO_PUBLIC.ConDate(TALRIMEX.TALDARIO_PUBLIC.GetSundayDate()); break;
            case 0: break;
            default:
                break;
        }


        int fidxsl = Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + fidxid));


        // Per-object tb05pljy counts passed to NewClass1: fijylx=2 with fijyxh=4, and fijylx=1
        // with fijyxh 6 or 7. pljy4 is replaced for each period inside the loop below.
        int pljy4 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=2  and fidxid=" + fidxid + " and fijyxh=4");
        int pljy6 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=1  and fidxid=" + fidxid + " and fijyxh=6");
        int pljy7 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=1  and fidxid=" + fidxid + " and fijyxh=7");

        string classname = "";
        //设置class
        {
            // Second pass over the same days and periods, so every key gets a class before the
            // booking rows are laid over it.
            for (int i = 0; i <= k; i++)
            {

                strstc = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(i));
                for (int j = 0; j < jcs; j++)
                {
                    strget = strstc + j;

                    //被限制了
                    pljy4 = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=2  and fidxid=" +
                        fidxid + " and fijyxh=" + j);
                    // pljy4 now counts fijylx=2 rows whose fijyxh equals this period index j,
                    // replacing the fijyxh=4 count taken earlier; pljy6 and pljy7 stay fixed for
                    // the whole object. NewClass1 combines the date, object, period and these
                    // counts into the slot's class.
                    classname = QHDEDUMYSQL.NewClass1(strstc, fidxid, j, pljy4, pljy6, pljy7);

                    // The class replaces the key text stored when the keys were added.
                    dict[strget] = classname;
                }
            }
        }


        //占课记录
        string cnnstr = QHDEDUMYSQL.GetConnstr();
        // The connection is closed by the finally block even when Fill throws, so a failed query
        // does not leave it open.
        MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(cnnstr);
        conn.Open();
        // The joined tb04dxmc and ta02yhmc columns get aliases so they do not clash with
        // tb06yyjh.* columns such as fidxsl; the aliased names are the ones the loop below reads.
        // Rows come sorted by fvrqbm and then fijcxh, and the date bounds match the dictionary's
        // range.
        string sql = "select tb06yyjh.*,tb04dxmc.fidxsl  as tb04dxmcfidxsl,tb04dxmc.fipbxm  as tb04dxmcfipbxm,ta02yhmc.fvyhxm as  ta02yhmcfvyhxm  FROM tb06yyjh,tb04dxmc,ta02yhmc  where  tb06yyjh.fidxid=tb04dxmc.id and  tb06yyjh.firyid=ta02yhmc.id and fidxid=@fidxid"
            + " and fvrqbm>='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate) +
           "' and  fvrqbm<='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(Sunday) + "'  order by fvrqbm,fijcxh";
        MySql.Data.MySqlClient.MySqlDataAdapter mda = new MySql.Data.MySqlClient.MySqlDataAdapter(sql, conn);
        // Only fidxid is bound as a parameter; the two date bounds are ConDate output embedded in
        // the text.
        mda.SelectCommand.Parameters.AddWithValue("@fidxid", fidxid);
        DataSet ds = new DataSet();
        try { mda.Fill(ds); } finally { conn.Close(); }

        // Each booking row is applied to its slot in query order; several rows can land on the
        // same slot.
        int acount = ds.Tables[0].Rows.Count;
        string yydate = "";
        for (int i = 0; i < acount; i++)
        {
            // The slot key is fvrqbm followed by fijcxh, which must match the ConDate(date)+period
            // format for the row to reach a grid cell.
            yydate = Convert.ToString(ds.Tables[0].Rows[i]["fvrqbm"]) + Convert.ToString(ds.Tables[0].Rows[i]["fijcxh"]);
            // A row whose own fidxsl is "0" replaces the slot's entry outright without GroupData,
            // so anything earlier rows merged there is dropped. Its class is jsmy when the session
            // user name equals the row's user name exactly, and jshas_use otherwise.
            if (Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) == "0")
            {
                if (Convert.ToString(Session["qyytxfvyhxm"]) ==
                    Convert.ToString(ds.Tables[0].Rows[i]["ta02yhmcfvyhxm"]))
                {
                    classname = "jsmy";
                }
                else
                {
                    classname = "jshas_use";
                }




                // When Getpbxm returns true for the object, the user and the object's fipbxm
                // value, the name field is written as "****" instead of the user name.
                if (QHDEDUMYSQL.Getpbxm(Convert.ToString(ds.Tables[0].Rows[i]["fidxid"]), Convert.ToString(ds.Tables[0].Rows[i]["firyid"]), Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfipbxm"])))
                {
                    // Entry layout is q|q|cap|name|class, where q is the booking's fidxsl and cap
                    // is the object's fidxsl. For example q=0, cap=30 and user X give
                    // "0|0|30|X|jsmy". The render loop reads the "name" and "class" parts back
                    // through GetFromArray.
                    dict[yydate] = Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"])
                        + "|" + Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|****|" + classname;
                }
                else
                {
                    dict[yydate] = Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"])
                        + "|" + Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["ta02yhmcfvyhxm"])
                        + "|" + classname;
                }
            }
            else
            {
                // The dictionary indexer throws KeyNotFoundException if fvrqbm+fijcxh is not a
                // grid key. When the slot already holds a '|' entry from an earlier row, this row
                // is merged into it rather than replacing it.
                if (dict[yydate].IndexOf('|') > -1)
                {
                    string aicode = "";
                    if (QHDEDUMYSQL.Getpbxm(Convert.ToString(ds.Tables[0].Rows[i]["fidxid"]), Convert.ToString(ds.Tables[0].Rows[i]["firyid"]), Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfipbxm"])))
                    {
                        // This entry has no class field yet, and the name carries the booked
                        // quantity in brackets. For example q=3 and cap=10 give "3|3|10|X(3)", or
                        // "3|3|10|****(3)" when masked.
                        aicode = Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"])
                       + "|" + Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfidxsl"]) +
                      "|****(" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + ")";
                    }
                    else
                    {
                        aicode = Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"])
                     + "|" + Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["ta02yhmcfvyhxm"])
                     + "(" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + ")";
                    }



                    // GroupData returns the combined entry. The class is then recomputed below
                    // from that entry's fields 1 and 2.
                    dict[yydate] =
                        QHDEDUMYSQL.GroupData(dict[yydate],
                        aicode);
                }
                else
                {



                    // First nonzero booking for an unbooked slot: the entry is written fresh in
                    // the same four-field shape, still without a class.
                    if (QHDEDUMYSQL.Getpbxm(Convert.ToString(ds.Tables[0].Rows[i]["fidxid"]), Convert.ToString(ds.Tables[0].Rows[i]["firyid"]), Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfipbxm"])))
                    {
                        dict[yydate] = Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfidxsl"])
                    + "|****(" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + ")";
                    }
                    else
                    {
                        dict[yydate] = Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "|" + Convert.ToString(ds.Tables[0].Rows[i]["tb04dxmcfidxsl"])
                        + "|" + Convert.ToString(ds.Tables[0].Rows[i]["ta02yhmcfvyhxm"]) + "(" + Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + ")";
                    }
                }

                // Fields 1 and 2 must be numeric text for Convert.ToInt32. From "3|3|10|X(3)",
                // 3<10 gives jshas1_use; "12|12|10|X(12)" gives jsuse; "10|10|10|X(10)" gives
                // jshas_use.
                string[] classsplit = dict[yydate].Split('|');
                if (classsplit[1] != classsplit[2])
                {

                    if (Convert.ToInt32(classsplit[1]) < Convert.ToInt32(classsplit[2]))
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
                // The user's own booking wins over the usage class. It matches either the whole
                // names field or a "name(" entry of a merged list (at the start or after a "<br/>"),
                // so a name that is only a prefix or suffix of another person's name does not match.
                if (classsplit[3] == Convert.ToString(Session["qyytxfvyhxm"]) || ("<br/>" + classsplit[3]).IndexOf("<br/>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    classname = "jsmy";
                }
                // The class is appended as the last field, where GetFromArray reads it when the
                // cell is rendered.
                dict[yydate] = dict[yydate] + "|" + classname;
            }
        }


        //绑定数据
        string datea = "";
        // avalue holds the class for one rendered cell.
        string avalue = "";

        //绑定数据
        for (weeks_int = 0; weeks_int <= weeks; weeks_int++)
        {
            // One <tr> per period j in each week; the first row of a week also carries the week
            // cell.
            for (int j = 0; j < jcs; j++)
            {



                // datea starts at the Monday of the week being drawn; weeks_int_curent is that
                // Monday's offset in days.
                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent));

                // The week_no attribute carries the period index j.
                retustr = retustr + "<tr week_no='" + j + "'>\r\n";
                if (j == 0)
                {
                    // The week cell spans all jcs period rows. Its title shows the
                    // Monday-to-Sunday range, and its text is ReadWeek of the week index plus both
                    // dates with their first four characters cut. The anchor id is tr{week}_0.
                    retustr = retustr + " <td class='jsweekname' rowspan='" + jcs + "'  style='vertical- " +
                        "align: middle'  title ='" + datea + "--" + TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 6)) + "'>" + QHDEDUMYSQL.ReadWeek(Convert.ToString(weeks_int), "<br/>" +
                     datea.Substring(4) + "-" + TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 6)).Substring(4)) + "<a name='tr" + weeks_int + "_0' id='tr" + weeks_int + "_0'></a></td>\r\n";
                }
                // Period label for row j, derived from ftjcsz.
                retustr = retustr + "<td  >" + QHDEDUMYSQL.Getfijcxhnew(j, ftjcsz) + "</td>\r\n";

                // Both date strings go through Convert.ToInt32, so ConDate output must fit an
                // Int32, and the comparison orders dates correctly only when its digits run from
                // year down to day. A date at or before dkx gets jsred whatever its booking class,
                // but its name text is still shown.
                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ?
                    QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "class") : "jsred";
                // The week attribute runs from 1 (Monday offset) to 7 (Sunday offset); class_no is
                // the period and title is the date. All looked-up keys exist because the last day
                // drawn, 7*(weeks+1)-1, equals k.
                retustr = retustr + "<td class='" + avalue + "' week='1' class_no='" + Convert.ToString(j) + "'  title ='" + datea + "'>"
                    + QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "name") + "</td>\r\n";

                // The next six cells repeat the same lookup with day offsets 1 to 6 and week
                // attributes 2 to 7.
                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 1));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ?
                    QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "class") : "jsred";
                retustr = retustr + "<td class='" + avalue + "' week='2' class_no='" + Convert.ToString(j) + "'  title ='" + datea + "'>"
                    + QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 2));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ?
                    QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "class") : "jsred";
                retustr = retustr + "<td class='" + avalue + "' week='3' class_no='" + Convert.ToString(j) + "'  title ='" + datea + "'>"
                    + QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 3));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ?
                    QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "class") : "jsred";
                retustr = retustr + "<td class='" + avalue + "' week='4' class_no='" + Convert.ToString(j) + "'" +
                    " title ='" + datea + "'>"
                    + QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 4));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ?
                    QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "class") : "jsred";
                retustr = retustr + "<td class='" + avalue + "' week='5' class_no='" + Convert.ToString(j) + "' title ='" + datea + "'>"
                    + QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 5));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ?
                    QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "class") : "jsred";
                retustr = retustr + "<td class='" + avalue + "' week='6' class_no='" + Convert.ToString(j) + "' title ='" + datea + "'>"
                    + QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "name") + "</td>\r\n";

                datea = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 6));

                avalue = Convert.ToInt32(datea) > Convert.ToInt32(dkx) ?
                    QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "class") : "jsred";
                retustr = retustr + "<td class='" + avalue + "' week='7' class_no='" + Convert.ToString(j) + "' title ='" + datea + "'>"
                    + QHDEDUMYSQL.GetFromArray(dict[datea + Convert.ToString(j)], "name") + "</td>\r\n";




                // Each period row is closed before the next period of the same week starts.
                retustr = retustr + "</tr>\r\n";

            }
            retustr = retustr + "\r\n";
            // Moves the day offset to the next Monday after all jcs rows of a week are drawn.
            weeks_int_curent = weeks_int_curent + 7;
        }

    }

    /// <summary>
    /// Exports the same fixszs-week range that Page_Load shows, starting at the current Monday, as
    /// an .xls download. Row 0 is the title, row 1 the headers, then one row per week and period,
    /// then a generation-time footer. Day cells take Getfvyhxm's "EXCEL" text for the object,
    /// period and date, turn "&lt;br&gt;" into line breaks and pass the result through ZEduSub.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        HSSFWorkbook wb = new HSSFWorkbook();
        ISheet ws = wb.CreateSheet("计划表");
        ws.CreateRow(0);

        //生成列标题
        List<string> ls = new List<string>();
        ls.Add("周次");
        ls.Add("节次");
        ls.Add("星期一");
        ls.Add("星期二");
        ls.Add("星期三");
        ls.Add("星期四");
        ls.Add("星期五");
        ls.Add("星期六");
        ls.Add("星期日");

        List<string> lw = new List<string>();
        lw.Add("55");
        lw.Add("95");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");

        // The title spans columns 0..8, since ls.Count-1 is 8 for nine headers.
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, ls.Count - 1));

        // The title style is centred with a 14-point bold font.
        ICellStyle style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        IFont font = wb.CreateFont();
        font.FontHeightInPoints = 14;
        font.FontName = "微软雅黑";
        IFont namefont = wb.CreateFont();
        namefont.FontName = "微软雅黑";
        font.Boldweight = (short)FontBoldWeight.Bold;
        style.SetFont(font);

        //设置第一行第一列单元格值
        IRow nrw = ws.CreateRow(0);
        // The title cell shows tabletitle in the title style.
        ICell cell = nrw.CreateCell(0);
        cell.SetCellValue(tabletitle);
        cell.CellStyle = style;
        // A new style object, so the headers and body do not take the 14-point bold title font;
        // this single object is shared by every header and body cell written later.
        style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;




        // Header row 1: week, period, then Monday to Sunday in columns 2..8.
        IRow rw = ws.CreateRow(1);
        for (int i = 0; i < ls.Count; i++)
        {
            cell = rw.CreateCell(i);
            cell.SetCellValue(ls[i]);
            cell.CellStyle = style;
        }


        //生成表格
        DateTime MondayDate = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        //设置为固定周数开始
        DateTime Sunday = MondayDate.AddDays((Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixszs", " id=" + fidxid))) * 7 - 1);
        // Same range as Page_Load: k = fixszs*7-1.
        TimeSpan sp = Sunday.Subtract(MondayDate);
        int k = sp.Days;

        // Here weeks is the actual week count (k/7+1), so fixszs=2 gives 2 weeks and body rows
        // 2..2*jcs+1.
        int weeks = k / 7 + 1;
        int weeks_int = 1;
        int weeks_int_curent = 0;
        string str = "";


        //设置class
        {
            // A flat index over weeks*jcs rows: the period is weeks_int % jcs and the week is
            // weeks_int / jcs. For example, jcs=5 and weeks_int=7 give week 1, period 2, on sheet
            // row 9.
            for (weeks_int = 0; weeks_int < weeks * jcs; weeks_int++)
            {
                rw = ws.CreateRow(weeks_int + 2);
                str = "";
                // Column 1 holds the period label from Getfijcxhnew.
                str = QHDEDUMYSQL.Getfijcxhnew(weeks_int % jcs, ftjcsz);

                cell = rw.CreateCell(1);
                cell.SetCellValue(str);
                cell.CellStyle = style;



                // Columns 2..8 are Monday to Sunday of the current week, found through the
                // weeks_int_curent day offset.
                cell = rw.CreateCell(2);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(3);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 1)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(4);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 2)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(5);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 3)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(6);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 4)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(7);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 5)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(8);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 6)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;

                // Column 0 is created in every row, but only the first period row of a week gets
                // text; the others fall inside that week's merged block.
                cell = rw.CreateCell(0);
                // Every header and body cell points at this one style object, so setting WrapText
                // applies to all of them, including cells styled earlier, and the "\r\n" breaks
                // show as separate lines.
                style.WrapText = true;
                if (weeks_int % jcs == 0)
                {
                    // On a first-period row weeks_int = week*jcs, so 7*weeks_int/jcs is exactly
                    // 7*week. Week 1 therefore spans Monday+7 to Monday+13.
                    str = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(7 * weeks_int / jcs)) + "-" +
                        TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(7 * weeks_int / jcs + 6));
                    cell.SetCellValue(QHDEDUMYSQL.ReadWeek1(Convert.ToString(weeks_int / jcs), "\r\n" + str));

                    // Merges column 0 from weeks_int+2 through weeks_int+jcs+1, which is jcs rows.
                    // With jcs=5, week 1 covers rows 7..11.
                    ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(weeks_int + 2, weeks_int + (jcs + 1), 0, 0));
                    style.WrapText = true;
                    cell.CellStyle = style;
                }

                // After the last period of a week, the day offset moves on to the next Monday.
                if (weeks_int % jcs == (jcs - 1))
                {
                    weeks_int_curent = weeks_int_curent + 7;
                }

            }
        }
        // After the loop, weeks_int equals weeks*jcs, which is the first row past the body; the
        // footer merges across all nine columns there. With weeks=2 and jcs=5 that is row 12.
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(weeks_int + 2, weeks_int + 2, 0, ls.Count - 1));



        // The footer style is separate from the body style: right-aligned with a 10-point bold
        // font.
        style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;

        font = wb.CreateFont();
        font.FontHeightInPoints = 10;
        font.FontName = "微软雅黑";
        namefont = wb.CreateFont();
        namefont.FontName = "微软雅黑";
        font.Boldweight = (short)FontBoldWeight.Bold;
        style.SetFont(font);





        //生成时间
        nrw = ws.CreateRow(weeks_int + 2);
        // The footer shows the server's current time in the format string given.
        cell = nrw.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = style;

        // The file name is the page title plus ".xls", URL-encoded in the header below.
        string filename = tabletitle;

        using (MemoryStream ms = new MemoryStream())
        {
            // The workbook is serialised into memory first so the whole file can be sent in one
            // write.
            wb.Write(ms);
            ms.Seek(0, SeekOrigin.Begin);

            // Clear drops any buffered page output, so the response carries only the workbook
            // bytes.
            Response.Clear();
            // The attachment disposition makes the browser download the file instead of showing
            // it.
            Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(filename + ".xls"));
            Response.ContentType = "application/vnd.ms-excel";
            Response.Charset = "gb2312";
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(ms.ToArray());
            Response.Flush();
            // End stops the request here, so no page markup is appended after the file.
            Response.End();
        }



    }
    /// <summary>
    /// Same sheet layout as Button1, but a different range. It starts at the Monday of the week of
    /// the fvrqbm that GetIdContent returns for this object's bookings sorted by date descending,
    /// or at the current Monday when that value is empty, and ends at GetSundayDate(). Columns are
    /// auto-sized from the header text, with fixed widths as a fallback.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        HSSFWorkbook wb = new HSSFWorkbook();
        ISheet ws = wb.CreateSheet("计划表");
        ws.CreateRow(0);

        //生成列标题
        List<string> ls = new List<string>();
        ls.Add("周次");
        ls.Add("节次");
        ls.Add("星期一");
        ls.Add("星期二");
        ls.Add("星期三");
        ls.Add("星期四");
        ls.Add("星期五");
        ls.Add("星期六");
        ls.Add("星期日");

        List<string> lw = new List<string>();
        lw.Add("55");
        lw.Add("95");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");
        lw.Add("15");


        // The title merge spans all nine header columns.
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, ls.Count - 1));

        ICellStyle style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        IFont font = wb.CreateFont();
        font.FontHeightInPoints = 14;
        font.FontName = "微软雅黑";
        IFont namefont = wb.CreateFont();
        namefont.FontName = "微软雅黑";
        font.Boldweight = (short)FontBoldWeight.Bold;
        // Only the title cell uses this 14-point bold style.
        style.SetFont(font);

        //设置第一行第一列单元格值
        IRow nrw = ws.CreateRow(0);
        ICell cell = nrw.CreateCell(0);
        cell.SetCellValue(tabletitle);
        cell.CellStyle = style;
        // A new shared style for the headers and body, without the title font.
        style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;




        IRow rw = ws.CreateRow(1);
        for (int i = 0; i < ls.Count; i++)
        {
            cell = rw.CreateCell(i);
            cell.SetCellValue(ls[i]);
            cell.CellStyle = style;
            // AutoSizeColumn with true also counts merged cells. It runs while only the title and
            // header rows exist, so the widths follow the header text rather than the body.
            try
            {
                ws.AutoSizeColumn(i, true);
            }
            catch
            {
                // Fallback widths come from lw in units of 1/256 of a character, so 55 becomes
                // 14080 and 15 becomes 3840.
                ws.SetColumnWidth(i, Convert.ToInt32(lw[i]) * 256);
            }
        }


        //生成表格



        string datex = QHDEDUMYSQL.GetIdContent("tb06yyjh", "fvrqbm", " fidxid=" + fidxid + " order by fvrqbm  desc");
        // GetMondayDate1 receives the stored date after YMdtodate and Convert.ToDateTime; an empty
        // datex skips both and uses the current Monday.
        DateTime MondayDate = datex == "" ? TALRIMEX.TALDARIO_PUBLIC.GetMondayDate() : TALRIMEX.TALDARIO_PUBLIC.GetMondayDate1(Convert.ToDateTime(TALRIMEX.TALDARIO_PUBLIC.YMdtodate(datex)));
        // The range always ends at GetSundayDate(), whatever the start date.
        DateTime Sunday = TALRIMEX.TALDARIO_PUBLIC.GetSundayDate();
        TimeSpan sp = Sunday.Subtract(MondayDate);
        int k = sp.Days;

        // Integer division truncates toward zero. When the start Monday falls after Sunday, k is
        // negative: k=-8 gives weeks 0 and k=-15 gives weeks -1, so no body rows are written and
        // the footer lands on row 2.
        int weeks = k / 7 + 1;
        int weeks_int = 1;
        int weeks_int_curent = 0;
        string str = "";

        //设置class
        {
            // The row loop is the same as in Button1, with the day offset measured from this
            // handler's MondayDate.
            for (weeks_int = 0; weeks_int < weeks * jcs; weeks_int++)
            {
                rw = ws.CreateRow(weeks_int + 2);
                str = "";
                str = QHDEDUMYSQL.Getfijcxhnew(weeks_int % jcs, ftjcsz);

                cell = rw.CreateCell(1);
                cell.SetCellValue(str);
                cell.CellStyle = style;



                // Day cells hold the formatted Getfvyhxm text for the date and period, as in
                // Button1.
                cell = rw.CreateCell(2);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(3);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 1)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(4);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 2)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(5);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 3)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(6);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 4)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(7);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 5)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;
                cell = rw.CreateCell(8);
                cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                MondayDate.AddDays(weeks_int_curent + 6)), "EXCEL")).Replace("<br>", "\r\n")));
                cell.CellStyle = style;

                cell = rw.CreateCell(0);
                // Setting WrapText on the shared style applies to every header and body cell.
                style.WrapText = true;
                if (weeks_int % jcs == 0)
                {
                    str = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(7 * weeks_int / jcs)) + "-" +
                        TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(7 * weeks_int / jcs + 6));
                    cell.SetCellValue(QHDEDUMYSQL.ReadWeek1(Convert.ToString(weeks_int / jcs), "\r\n" + str));

                    // The week label in column 0 spans the jcs period rows of that week.
                    ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(weeks_int + 2, weeks_int + (jcs + 1), 0, 0));
                    style.WrapText = true;
                    cell.CellStyle = style;
                }
                if (weeks_int % jcs == (jcs - 1))
                {
                    // After the last period, the day offset moves on to the next Monday.
                    weeks_int_curent = weeks_int_curent + 7;
                }

            }
        }
        // The footer merge starts at the first row after the body.
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(weeks_int + 2, weeks_int + 2, 0, ls.Count - 1));


        // Right-aligned 10-point bold style, used only for the footer.
        style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;

        font = wb.CreateFont();
        font.FontHeightInPoints = 10;
        font.FontName = "微软雅黑";
        namefont = wb.CreateFont();
        namefont.FontName = "微软雅黑";
        font.Boldweight = (short)FontBoldWeight.Bold;
        style.SetFont(font);





        //生成时间
        nrw = ws.CreateRow(weeks_int + 2);
        cell = nrw.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = style;

        string filename = tabletitle;

        using (MemoryStream ms = new MemoryStream())
        {
            wb.Write(ms);
            ms.Seek(0, SeekOrigin.Begin);

            // As in Button1, the buffered output is cleared, the workbook bytes are sent as an
            // attachment, and the request ends.
            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(filename + ".xls"));
            Response.ContentType = "application/vnd.ms-excel";
            Response.Charset = "gb2312";
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(ms.ToArray());
            Response.Flush();
            Response.End();
        }



    }
    /// <summary>
    /// This exports the fixed fixszs-week range like Button1. A day cell is written only when its
    /// Getfvyhxm text holds the session user's name as a whole entry ("name" or "name(n)", at the
    /// start or after a "<br>"), so cells of other users stay empty.
    /// </summary>
    protected void Button3_Click(object sender, EventArgs e)
    {
        // A new workbook per click; apart from the cell filter, the layout follows Button1.
        HSSFWorkbook wb = new HSSFWorkbook();
        ISheet ws = wb.CreateSheet("计划表");
        ws.CreateRow(0);

        //生成列标题
        List<string> ls = new List<string>();
        ls.Add("周次");
        ls.Add("节次");
        ls.Add("星期一");
        ls.Add("星期二");
        ls.Add("星期三");
        ls.Add("星期四");
        ls.Add("星期五");
        ls.Add("星期六");
        ls.Add("星期日");

        List<string> lw = new List<string>();
        lw.Add("55");
        lw.Add("95");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");


        // The title spans columns 0..8.
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, ls.Count - 1));

        ICellStyle style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        IFont font = wb.CreateFont();
        font.FontHeightInPoints = 14;
        font.FontName = "微软雅黑";
        IFont namefont = wb.CreateFont();
        namefont.FontName = "微软雅黑";
        font.Boldweight = (short)FontBoldWeight.Bold;
        style.SetFont(font);

        //设置第一行第一列单元格值
        IRow nrw = ws.CreateRow(0);
        ICell cell = nrw.CreateCell(0);
        cell.SetCellValue(tabletitle);
        cell.CellStyle = style;
        // This shared style is used for the header, period, label and matching day cells.
        style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;




        IRow rw = ws.CreateRow(1);
        for (int i = 0; i < ls.Count; i++)
        {
            cell = rw.CreateCell(i);
            cell.SetCellValue(ls[i]);
            cell.CellStyle = style;
        }


        //生成表格
        DateTime MondayDate = TALRIMEX.TALDARIO_PUBLIC.GetMondayDate();
        //设置为固定周数开始
        DateTime Sunday = MondayDate.AddDays((Convert.ToInt32(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fixszs", " id=" + fidxid))) * 7 - 1);
        // Same fixszs-based range as Page_Load and Button1.
        TimeSpan sp = Sunday.Subtract(MondayDate);
        int k = sp.Days;

        // weeks is the week count, fixszs.
        int weeks = k / 7 + 1;
        int weeks_int = 1;
        int weeks_int_curent = 0;
        string str = "";



        //设置class
        {
            // One sheet row per week and period, indexed as in Button1.
            for (weeks_int = 0; weeks_int < weeks * jcs; weeks_int++)
            {
                rw = ws.CreateRow(weeks_int + 2);
                str = "";
                // The period label is written on every row, whether or not any day matches.
                str = QHDEDUMYSQL.Getfijcxhnew(weeks_int % jcs, ftjcsz);

                cell = rw.CreateCell(1);
                cell.SetCellValue(str);
                cell.CellStyle = style;

                //星期一
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent)), "EXCEL") + "(")
                    .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    // The cell is created only when the test above matches, and Getfvyhxm is
                    // called again for its text. For a text "A(2)<br>AB(1)", the session name A
                    // finds "<br>A(" and gets the cell, while B does not, because "AB(" lacks the
                    // leading "<br>".
                    cell = rw.CreateCell(2);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期二
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 1)), "EXCEL") + "(")
                 .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    // Tuesday through Sunday repeat the same test and write with day offsets 1 to
                    // 6 in columns 3..8; days that do not match stay blank.
                    cell = rw.CreateCell(3);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 1)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期三
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 2)), "EXCEL") + "(")
                  .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(4);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 2)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期四
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 3)), "EXCEL") + "(")
                    .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(5);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 3)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期五
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 4)), "EXCEL") + "(")
                    .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(6);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 4)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期六
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 5)), "EXCEL") + "(")
                    .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(7);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 5)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }

                //星期日
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 6)), "EXCEL") + "(")
                    .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(8);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 6)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }

                // Column 0 and the week label work as in Button1, regardless of how many day cells
                // matched.
                cell = rw.CreateCell(0);
                style.WrapText = true;
                if (weeks_int % jcs == 0)
                {
                    str = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(7 * weeks_int / jcs)) + "-" +
                        TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(7 * weeks_int / jcs + 6));
                    cell.SetCellValue(QHDEDUMYSQL.ReadWeek1(Convert.ToString(weeks_int / jcs), "\r\n" + str));

                    // Each week's label merges across its jcs rows.
                    ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(weeks_int + 2, weeks_int + (jcs + 1), 0, 0));
                    style.WrapText = true;
                    cell.CellStyle = style;
                }
                if (weeks_int % jcs == (jcs - 1))
                {
                    // After the last period of a week, the day offset moves on to the next Monday.
                    weeks_int_curent = weeks_int_curent + 7;
                }

            }
        }
        // The footer row follows directly after the last body row and spans all columns.
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(weeks_int + 2, weeks_int + 2, 0, ls.Count - 1));



        // The footer style is right-aligned with a 10-point bold font.
        style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;

        font = wb.CreateFont();
        font.FontHeightInPoints = 10;
        font.FontName = "微软雅黑";
        namefont = wb.CreateFont();
        namefont.FontName = "微软雅黑";
        font.Boldweight = (short)FontBoldWeight.Bold;
        style.SetFont(font);

        //生成时间
        nrw = ws.CreateRow(weeks_int + 2);
        cell = nrw.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = style;

        string filename = tabletitle;

        using (MemoryStream ms = new MemoryStream())
        {
            wb.Write(ms);
            ms.Seek(0, SeekOrigin.Begin);

            // The response is cleared, sent as an .xls attachment named after tabletitle, and then
            // ended.
            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(filename + ".xls"));
            Response.ContentType = "application/vnd.ms-excel";
            Response.Charset = "gb2312";
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(ms.ToArray());
            Response.Flush();
            Response.End();
        }
    }
    /// <summary>
    /// Combines Button2's range, from the week of the stored fvrqbm to GetSundayDate(), with
    /// Button3's per-user filter. A day cell is written only when its Getfvyhxm text holds the
    /// session user's name as a whole "name" or "name(n)" entry; a negative day span writes no body
    /// rows, as in Button2.
    /// </summary>
    protected void Button4_Click(object sender, EventArgs e)
    {
        HSSFWorkbook wb = new HSSFWorkbook();
        ISheet ws = wb.CreateSheet("计划表");
        ws.CreateRow(0);

        //生成列标题
        List<string> ls = new List<string>();
        ls.Add("周次");
        ls.Add("节次");
        ls.Add("星期一");
        ls.Add("星期二");
        ls.Add("星期三");
        ls.Add("星期四");
        ls.Add("星期五");
        ls.Add("星期六");
        ls.Add("星期日");

        List<string> lw = new List<string>();
        lw.Add("55");
        lw.Add("95");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");
        lw.Add("20");


        // The title spans all nine columns.
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, ls.Count - 1));

        ICellStyle style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

        IFont font = wb.CreateFont();
        font.FontHeightInPoints = 14;
        font.FontName = "微软雅黑";
        IFont namefont = wb.CreateFont();
        namefont.FontName = "微软雅黑";
        font.Boldweight = (short)FontBoldWeight.Bold;
        style.SetFont(font);

        //设置第一行第一列单元格值
        IRow nrw = ws.CreateRow(0);
        ICell cell = nrw.CreateCell(0);
        cell.SetCellValue(tabletitle);
        cell.CellStyle = style;
        // The shared style for the header and body cells.
        style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;




        IRow rw = ws.CreateRow(1);
        for (int i = 0; i < ls.Count; i++)
        {
            cell = rw.CreateCell(i);
            cell.SetCellValue(ls[i]);
            cell.CellStyle = style;
        }


        //生成表格


        string datex = QHDEDUMYSQL.GetIdContent("tb06yyjh", "fvrqbm", " fidxid=" + fidxid + " order by fvrqbm  desc");
        // With an empty datex the range starts at the current Monday; otherwise it starts at the
        // Monday of the stored date's week.
        DateTime MondayDate = datex == "" ? TALRIMEX.TALDARIO_PUBLIC.GetMondayDate() : TALRIMEX.TALDARIO_PUBLIC.GetMondayDate1(Convert.ToDateTime(TALRIMEX.TALDARIO_PUBLIC.YMdtodate(datex)));
        DateTime Sunday = TALRIMEX.TALDARIO_PUBLIC.GetSundayDate();
        TimeSpan sp = Sunday.Subtract(MondayDate);
        int k = sp.Days;

        // Truncating division: a negative k at or below -7 gives zero or fewer weeks, so no body
        // rows are written.
        int weeks = k / 7 + 1;
        int weeks_int = 1;
        int weeks_int_curent = 0;
        string str = "";

        //设置class
        {
            // One row per week and period, indexed as in Button1.
            for (weeks_int = 0; weeks_int < weeks * jcs; weeks_int++)
            {
                rw = ws.CreateRow(weeks_int + 2);
                str = "";
                str = QHDEDUMYSQL.Getfijcxhnew(weeks_int % jcs, ftjcsz);

                cell = rw.CreateCell(1);
                cell.SetCellValue(str);
                cell.CellStyle = style;

                //星期一
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent)), "EXCEL") + "(")
                       .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    // The Monday cell is written only when the user-name test matches; the same
                    // holds for the other six days below.
                    cell = rw.CreateCell(2);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期二
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 1)), "EXCEL") + "(")
                 .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(3);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 1)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期三
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 2)), "EXCEL") + "(")
 .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(4);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 2)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期四
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 3)), "EXCEL") + "(")
                       .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(5);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 3)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期五
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 4)), "EXCEL") + "(")
                    .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(6);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 4)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }
                //星期六
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 5)), "EXCEL") + "(")
                     .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(7);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 5)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }

                //星期日
                if (("<br>" + QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(weeks_int_curent + 6)), "EXCEL") + "(")
               .IndexOf("<br>" + Convert.ToString(Session["qyytxfvyhxm"]) + "(") > -1)
                {
                    cell = rw.CreateCell(8);
                    cell.SetCellValue(TALRIMEX.TALDARIO_PUBLIC.ZEduSub(Convert.ToString(QHDEDUMYSQL.Getfvyhxm(id, Convert.ToString(weeks_int % jcs), TALRIMEX.TALDARIO_PUBLIC.ConDate(
                        MondayDate.AddDays(weeks_int_curent + 6)), "EXCEL")).Replace("<br>", "\r\n")));
                    cell.CellStyle = style;
                }

                // Column 0 carries the week label only on the first period row, merged over jcs
                // rows.
                cell = rw.CreateCell(0);
                style.WrapText = true;
                if (weeks_int % jcs == 0)
                {
                    str = TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(7 * weeks_int / jcs)) + "-" +
                        TALRIMEX.TALDARIO_PUBLIC.ConDate(MondayDate.AddDays(7 * weeks_int / jcs + 6));
                    cell.SetCellValue(QHDEDUMYSQL.ReadWeek1(Convert.ToString(weeks_int / jcs), "\r\n" + str));

                    ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(weeks_int + 2, weeks_int + (jcs + 1), 0, 0));
                    style.WrapText = true;
                    cell.CellStyle = style;
                }
                // After the last period of a week, the day offset moves on to the next Monday.
                if (weeks_int % jcs == (jcs - 1))
                {
                    weeks_int_curent = weeks_int_curent + 7;
                }

            }
        }
        // The footer row sits just below the body and spans all columns.
        ws.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(weeks_int + 2, weeks_int + 2, 0, ls.Count - 1));


        style = wb.CreateCellStyle();
        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;

        font = wb.CreateFont();
        font.FontHeightInPoints = 10;
        font.FontName = "微软雅黑";
        namefont = wb.CreateFont();
        namefont.FontName = "微软雅黑";
        font.Boldweight = (short)FontBoldWeight.Bold;
        style.SetFont(font);





        //生成时间
        nrw = ws.CreateRow(weeks_int + 2);
        cell = nrw.CreateCell(0);
        cell.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));
        cell.CellStyle = style;

        string filename = tabletitle;

        // The workbook is written to memory, sent as an .xls attachment, and the request ends.
        using (MemoryStream ms = new MemoryStream())
        {
            wb.Write(ms);
            ms.Seek(0, SeekOrigin.Begin);

            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(filename + ".xls"));
            Response.ContentType = "application/vnd.ms-excel";
            Response.Charset = "gb2312";
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.BinaryWrite(ms.ToArray());
            Response.Flush();
            Response.End();
        }
    }
}
