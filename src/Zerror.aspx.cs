/*
 * Turns the bz query-string code into the text for an error page. Page_Load picks a case, and TJXX
 * holds a short lead text followed by whatever QHDEDUPAGE.edumsg1 returns for the message, the
 * target index.aspx and a "true" or "false" flag. Other pages redirect here, for example with
 * bz=accesserr.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Zerror : System.Web.UI.Page
{

	/// <summary>
	/// Set once per request by the switch below, where every branch, default included, assigns it.
	/// </summary>
	public string TJXX = "";

	
	protected void Page_Load(object sender, EventArgs e)
	{
		// A missing bz stays null, which matches no case and falls to default, as does any unknown
		// code.
		string strbz = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["bz"]);
		switch (strbz)
		{
			case "0":
				TJXX = "  服务器端请插入加密锁！ " + QHDEDUPAGE.edumsg1("服务器端请插入加密锁！", "index.aspx", "false");
				break;
			case "1":	
				// Codes 1 and 2 are the only cases that pass "true" as the third argument to
				// edumsg1.
				TJXX = "  没有登录或登录超时，请重新登录  " + QHDEDUPAGE.edumsg1("没有登录或登录超时，请重新登录！", "index.aspx", "true");
				break;
			case "2":
				TJXX = "  登录超时或越权越位，请重新登录 " + QHDEDUPAGE.edumsg1("登录超时或越权越位，请重新登录！", "index.aspx", "true");
				break;
			case "accesserr":
				TJXX = "  提交了非法数据或错误LOAD  " + QHDEDUPAGE.edumsg1("提交数据受限LOAD！", "index.aspx", "false");
				break;
			case "accesserr1":
				TJXX = "  提交了非法数据或错误  " + QHDEDUPAGE.edumsg1("提交数据受限WEB！", "index.aspx", "false");
				break;
			case "iperr":
				TJXX = "  IP受限 " + QHDEDUPAGE.edumsg1("IP受限！", "index.aspx", "false");
				break;
			case "nofile":
				TJXX = "  文件不存在nofile " + QHDEDUPAGE.edumsg1("文件不存在nofile！", "index.aspx", "false");
				break;
			case "403":
				TJXX = "  访问被禁止 " + QHDEDUPAGE.edumsg1("文件不存在403！", "index.aspx", "false");
				break;
			case "404":
				TJXX = "  访问被禁止 " + QHDEDUPAGE.edumsg1("文件不存在404！", "index.aspx", "false");
				break;
			case "500":
				// Compares the server clock with a hard-coded cutoff; after it, code 500 shows a
				// different message instead of the database-configuration hint.
				if (DateTime.Now > DateTime.Parse("2022-04-16") )
				{
				TJXX = "  文件不存在1 " + QHDEDUPAGE.edumsg1("请购买正式版！", "index.aspx", "false");
				}
				else
					TJXX = "  文件不存在1 " + QHDEDUPAGE.edumsg1("文件不存在1,或数据库配置错误！", "index.aspx", "false");
				break;
			case "out":
				TJXX = "  不可从外部提交！" + QHDEDUPAGE.edumsg1("不可从外部提交！", "index.aspx", "false");
				break;
			default:
				TJXX = "  文件不存在2,也可能是数据访问发生问题 " + QHDEDUPAGE.edumsg1("文件不存在2,也可能是数据访问发生问题500！", "index.aspx", "false");
				break;
		}

	}
}
