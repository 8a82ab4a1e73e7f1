/*
 * Loads the password reset page. It decrypts the job number, id and expiry time from the query
 * string, and istime stays true unless all three decrypt and the expiry has not yet passed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class zrepass1 : System.Web.UI.Page
{
    public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zrepass1");
    public string titlestr = "";
    public string xtdwstr = "";
    public string fvyhgh = "";
    public string id = "";
    public string iddecrypt = "";
    public string nr = "";
    public string usertime = "";//密码验证时间
    public bool istime = true;//密码是否过期

    protected void Page_Load(object sender, EventArgs e)
    {
        // Any failed check sends the caller to the error page and ends the response.
        if (QHDEDUPAGE.PDTJSTR()) { Response.Redirect("Zerror.aspx?bz=accesserr"); Response.End(); }
        if (!IsPostBack)
        {
            string xt_userjs = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs(
                 "act|16|页面错误！,id|16|页面错误！,fvyhmm|4|密码须8位以上|8,fvyhmm1|4|请确认新密码！|8,tyzm|0|请输入验证码！,fvyhmm|7|新密码和确认密码必须相同|fvyhmm1"
                 );
            JS_div.InnerHtml = xt_userjs;//在页头上添加脚本函数
        }
        titlestr = QHDEDUMYSQL.ReadTitle();
        // DecryptStr results are compared below against a fixed marker string; a match counts as
        // invalid input.
        fvyhgh = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(Convert.ToString(HttpContext.Current.Request.QueryString["fvyhgh"]));
        id = Convert.ToString(HttpContext.Current.Request.QueryString["id"]);
        iddecrypt = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(Convert.ToString(HttpContext.Current.Request.QueryString["id"]));

        // usertime is lower-cased after decrypting and later parsed as a date.
        usertime = Convert.ToString(HttpContext.Current.Request.QueryString["usertime"]);//时间过期返回"";tl为get方式进来
        usertime = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(usertime).ToLower();
        istime = true;

        // A missing time or job number leaves istime true and stops here.
        if (usertime == "" || fvyhgh == ""|| fvyhgh == null || fvyhgh == "密钥错误")
        {
            istime = true;
            return;
        }

        // Checks run left to right, so the date is parsed only after the other tests pass; an
        // expiry earlier than now means the request has expired.
        if (iddecrypt == "密钥错误" || HttpContext.Current.Request.QueryString["id"] == null || Convert.ToString(HttpContext.Current.Request.QueryString["id"]) == "" || usertime == "密钥错误" || Convert.ToDateTime(usertime) < DateTime.Now)
        {
            istime = true; return;
        }
        // istime becomes false only when every check above has passed.
        istime = false;
    }
}
