/*
 * Prepares a registration form reached through an invite link. Page_Load decrypts the prefilled
 * user fields and the usertime deadline from the query string and checks the invite code fvyqbm.
 * It then sets istime, which stays true unless every needed value is present and the deadline lies
 * in the future.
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

public partial class zreg2 : System.Web.UI.Page
{
		
	
	
    public zreg2()
	{
	}

	public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zreg2");
	public string titlestr = "";
	public string xtdwstr = "";
	public string usertime = "";
	public bool istime = true;
	public string fvyhgh = "";
	public string fvyhxm = "";
	public string fvyhdh = "";
	public string fvyhyx = "";
	public string fvxymc = "";
	public string fvyqbm="";
	protected void Page_Load(object sender, EventArgs e)
	{

		if (QHDEDUPAGE.PDTJSTR())
		{
			Response.Redirect("Zerror.aspx?bz=accesserr");
			Response.End();
		}
		
		if (!IsPostBack)
		{
			// The fourth part of an entry gives a length, such as 48 for the invite code and 11
			// for the phone number.
			string tempstr = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,fvyhgh|4|工号须4位以上|4,fvyhxm|0|请输入姓名,fvyqbm|4|邀请码须48位或已经过期|48,fvyhdh|4|手机号须11位|11,fvyhyx|5|请输入邮箱！,tyzm|0|请输入验证码！");//文本框检查和弹出层
			JS_div.InnerHtml = tempstr;
			
		}
		
		titlestr = QHDEDUMYSQL.ReadTitle();

		fvyhgh = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]));
		fvyhxm = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]));
		fvyhdh = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhdh"]));
		fvyhyx = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]));
		// fvyqbm is kept as it was received; only the copy below is decrypted.
		fvyqbm = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyqbm"]);

		usertime = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["usertime"]);
		usertime = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(usertime).ToLower();
		
		//邀请码解码
		string fvyqbmdecrypt=TALRIMEX.TALDARIO_PUBLIC.DecryptStr(fvyqbm);
		char[] splitchar = { 'A' };
		// The decrypted text has the layout zyqbm builds: random digits, A, a yyyyMMddHHmmss time,
		// A, then the inviting user's id. The random digits and the time contain no A, so the
		// split yields the three parts.
		string[] parts = fvyqbmdecrypt.Split(splitchar); //0随机码，1时间，2对应id
		int yqid;
		// Fails when parts are missing, when the id is not an integer, or when Countrecord reports
		// no ta02yhmc row for it, and fvyqbm is then overwritten with an error text. The time
		// check runs only if this check passes.
		if(parts.Length < 3 || !int.TryParse(parts[2], out yqid) || QHDEDUMYSQL.Countrecord("ta02yhmc"," id=" + yqid) <1)
		{
			fvyqbm="邀请用户错误!";
		}
		else if(TALRIMEX.TALDARIO_PUBLIC.YMdtodate1(parts[1])=="编码错误")
		{
			fvyqbm="编码错误";
		}
		
		
		

		istime = true;
		// istime ends false only when usertime and fvyhgh decrypt to real values and the deadline
		// is still ahead; for example, a usertime one hour in the past returns early with istime
		// true.
		if ((usertime == "") || (fvyhgh == "")|| (fvyhgh == null)|| (fvyhgh == "密钥错误"))
		{
			istime = true;
			return;
		}
		if((usertime == "密钥错误") || ( System.Convert.ToDateTime(usertime)  < System.DateTime.Now))
		{
			istime = true;
			return;
		}
		istime = false;
	}

		

		
	}
