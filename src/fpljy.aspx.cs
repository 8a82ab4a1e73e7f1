/*
 * Renders an admin page for one record of tb04dxmc. It takes the record id from the dxid query
 * string, or from the session user's records, then reads that record's ftjcsz setting and the
 * tb05pljy rows tied to it. Rows with fijylx=2 become one checkbox per slot index. Rows with
 * fijylx=1 and fijyxh 6 or 7 become the two jsweek boxes, and rows with fijylx=3 become the
 * date-range table built by flist. A checked box carries its tb05pljy row id as its value, and an
 * unchecked one carries 0.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.Odbc;
using MySql.Data.MySqlClient;
using System.Drawing.Imaging;


public class fpljy : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlGenericControl JS_div;
    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";
    public string fidxid = "";
    public string id = "";
    public string ftjcsz = "";
    public int jcs = 0;
    public string jcjy = "";
    public string checkbox4 = "";
    public string checkbox6 = "";
    public string checkbox7 = "";
    public string fpljyliststr = "";
    public static string webfilename1 = "";
    //权限编码
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("fpljyedit0");
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both guard checks run before anything is built, and Response.End after each redirect
        // stops this request so none of the code below runs.
        if (QHDEDUPAGE.PDTJSTR())
        {
            Response.Redirect("zerror.aspx?bz=accesserr"); Response.End();//拦截错误查询参数
        }
        // Any result longer than one character is treated as a redirect target, while an empty or
        // one-character result lets the page continue.
        string scanadminstr = QHDEDUPAGE.ScanAdmin("1");
        if (scanadminstr.Length > 1)
        {
            Response.Redirect(scanadminstr);
            Response.End();
        }
        if (!IsPostBack)
        {

            // The validation script is built only on the first request, not on postbacks. Its
            // entries cover the act, id, fvjyks, fvjyjs and fidxid fields, each with its message.
            string JS_str = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs
                ("act|16|页面错误！,id|16|页面错误id！,fvjyks|10|请输入开始日期,fvjyjs|10|请输入结束日期,fidxid|16|请选择实验室");
            JS_div.InnerHtml = JS_str;
        }
        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]));
        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();        
        id = Convert.ToString(HttpContext.Current.Request.QueryString["dxid"]);
        // A dxid that does not parse as a long, such as "12a", is discarded and handled as if it
        // were absent.
        long parsedId;
        if (id != null && id != "" && !long.TryParse(id, out parsedId))
        {
            id = "";
        }
        // With no usable dxid, the page falls back to an id from tb04dxmc whose figlid matches the
        // session's qyytxid.
        if (id == null || id == "")
        {
            id = QHDEDUMYSQL.GetIdContent("tb04dxmc", "id", " figlid=" + Convert.ToString(HttpContext.Current.Session["qyytxid"]));
        }
        // Builds the fidxid output from tb04dxmc rows with the same figlid and fiplsx above 0,
        // ordered by fiplsx and then by newest id, with the current id passed in.
        fidxid = QHDEDUMYSQL.RFieldList("fidxid", "tb04dxmc", "fvdxmc", id, "260", "",
                 "   figlid=" + Convert.ToString(HttpContext.Current.Session["qyytxid"])
                 + "  and fiplsx>0   order by  fiplsx asc,id desc ");
        //取预约设置
        ftjcsz = QHDEDUMYSQL.GetIdContent("tb04dxmc","ftjcsz", " id="+id);
        // jcs is the slot count derived from ftjcsz, and each index from 0 to jcs-1 gets one
        // checkbox, so a jcs of 3 yields boxes with ids 0, 1 and 2.
        jcs = QHDEDUMYSQL.Getftjcsz(ftjcsz);
        jcjy = "";
        for (int rw = 0; rw < jcs; rw++)
        {
            // A slot is checked when a fijylx=2 row with that fijyxh exists, and a second query
            // then fetches that row's id for the value. Getfijcxhnew supplies the label for every
            // slot.
            if (QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=2 and fijyxh=" + rw + " and fidxid=" + id) > 0)
            {
                jcjy = jcjy + "<input type=\"checkbox\" id=\""+ rw + "\" attrjc=\""+ rw + "\" class=\"flat jsjc\"  checked=\"checked\"  value=\"" + QHDEDUMYSQL.GetIdContent("tb05pljy", "id", " fijylx=2 and fijyxh=" + rw + " and fidxid=" + id) + "\"/>" + QHDEDUMYSQL.Getfijcxhnew(rw,ftjcsz) + " <br/>\r\n";
            }
            else
            {
                jcjy = jcjy + "<input type=\"checkbox\" id=\"" + rw + "\" attrjc=\"" + rw + "\" class=\"flat jsjc\"     value=\"0\"/> " + QHDEDUMYSQL.Getfijcxhnew(rw, ftjcsz) + "<br/>\r\n";
            }
        }

        // Only fijyxh 6 and 7 are looked up for fijylx=1, which gives the two fixed boxes w6 and
        // w7 with a matching attrweek.
        if (QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=1 and fijyxh=6 and fidxid=" + id) > 0)
        {
            checkbox6 = "<input type=\"checkbox\" id=\"w6\" attrweek=\"6\" class=\"flat jsweek\"  checked=\"checked\"  value=\"" + QHDEDUMYSQL.GetIdContent("tb05pljy", "id", " fijylx=1 and fijyxh=6 and fidxid=" + id) + "\"/> \r\n";
        }
        else
        {
            checkbox6 = "<input type=\"checkbox\" id=\"w6\"  attrweek=\"6\" class=\"flat jsweek\"    value=\"0\"/> \r\n";
        }
        if (QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=1 and fijyxh=7 and fidxid=" + id) > 0)
        {
            checkbox7 = "<input type=\"checkbox\" id=\"w7\" attrweek=\"7\" class=\"flat jsweek\"  checked=\"checked\"  value=\"" + QHDEDUMYSQL.GetIdContent("tb05pljy", "id", " fijylx=1 and fijyxh=7 and fidxid=" + id) + "\"/> ";
        }
        else
        {
            checkbox7 = "<input type=\"checkbox\" id=\"w7\"  attrweek=\"7\" class=\"flat jsweek\"    value=\"0\"/> ";
        }
        // The date-range table is rebuilt on every request, postbacks included.
        fpljyliststr=flist(id);
    }

    /// <summary>
    /// Returns table rows for the fijylx=3 entries of object id, ordered by fvjyks ascending and
    /// then by newest id, followed by a footer row. It depends only on its argument and the
    /// connection string.
    /// </summary>
    public static string flist(string id)
    {
        string pubconnstr = QHDEDUMYSQL.GetConnstr();
        using (MySqlConnection myconn1 = new MySqlConnection(pubconnstr))
        {
        myconn1.Open();
        string sqlstr = "select  * from tb05pljy where fijylx=3 and  fidxid=@fidxid order by  fvjyks asc,id desc";
        MySqlDataAdapter mydataadp1 = new MySqlDataAdapter(sqlstr, myconn1);
        mydataadp1.SelectCommand.Parameters.AddWithValue("@fidxid", id);
        DataSet mydataset = new DataSet();
        mydataadp1.Fill(mydataset);
        string str1 = "";
        int rs = mydataset.Tables[0].Rows.Count;
        for (int i = 0; i < rs; i++)
        {
            str1 = str1 + "<tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
            // The first cell is a 1-based running number, so the third row shows 3, and the next
            // cell shows the database id.
            str1 = str1 + "<td >" + (i + 1) + "</td>";
            str1 = str1 + "<td >" + Convert.ToString(mydataset.Tables[0].Rows[i]["id"]) + "</td>\r\n";
            str1 = str1 + "<td >" + Convert.ToString(mydataset.Tables[0].Rows[i]["fvjyks"]) + "</td>\r\n";
            str1 = str1 + "<td >" + Convert.ToString(mydataset.Tables[0].Rows[i]["fvjyjs"]) + "</td>\r\n";
            // When IsWap's result, lower-cased as text, equals "true", the edit action is a
            // clickable cell; otherwise it is a button. Both call addUser with the row id.
            if (Convert.ToString(QHDEDUPAGE.IsWap()).ToLower()=="true")
            {
                str1 = str1 + "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick=\"addUser('修改日期段','" + Convert.ToString(mydataset.Tables[0].Rows[i]["id"]) + "')\">修改</td>\r\n";
            }
            else
            {
                str1 = str1 + "<td ><input name=\"button2\" type=\"button\" class=\"extbut\" id=\"button2\" value=\"修改\" onclick =\" addUser('修改日期段','" + Convert.ToString(mydataset.Tables[0].Rows[i]["id"]) + "')\"/></td>\r\n";
            }
            str1 = str1 + "<td ><input name=\"button2\" type=\"button\" class=\"extbut\" id=\"button2\" value=\"删除\" onclick =\"javascript:return  ZDELESELE(" + Convert.ToString(mydataset.Tables[0].Rows[i]["id"]) + ")\"/></td>\r\n";
            str1 = str1 + "</tr>";
        }
        // The footer spans all six columns and is added even when rs is 0, so an empty list still
        // shows 共0 条记录 and the add button, which passes id 0 to addUser.
        str1 = str1 + " <tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">\r\n";
        str1 = str1 + "<td  colspan =\"6\" >\r\n";
        str1 = str1 + "共" + rs + " 条记录&nbsp;&nbsp;&nbsp;&nbsp;";
        str1 = str1 + "&nbsp;&nbsp;<input name=\"button3\" type=\"button\"  class=\"btn btn-primary\" onclick=\"addUser('添加日期段','0')\" value=\"添加\" /></br>\r\n";
        str1 = str1 + "</td>\r\n";
        str1 = str1 + " </tr>\r\n";
        mydataset.Dispose();
        mydataadp1.Dispose();
        myconn1.Close();
        myconn1.Dispose();
        return str1;
        }
    }


}
