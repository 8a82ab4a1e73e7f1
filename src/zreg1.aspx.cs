/*
 * Serves a registration form: after the parameter check, the first load builds client-side
 * validation script for the form's fields. Every request sets the title and copies the fvyqbm
 * query-string value into a public field.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using TALRIMEX;

public class zreg1 : System.Web.UI.Page
{
    protected HtmlGenericControl JS_div;

    public string WebAct = TALDARIO_PUBLIC.EncryptStr("zreg1");

    public string titlestr = "";
    public string xtdwstr = "";
    public string fvxymc = "";
    public string fvyqbm = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (QHDEDUPAGE.PDTJSTR())     //检测通讯中不规范的参数
        {
            Response.Redirect("Zerror.aspx?bz=accesserr");
            // Ends the response so that the rest of Page_Load does not run after the redirect.
            Response.End();
        }

        if (!IsPostBack)
        {
            string jschk = TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,fvyhgh|4|工号须4位以上|4,fvyhxm|0|请输入姓名,fvyqbm|4|邀请码须48位|48,fvyhdh|4|手机号须11位|11,fvyhyx|5|请输入邮箱！,tyzm|0|请输入验证码！");
            JS_div.InnerHtml = jschk;
        }

        titlestr = QHDEDUMYSQL.ReadTitle(); //标题文字

        fvyqbm = Convert.ToString(HttpContext.Current.Request.QueryString["fvyqbm"]);

    }
}
