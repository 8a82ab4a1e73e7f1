/*
 * Login page. On first load it emits the form-check script and a zero-height counter iframe; on
 * every load it tries an automatic sign-in from encrypted cookies. When the qyytxauto cookie
 * decrypts to "true", the stored user number and password are matched against ta02yhmc users with
 * fbsfky=1 and fiyhlx other than 100. A match fills the qyytx session keys that other pages read,
 * such as qyytxid and qyytxfiyhlx, writes a log entry and redirects to ebzkb.aspx.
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
using NPOI.HSSF;
using NPOI.HSSF.Util;

public partial class index : System.Web.UI.Page
{
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("checklogin");
    public string fvyhgh = "";
    public string fvyhmm = "";
    public string auto = "";
    public string jsdl = "";
    public string titlestr = "";
    public string xtdwstr = "";
    public string ifram = "";
    /// <summary>
    /// Starts as "0" and is replaced on every load by the fbsfzc column of the ta01xtpz row with id
    /// 1.
    /// </summary>
    public string fbsfzc = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (QHDEDUPAGE.PDTJSTR())
        {
            Response.Redirect("Zerror.aspx?bz=accesserr");
            Response.End();
        }
        if (IsPostBack)
        {
        }

        else
        {
            //设定提交按钮check输入功能
            string tempspt = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,fvyhgh|0|请输入用户工号！,fvyhmm|0|请输入密码！,tyzm|0|请输入验证码！,auto|12|是否自动登录");
            
            JS_div.InnerHtml = tempspt;
            //显示访问统计Iframe
            ifram = " <iframe height=\"0\" marginheight=\"0\" src=\"http://www.counter.example/Aeduajax.aspx?" + System.Convert.ToString(QHDEDUPAGE.IsWap()).ToLower() + "\" frameborder=\"0\" marginwidth=\"0\" scrolling=\"no\"></iframe>";
            Divframe.InnerHtml = ifram;
        }
        string tempstr = System.Convert.ToString(HttpContext.Current.Request.QueryString["filename"]);
        string tstemp = System.Convert.ToString(HttpContext.Current.Request.QueryString["GRAY"]);
        xtdwstr = TALRIMEX.TALDARIO_PUBLIC.EduBug(tempstr, tstemp);
        titlestr = QHDEDUMYSQL.ReadTitle();
        fbsfzc = System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta01xtpz", "fbsfzc", " id=1 "));
        // The cookies are decrypted on every load, postback or not, and the results stay in public
        // fields that the page template can read.
        auto = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(TALRIMEX.TALDARIO_PUBLIC.GetCookies("qyytxauto"));
        fvyhgh = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(TALRIMEX.TALDARIO_PUBLIC.GetCookies("qyytxgh"));
        fvyhmm = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(TALRIMEX.TALDARIO_PUBLIC.GetCookies("qyytxmm"));
        //处理自动登录
        if (auto == "true")
        {
            string connStr = QHDEDUMYSQL.GetConnstr();
            MySqlConnection conn = new MySqlConnection(connStr);
            conn.Open();
            // The cookie values are passed as parameters and must match fvyhgh and fvyhmm exactly.
            // fbsfky=1 and fiyhlx<>100 further limit which accounts can sign in this way.
            string sql = "select * from ta02yhmc  where  fiyhlx<>100  and fbsfky=1  and fvyhgh=@fvyhgh  and  fvyhmm=@fvyhmm";
            MySqlDataAdapter adapter = new MySqlDataAdapter(sql, conn);
            adapter.SelectCommand.Parameters.AddWithValue("@fvyhgh", fvyhgh);
            adapter.SelectCommand.Parameters.AddWithValue("@fvyhmm", fvyhmm);
            DataSet dsup = new DataSet();
            // The finally block closes the connection whether or not Fill succeeds; a failure
            // still propagates out of Page_Load.
            try
            {
                adapter.Fill(dsup);
            }
            finally
            {
                adapter.Dispose();
                conn.Close();
                conn.Dispose();
            }
            // Only the first matching row is used. With no match nothing is set, and the login
            // page renders normally.
            if (dsup.Tables[0].Rows.Count > 0)
            {
                HttpContext.Current.Session["qyytxfvyhgh"] = System.Convert.ToString(dsup.Tables[0].Rows[0]["fvyhgh"]);
                HttpContext.Current.Session["qyytxfvyhmm"] = System.Convert.ToString(dsup.Tables[0].Rows[0]["fvyhmm"]);
                HttpContext.Current.Session["qyytxfvyhxm"] = System.Convert.ToString(dsup.Tables[0].Rows[0]["fvyhxm"]);
                HttpContext.Current.Session["qyytxid"] = System.Convert.ToString(dsup.Tables[0].Rows[0]["id"]);
                HttpContext.Current.Session["qyytxfvyhxm"] = System.Convert.ToString(dsup.Tables[0].Rows[0]["fvyhxm"]);
                HttpContext.Current.Session["qyytxfvyhdh"] = System.Convert.ToString(dsup.Tables[0].Rows[0]["fvyhdh"]);
                HttpContext.Current.Session["qyytxfvyhyx"] = System.Convert.ToString(dsup.Tables[0].Rows[0]["fvyhyx"]);
                HttpContext.Current.Session["qyytxfiyhlx"] = System.Convert.ToString(dsup.Tables[0].Rows[0]["fiyhlx"]);
                //记录日志
                if (QHDEDUPAGE.IsWap())
                {
                    // sql is reused here to hold the text of the log message.
                    sql = "手机自动登录";
                }
                else
                {
                    sql = "电脑自动登录";
                }
                QHDEDUMYSQL.Writeta03rzjl(sql);
                // Redirect ends the request, so the login page is not rendered after a successful
                // auto sign-in.
                Response.Redirect("ebzkb.aspx");



            }




        }
    }
}
