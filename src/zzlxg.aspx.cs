/*
 * Shows the current user's contact details for editing. After the request and admin checks,
 * Page_Load reads the phone (fvyhdh) and email (fvyhyx) from the ta02yhmc row whose id is the
 * session value qyytxid, and loads the menu, footer and title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using MySql.Data.MySqlClient;

public partial class zzlxg : System.Web.UI.Page
{
	
    public zzlxg()
	{
	}
	public string tempnavmenu = "";
	public string copystr = "";
	public string titlestr = "";
	public string fvxymc = "";
	public string fvyhdh="",fvyhyx="";
	public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zzlxg");

	
	protected void Page_Load(object sender, EventArgs e)
	{

		if (QHDEDUPAGE.PDTJSTR())
		{
			Response.Redirect("zerror.aspx?bz=accesserr");
			Response.End();
		}
		string scanadminstr = QHDEDUPAGE.ScanAdmin("A");
		if (scanadminstr.Length > 1)
		{

			Response.Redirect(scanadminstr);
			Response.End();

		}
		
		if (!IsPostBack)
		{
			// Client-side checks cover only the phone and email fields and are built on the first
			// request only.
			string tempstr = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,fvyhdh|3|请输入手机号！|11,fvyhyx|5|请输入邮箱！");//文本框检查和弹出层
			JS_div.InnerHtml = tempstr;
		}
		
		 tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfiyhlx"]));
		copystr = QHDEDUMYSQL.WriteCopy();
		titlestr = QHDEDUMYSQL.ReadTitle();
		// Both fields are reloaded on every request, postbacks included, with one GetIdContent
		// lookup each.
		fvyhdh = QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhdh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
		
		fvyhyx = QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhyx", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
		
	}

		

		
	}
