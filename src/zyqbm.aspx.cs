/*
 * Generates an invite code and link for the logged-in user after the request and admin checks. The
 * code is the encryption of a random number, an expiry one day ahead and the session user id
 * qyytxid, joined with A, which is the layout zreg2 splits and checks.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using MySql.Data.MySqlClient;

public partial class zyqbm : System.Web.UI.Page
{
		
	
	
    public zyqbm()
	{
	}
	public string tempnavmenu = "";
	public string copystr = "";
	public string titlestr = "";
	public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zmmxg");

	public string fvyqbm="";
	public string fvaddr="";

	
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
		
		 tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfiyhlx"]));
		copystr = QHDEDUMYSQL.WriteCopy();
		titlestr = QHDEDUMYSQL.ReadTitle();
		byte[] ranbytes = new byte[4];
		using (System.Security.Cryptography.RandomNumberGenerator ran = System.Security.Cryptography.RandomNumberGenerator.Create())
		{
			ran.GetBytes(ranbytes);
		}
		// A cryptographic generator supplies 4 bytes, and the unsigned value modulo 8999 plus 1000
		// falls between 1000 and 9998. For example, 20000 gives 2002 + 1000 = 3002, so the number
		// always has four digits and holds no A.
		int n = (int)(BitConverter.ToUInt32(ranbytes, 0) % 8999) + 1000;//生成随机数

		fvyqbm = TALRIMEX.TALDARIO_PUBLIC.EncryptStr( n.ToString() + "A" + System.DateTime.Now.AddDays(1).ToString("yyyyMMddHHmmss") + "A" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
		
		// Uses the host of the current request, so the link points at whichever host name the page
		// was opened with.
		fvaddr="http://"+System.Web.HttpContext.Current.Request.Url.Host+"/zreg1.aspx?fvyqbm="+fvyqbm;
		
	}

		

		
	}
