/*
 * Serves a password-change page for back-office users: each request is screened by the parameter
 * check and the admin check, either of which redirects away. The first load builds client-side
 * validation script for the old, new and confirm password fields, and every request then fills the
 * public navigation, footer and title strings.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TALRIMEX;

public class zmmxg : System.Web.UI.Page
{
    protected HtmlGenericControl JS_div;
    protected HtmlGenericControl Div1;

    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zmmxg");

    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (QHDEDUPAGE.PDTJSTR())     //检测通讯中不规范的参数
        {
            Response.Redirect("zerror.aspx?bz=accesserr");
            Response.End();
        }

        string admincheck = QHDEDUPAGE.ScanAdmin("A"); //验证后台管理权限
        // ScanAdmin returns a redirect target when access is refused; a result of zero or one
        // character lets the page continue.
        if (admincheck.Length > 1)
        {
            Response.Redirect(admincheck);
            Response.End();
        }

        if (!IsPostBack)
        {
            string jsformstr = TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,oldpass|0|请输入原密码！,newpass1|4|密码须8位以上|8,newpass2|0|请确认新密码！,newpass1|7|新密码和确认密码必须相同|newpass2");
            JS_div.InnerHtml = jsformstr;
        }

        tempnavmenu = TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"])); //主机NAV菜单
        copystr = QHDEDUMYSQL.WriteCopy(); //右下角公司退出信息
        titlestr = QHDEDUMYSQL.ReadTitle(); //标题文字
    }
}
