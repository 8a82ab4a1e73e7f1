using System;
using System.Data;
using System.Web;
using MySql.Data.MySqlClient;

/// <summary>
/// 日志记录：ta03rzjl 的列表，新的在前，勾选后删除
/// </summary>
public partial class drzjl : System.Web.UI.Page
{
    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("drzjldele");

    protected void Page_Load(object sender, EventArgs e)
    {
        if (QHDEDUPAGE.PDTJSTR()) { Response.Redirect("zerror.aspx?bz=accesserr"); Response.End(); }
        string scanadminstr = QHDEDUPAGE.ScanAdmin("0");
        // ScanAdmin asks for a redirect by returning a URL longer than one character; anything
        // shorter lets the request continue.
        if (scanadminstr.Length > 1) { Response.Redirect(scanadminstr); Response.End(); }//系统管理员

        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]));
        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();
    }

    public static string flist()
    {
        int defaultpagesize = Convert.ToInt32(QHDEDUMYSQL.GetIdContent("ta01xtpz", "fisize", " id=1"));
        int ysize = defaultpagesize; int ypage = 1;
        // Form values win over the query string, and a missing value converts to 0, which moves on
        // to the next source. A non-numeric value throws, so the catch resets to the configured
        // default size and page 1, and finally also replaces negative values.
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

        MySqlConnection conn = new MySqlConnection(QHDEDUMYSQL.GetConnstr());
        conn.Open();
        MySqlDataAdapter adapter = new MySqlDataAdapter("select ta03rzjl.*, ta02yhmc.fvyhgh, ta02yhmc.fvyhxm from ta03rzjl left join ta02yhmc on ta02yhmc.id=ta03rzjl.firyid order by ta03rzjl.id desc", conn);
        DataSet all = new DataSet(); DataSet page = new DataSet();
        // The full result is loaded only to count its rows for the total and the page count.
        adapter.Fill(all);
        int totalRecord = all.Tables[0].Rows.Count;
        // Skips ysize*(ypage-1) rows and keeps up to ysize: size 20, page 3 returns rows 41 to 60,
        // and a page past the end gives an empty table.
        adapter.Fill(page, ysize * (ypage - 1), ysize, "TEMP");

        string tempstr = "";
        foreach (DataRow row in page.Tables["TEMP"].Rows)
        {
            tempstr += "<tr bgcolor=\"#FFFFFF\" align=\"center\">";
            tempstr += "<td><input type=\"checkbox\" name=\"seleid\" value=\"" + Convert.ToString(row["id"]) + "\" /></td>";
            tempstr += "<td>" + Convert.ToString(row["id"]) + "</td>";
            tempstr += "<td>" + HttpUtility.HtmlEncode(Convert.ToString(row["fvyhgh"]) + "--" + Convert.ToString(row["fvyhxm"])) + "</td>";
            tempstr += "<td>" + HttpUtility.HtmlEncode(Convert.ToString(row["fvczsj"])) + "</td>";
            tempstr += "<td style=\"word-wrap:break-word;\">" + Convert.ToString(row["ftcznr"]) + "</td>";
            tempstr += "<td>" + HttpUtility.HtmlEncode(Convert.ToString(row["fvczip"])) + "</td>";
            tempstr += "</tr>\r\n";
        }

        // Ceiling division: 45 records at 20 per page gives 2 remainder 5, so 3 pages, while 40
        // gives exactly 2.
        int totalPage = totalRecord % ysize == 0 ? totalRecord / ysize : totalRecord / ysize + 1;
        tempstr += "<tr bgcolor=\"#FFFFFF\" align=\"center\"><td colspan=\"6\">共" + totalRecord + " 条记录&nbsp;&nbsp;&nbsp;&nbsp;";
        tempstr += "<input type=\"button\" class=\"btn btn-primary\" value=\"删除所选\" onclick=\"javascript:return ZDELESELE()\" />";
        // The pager appears only when the records fill more than one page; previous and next
        // become plain text on the first and last page.
        if (totalRecord > ysize)
        {
            tempstr += "<div class=\"navzxz\">共 " + totalPage + " 页   当前为   " + ypage + "   页 &nbsp;&nbsp;&nbsp;&nbsp;<a href='drzjl.aspx?PageSize=" + ysize + "&PageIndex=1'>首页</a>  ";
            tempstr += ypage <= 1 ? "&nbsp;&nbsp;&nbsp;&nbsp;上一页" : "&nbsp;&nbsp;&nbsp;&nbsp;<a href='drzjl.aspx?PageSize=" + ysize + "&PageIndex=" + (ypage - 1) + "'>上一页</a>  ";
            tempstr += ypage >= totalPage ? "&nbsp;&nbsp;&nbsp;&nbsp;下一页" : "&nbsp;&nbsp;&nbsp;&nbsp;<a href='drzjl.aspx?PageSize=" + ysize + "&PageIndex=" + (ypage + 1) + "'>下一页</a>  ";
            tempstr += "&nbsp;&nbsp;&nbsp;&nbsp;<a href='drzjl.aspx?PageSize=" + ysize + "&PageIndex=" + totalPage + "'>尾页</a> ";
            tempstr += "&nbsp;&nbsp;&nbsp;&nbsp;每页<input id=\"Text2\" name=\"PageSize\" style=\"width: 28px\" type=\"text\" value=\"" + ysize + "\"/>  条记录     转到：";
            // Changing the page submits form1, posting PageIndex together with the PageSize text
            // box, which the Form branch above reads first.
            tempstr += "<select name=\"PageIndex\" onchange=\"javascript: form1.submit();\">";
            for (int i = 1; i <= totalPage; i++)
            {
                tempstr += "<option value='" + i + "'" + (ypage == i ? " selected" : "") + ">" + i + "</option>";
            }
            tempstr += "</select></div>";
        }
        tempstr += "</td></tr>\r\n";

        page.Dispose();
        all.Dispose();
        adapter.Dispose();
        conn.Close();
        conn.Dispose();
        return tempstr;
    }
}
