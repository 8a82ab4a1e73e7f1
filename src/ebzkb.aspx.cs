/*
 * Builds a weekly team assessment board page. Page_Load first checks menu access, then login,
 * redirecting away if either fails. It then fills public string fields with HTML fragments: the
 * navigation menu, a notice line, the title and copy text, and a date range. Last, it appends one
 * heading and one board fragment per target row read from MySQL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ebzkb : System.Web.UI.Page
{
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("checklogin");

    public string fntzxx = "";
    public string tempnavmenu = "";
    public string titlestr = "";
    public string copystr = "";
    public string tempstr = "";

    public string temptable = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        #region    执行访问权限检查

        // A true result means access is denied. Response.End after the redirect stops the rest of
        // the load.
        bool accesserr = QHDEDUPAGE.PDTJSTR();  //判断当前用户能否访问当前页面对应的菜单

        if (accesserr)
        {
            Response.Redirect("zerror.aspx?bz=accesserr");
            Response.End();
        }

        #endregion

        #region    执行登录和会话状态检查

        string loginresult = QHDEDUPAGE.ScanAdmin("A");  //转向登录
        // ScanAdmin returns a redirect URL. A result of length 0 or 1 lets the page continue.
        if (loginresult.Length > 1)
        {
            Response.Redirect(loginresult);
            Response.End();
        }
        #endregion

        #region    取导航菜单

        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(Session["qyytxfiyhlx"]));

        #endregion

        //取信息提示内容
        if (Convert.ToString(Session["qyytxfiyhlx"]) == "1")
            {
            // The user's name is HTML-encoded, but the stored notice text is appended as it is.
            fntzxx = " &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + HttpUtility.HtmlEncode(Convert.ToString(Session["qyytxfvyhxm"])) + "： " + QHDEDUMYSQL.GetIdContent("ta01xtpz", "fntzxx", " id=1");
            }
        else
            {
            // This branch also covers a missing session value, which Convert.ToString turns into
            // an empty string.
            fntzxx = "今天是 &nbsp;&nbsp;&nbsp;" + TALRIMEX.TALDARIO_PUBLIC.ConDate( DateTime.Now) + " &nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + TALRIMEX.TALDARIO_PUBLIC.GetZhWeek() + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<br/><br/>" + QHDEDUMYSQL.Getdrkb();
            }

        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();

        //取日期
        tempstr = tempstr + TALRIMEX.TALDARIO_PUBLIC.GetMondayDate().ToString("yyyyMMdd") + "----" + TALRIMEX.TALDARIO_PUBLIC.GetSundayDate().ToString("yyyyMMdd");  

        temptable = "";

        string constr = QHDEDUMYSQL.GetConnstr();
        using (MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(constr))
        {
        conn.Open();
        // Only rows with fiplsx above zero are listed, in fiplsx order.
        string strsql = "select  * from  tb04dxmc  where    fiplsx>0   order by fiplsx";
        MySql.Data.MySqlClient.MySqlDataAdapter adapter = new MySql.Data.MySqlClient.MySqlDataAdapter(strsql, conn);
        DataSet ds = new DataSet();
        adapter.Fill(ds);

        //写班组考核情况
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
            temptable = temptable+ " <h4 style =\"color:blue ;font-weight:bold;\">" + HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[i]["fvdxmc"])) + "</h4>";
            // Each target's board comes from the same Monday date and that row's id.
            temptable += QHDEDUMYSQL.Getbzkb(TALRIMEX.TALDARIO_PUBLIC.GetMondayDate(), Convert.ToString(ds.Tables[0].Rows[i]["id"]));
           }

        ds.Dispose();
        adapter.Dispose();
        conn.Close();
        conn.Dispose();
        }
       

    }
}
