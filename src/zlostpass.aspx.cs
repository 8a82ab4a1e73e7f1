/*
 * Page_Load sends the request to Zerror with bz=accesserr when PDTJSTR returns true; otherwise it
 * only loads the site title into titlestr, and unlike the other pages it runs no ScanAdmin check.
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

public partial class zlostpass : System.Web.UI.Page
{
		
	
	
    public zlostpass()
	{
	}

	public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("zlostpass");
	public string titlestr = "";
	public string xtdwstr = "";
	protected void Page_Load(object sender, EventArgs e)
	{

		if (QHDEDUPAGE.PDTJSTR())
		{
			Response.Redirect("Zerror.aspx?bz=accesserr");
			Response.End();
		}
		
		titlestr = QHDEDUMYSQL.ReadTitle();

	}

	

		
	}
