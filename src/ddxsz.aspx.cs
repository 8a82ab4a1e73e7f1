/*
 * Lists and exports the booking-object rows of tb04dxmc. Page_Load first runs the shared request
 * and admin gates, then fills the public strings for the menu, footer, title and the two
 * dropdowns: display order from fiplsxlist and managers from RFieldList. flist renders one page of
 * the table as HTML rows plus a pager, taking page size and index from the posted form or the
 * query string. Button1_Click exports the same query to an .xls download. Both order by fiplsx,
 * then id descending, and resolve each figlid to the fvyhgh and fvyhxm of a ta02yhmc row.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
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
using System.Collections.Generic;

public partial class ddxsz : System.Web.UI.Page
{
	/// <summary>
	/// Static, so one value is shared by every request; flist passes it to GetFileName to build the
	/// base of the pager links.
	/// </summary>
	public static string webfilename1 = "";
	/// <summary>
	/// Static and overwritten by flist and Button1_Click before each use; both set it to the same
	/// query text.
	/// </summary>
	public static  string sql = "";
	public ddxsz()
	{
	}
	public string tempnavmenu = "";
	public string copystr = "";
	public string titlestr = "";
	public string WebAct = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("ddxszedit");
	/// <summary>
	/// Both hold ready-made HTML option lists rebuilt on every request: fiplsx from fiplsxlist and
	/// figlid from RFieldList.
	/// </summary>
	public string fiplsx= "";
	public string figlid= "";

	
	protected void Page_Load(object sender, EventArgs e)
	{

		// When PDTJSTR returns true, the request goes to the error page with bz=accesserr, and
		// neither the admin check nor the page setup runs.
		if (QHDEDUPAGE.PDTJSTR())
		{
			Response.Redirect("zerror.aspx?bz=accesserr");
			Response.End();
		}
		// A result longer than one character is used as a URL to redirect to; an empty or
		// one-character result lets the page continue.
		string scanadminstr = QHDEDUPAGE.ScanAdmin("0");
		if (scanadminstr.Length > 1)
		{

			Response.Redirect(scanadminstr);
			Response.End();

		}

		if (!IsPostBack)
		{
			// The spec lists comma-separated field|code|message entries for the client-side form
			// checks; it is built only on the first request, not on postbacks.
			string tempstr = TALRIMEX.TALDARIO_PUBLIC.Put_FormCheckJs("act|16|页面错误！,id|16|页面错误id！,fvdxmc|0|请输入预约对象名称,figlid|1|请选择管理员,fvdxsm|0|预约对象说明可为“无”！,fiplsx|1|请选择排列顺序！");//文本框检查和弹出层
			JS_div.InnerHtml = tempstr;

		}

		// Everything from here runs on postbacks too, so the menu, footer, title and dropdown HTML
		// are rebuilt on every request; the menu depends on the session value qyytxfiyhlx.
		tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfiyhlx"]));
		copystr = QHDEDUMYSQL.WriteCopy();
		titlestr = QHDEDUMYSQL.ReadTitle();
		fiplsx = fiplsxlist();
		 figlid = QHDEDUMYSQL.RFieldList("figlid", "ta02yhmc", "fvyhxm","","","", "fiyhlx=1 " );
		
	}

		public static string  fiplsxlist()
	{
	
	// Starts from the value Countrecord returns for tb04dxmc with condition id>1, then adds 3, so
	// the list offers positions up to two past that count.
	int fidxsx = QHDEDUMYSQL.Countrecord("tb04dxmc"," id>1 ");
		
		
		fidxsx = fidxsx + 3;

		string strlist = "";
		// Value 0 is the hidden choice; flist shows a row whose fiplsx is 0 as 不显示.
		strlist = strlist + "<option value=\"0\">不显示</option>\r\n";

		for (int n = 1; n < fidxsx; n++)
		{
		// Only the last option is preselected; for example, a count of 4 gives fidxsx 7, options 1
		// to 6, and 6 selected.
		if ((fidxsx - 1) == n)
		{
			strlist = strlist + "<option value=\"" + n + "\" selected =\"selected\" >" + n + "</option>\r\n";
			}
			else
			{
			strlist = strlist + "<option value=\"" + n + "\">" + n + "</option>\r\n";
			}
		}
		return strlist;
	
	
		}
	

	/// <summary>
	/// Returns the HTML for one page of rows, a summary row and, when needed, a pager; it writes
	/// nothing to the response itself.
	/// </summary>
	public static string flist()
	{



		// The configured default page size is kept in defaultpagesize as the fallback value.
		int pageSize = System.Convert.ToInt32( QHDEDUMYSQL.GetIdContent("ta01xtpz", "fisize", " id=1" ));//默认
		int defaultpagesize = pageSize, pageIndex = 1;

		try
		{
			// Convert.ToInt32 turns a missing field into 0, so 0 means "not supplied": the form
			// value wins, then the query string, then the default. Non-numeric text throws and
			// lands in the catch.
			pageSize = Convert.ToInt32(System.Web.HttpContext.Current.Request.Form["PageSize"]);
			if (pageSize == 0)
				pageSize = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["PageSize"]);
			if (pageSize == 0)
				pageSize = defaultpagesize;

			pageIndex = Convert.ToInt32(System.Web.HttpContext.Current.Request.Form["PageIndex"]);
			if (pageIndex == 0)
			{
				pageIndex = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["PageIndex"]);
				if (pageIndex == 0)
					pageIndex = 1;
			}
		}
		catch
		{
			// Any parse failure, for example PageSize=abc, resets both values to the default size
			// and page 1, even when only one was bad.
			pageSize = defaultpagesize;
			pageIndex = 1;
		}
		finally
		{
			// Runs after either path and also rejects negative input such as PageIndex=-2, which
			// parses without error.
			if (pageSize < 1)
				pageSize = defaultpagesize;
			if (pageIndex < 1)
				pageIndex = 1;
		}

		string connstr = QHDEDUMYSQL.GetConnstr();

		using (MySqlConnection conn = new MySqlConnection(connstr))
		{


		conn.Open();
	sql = "select  * from tb04dxmc   order by  fiplsx asc,id desc";

		MySqlDataAdapter da = new MySqlDataAdapter(sql, conn);
		DataSet ds = new DataSet();
		DataSet ds0 = new DataSet();
		// The first Fill loads the whole result only to count it; the second asks the adapter to
		// keep pageSize rows starting at firstindex. For example, size 10 and page 3 give
		// firstindex 20, which is rows 21 to 30.
		da.Fill(ds0);
		string tempstr = "";
		int recordcount = ds0.Tables[0].Rows.Count;
		int firstindex = pageSize * (pageIndex - 1);
		da.Fill(ds, firstindex, pageSize, "TEMP");
		// TEMP is the only table in ds, so ds.Tables[0] in the loop is the same table.
		int rowCount = ds.Tables["TEMP"].Rows.Count;
		for (int i = 0; i < rowCount; i++)

		{

			tempstr = tempstr + "<tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";

			// A running number across pages, not the id: with size 10 on page 3 the first row
			// shows 21.
			tempstr = tempstr + "<td >" + (pageSize * (pageIndex - 1) + i + 1) + "</td>";

			tempstr = tempstr + "<td >" + System.Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "</td>\r\n";
			if (System.Convert.ToString(ds.Tables[0].Rows[i]["fiplsx"]) == "0")
			{
				tempstr = tempstr + "<td >不显示</td>\r\n";
			}
			else
			{
				tempstr = tempstr + "<td >" + System.Convert.ToString(ds.Tables[0].Rows[i]["fiplsx"]) + "</td>\r\n";
			}
			// The name, manager and description texts are HTML-encoded; id, fiplsx, fidxsl and the
			// Getftjcsz result are written as they come.
			tempstr = tempstr + "<td >" + HttpUtility.HtmlEncode(System.Convert.ToString(ds.Tables[0].Rows[i]["fvdxmc"])) + "</td>\r\n";

			tempstr = tempstr + "<td >" + System.Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]) + "</td>\r\n";
			tempstr = tempstr + "<td >" + QHDEDUMYSQL.Getftjcsz(System.Convert.ToString(ds.Tables[0].Rows[i]["ftjcsz"])) + "</td>\r\n";
			// Two GetIdContent lookups per row, one for fvyhgh and one for fvyhxm of the ta02yhmc
			// row whose id is figlid, joined with --.
			tempstr = tempstr + "<td style=\"word-wrap:break-word;\">" + HttpUtility.HtmlEncode(System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh"," id=" + System.Convert.ToString(ds.Tables[0].Rows[i]["figlid"])))) + "--" + HttpUtility.HtmlEncode(System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm"," id=" + System.Convert.ToString(ds.Tables[0].Rows[i]["figlid"])))) + "</td>\r\n";
			tempstr = tempstr + "<td >" + HttpUtility.HtmlEncode(System.Convert.ToString(ds.Tables[0].Rows[i]["fvdxsm"])) + "</td>\r\n";
			// IsWap's result is compared as lower-cased text, so only a value that prints as true
			// picks plain clickable cells; otherwise buttons are rendered. Both variants pass the
			// row id to addUser and ZDELESELE.
			if (System.Convert.ToString(QHDEDUPAGE.IsWap()).ToLower() == "true")
			{
				tempstr = tempstr + "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick=\"addUser('修改预约对象','" + System.Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "')\">编辑</td>\r\n";
				tempstr = tempstr + "<td style=\"word-wrap:break-word;cursor:pointer;\" onclick =\"javascript:return  ZDELESELE(" + System.Convert.ToString(ds.Tables[0].Rows[i]["id"]) + ")\">删除</td>\r\n";

			}
			else
			{

				//编辑
				tempstr = tempstr + "<td ><input name=\"button0\" type=\"button\" class=\"extbut\" id=\"button0\" value=\"编辑\"  onclick=\"addUser('修改预约对象','" + System.Convert.ToString(ds.Tables[0].Rows[i]["id"]) + "')\" /></td>\r\n";
				tempstr = tempstr + "<td ><input name=\"button2\" type=\"button\" class=\"extbut\" id=\"button2\" value=\"删除\" onclick =\"javascript:return  ZDELESELE(" + System.Convert.ToString(ds.Tables[0].Rows[i]["id"]) + ")\"/></td>\r\n";

			}
			tempstr = tempstr + "</tr>";
		}
		// The summary row spans 10 columns, matching the ten cells of each data row.
		tempstr = tempstr + " <tr  bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">\r\n";

		tempstr = tempstr + "<td  colspan =\"10\" >\r\n";
		tempstr = tempstr + "共" + recordcount + " 条记录&nbsp;&nbsp;&nbsp;&nbsp;";
		tempstr = tempstr + "</td>\r\n";
		tempstr = tempstr + " </tr>\r\n";

		String webfilename = TALRIMEX.TALDARIO_PUBLIC.GetFileName(webfilename1);
		int recordpagecount = 0;
		// Ceiling division: 25 records at 10 per page give 2 remainder 5, so 3 pages, while 20
		// records give exactly 2.
		if ((recordcount % pageSize) == 0)
		{
			recordpagecount = (recordcount / pageSize);
		}
		else
		{
			recordpagecount = (recordcount / pageSize) + 1;
		}

		// The pager appears only when the records exceed one page; with 10 or fewer at size 10,
		// only the summary row is shown.
		if (recordcount > pageSize)
		{
			string StrFirst = "", StrEnd = "", StrPrevious = "", StrNext = "";
			StrFirst = webfilename + "?PageSize=" + pageSize + "&PageIndex=1";
			StrPrevious = webfilename + "?PageSize=" + pageSize + "&PageIndex=" + (pageIndex - 1);
			StrNext = webfilename + "?PageSize=" + pageSize + "&PageIndex=" + (pageIndex + 1);
			StrEnd = webfilename + "?PageSize=" + pageSize + "&PageIndex=" + recordpagecount;

			tempstr = tempstr + "<tr bgcolor=\"#FFFFFF\" align=\"center\" onmouseover=\"javascript: this.bgColor='#C3E5EF';\"  onmouseout=\"javascript: this.bgColor='#FFFFFF';\">";
			tempstr = tempstr + "<td id=\"cstd\" colspan =\"10\">";
			tempstr = tempstr + "<div class=\"navzxz\">&nbsp;&nbsp;&nbsp;&nbsp;共" + recordcount + " 条记录    共 " + recordpagecount + " 页   当前为   " + pageIndex + "   页 &nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrFirst + "'>首页</a>  ";
			// Previous and next become plain text on the first and last page, while the first-page
			// and last-page links are always links.
			if (pageIndex <= 1)
			{
				tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;上一页";
			}
			else
			{

				tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrPrevious + "'>上一页</a>  ";
			}
			if (pageIndex == recordpagecount)
			{
				tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;下一页";
			}
			else
			{
				tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrNext + "'>下一页</a>  ";
			}

			tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;<a href='" + StrEnd + "'>尾页</a> ";
			// The size box and the page select are named PageSize and PageIndex, the names read
			// from Request.Form above. Changing the select submits form1, and the posted values
			// take priority over the query string.
			tempstr = tempstr + "&nbsp;&nbsp;&nbsp;&nbsp;每页<input id=\"Text2\"  name=\"PageSize\" style=\"width: 28px\" type=\"text\" value=\"" + pageSize + "\"/>  条记录     转到：";
			tempstr = tempstr + "<select name=\"PageIndex\" onchange =\"javascript: form1.submit();\">";
			for (int i = 1; i <= recordpagecount; i++)
			{
				if (pageIndex == i)
				{
					tempstr = tempstr + "<option value='" + i + "' selected >" + i + "</option>";
				}
				else
				{
					tempstr = tempstr + "<option value='" + i + "'>" + i + "</option>";
				}
			}
			tempstr = tempstr + "</select>";
			tempstr = tempstr + "</div></td></tr>";
		}

		// Disposes explicitly before returning; leaving the using block disposes the connection
		// again.
		ds.Dispose();
		ds0.Dispose();
		da.Dispose();
		conn.Close();
		conn.Dispose();
		return tempstr;
		}
	}

	
/// <summary>
/// Builds an .xls (HSSF) workbook with a merged title in row 0, headings in row 1, one row per
/// record from row 2 and a right-aligned generation-time row at recordcount+3, then sends it as a
/// download.
/// </summary>
protected void Button1_Click(object sender, EventArgs e)
		{
		NPOI.HSSF.UserModel.HSSFWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook();
                            
		NPOI.SS.UserModel.ISheet sheet = wk.CreateSheet("预约对象表");

		IRow rr0 = sheet.CreateRow(0);

		//设计Excel
		List<String> lines = new List<String>();
		lines.Add("序号");

		lines.Add("ID");
		lines.Add("显示顺序");
		lines.Add("预约对象名称");
		lines.Add("子对象");
		lines.Add("说明");
		lines.Add("管理人");
		lines.Add("时间段数");
		lines.Add("时间段设置");


		// Fallback widths in characters, one per heading; NPOI widths count 1/256 of a character,
		// hence the * 256 below. This list must keep the same length as lines, or the fallback
		// indexes past its end.
		List<String> lineswidth = new List<String>();
		lineswidth.Add("6");
		lineswidth.Add("6");
		lineswidth.Add("6");
		lineswidth.Add("30");
		lineswidth.Add("10");		
		lineswidth.Add("40");
		lineswidth.Add("20");
		lineswidth.Add("10");
		lineswidth.Add("60");

		// The title merges columns 0 to 8, across the nine headings.
		sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, (lines.Count - 1)));


		ICellStyle sstyle = wk.CreateCellStyle();

		sstyle.VerticalAlignment = VerticalAlignment.Center;
		sstyle.Alignment = HorizontalAlignment.Center;
		IFont font = wk.CreateFont();
		font.FontHeightInPoints = 14;
		font.FontName = "微软雅黑";

		IFont font0 = wk.CreateFont();
		font0.FontName = "微软雅黑";
		font.Boldweight = (short)FontBoldWeight.Bold;

		sstyle.SetFont(font);		
		IRow rowtemp = sheet.CreateRow(0);
		ICell celltemp = rowtemp.CreateCell(0);
		celltemp.SetCellValue ( TALRIMEX.TALDARIO_PUBLIC.Readxnxq() + "预约对象表");
		celltemp.CellStyle = sstyle;

		//正文

		sstyle = wk.CreateCellStyle();

		// This second style, centred with the default font, is used by the heading row and every
		// data row.
		sstyle.VerticalAlignment = VerticalAlignment.Center;
		sstyle.Alignment = HorizontalAlignment.Center;
		
		IRow rowli = sheet.CreateRow(1);
		for (int j = 0; j < lines.Count; j++)
			{
			try
				{
				// If AutoSizeColumn throws, the heading loop falls back to the fixed width; the
				// data loop below ignores the failure instead.
				sheet.AutoSizeColumn(j, true);
				}
			catch
				{
				sheet.SetColumnWidth(j, Convert.ToInt32(lineswidth[j]) * 256);
				}
			ICell cell = rowli.CreateCell(j);

			cell.SetCellValue (lines[j]);

			cell.CellStyle = sstyle;
			}


		// Same query as flist but without paging, so every row is exported.
		sql = "select  * from tb04dxmc   order by  fiplsx asc,id desc";
	
	string connstr = QHDEDUMYSQL.GetConnstr();

		using (MySqlConnection conn = new MySqlConnection(connstr))
		{


		conn.Open();

		MySqlDataAdapter da = new MySqlDataAdapter(sql, conn);
		

		DataSet ds = new DataSet();
		
		da.Fill(ds);
	
		int recordcount = ds.Tables[0].Rows.Count;

		

		for (int i = 0; i < recordcount; i++)

			{

			lines = new List<String>();
			// Each record yields nine cells in heading order: 子对象 holds fidxsl, 时间段数 holds the
			// Getftjcsz result and 时间段设置 the raw ftjcsz value.
			lines.Add((i + 1).ToString ());

			lines.Add(System.Convert.ToString(ds.Tables[0].Rows[i]["id"]));
			lines.Add(System.Convert.ToString(ds.Tables[0].Rows[i]["fiplsx"]));
			lines.Add(System.Convert.ToString(ds.Tables[0].Rows[i]["fvdxmc"]));
			lines.Add(System.Convert.ToString(ds.Tables[0].Rows[i]["fidxsl"]));
			lines.Add(System.Convert.ToString(ds.Tables[0].Rows[i]["fvdxsm"]));
			lines.Add(System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh"," id=" + System.Convert.ToString(ds.Tables[0].Rows[i]["figlid"]))) + "--" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm"," id=" + System.Convert.ToString(ds.Tables[0].Rows[i]["figlid"]))));
			lines.Add(System.Convert.ToString(QHDEDUMYSQL.Getftjcsz(System.Convert.ToString(ds.Tables[0].Rows[i]["ftjcsz"]))));
			lines.Add(System.Convert.ToString(ds.Tables[0].Rows[i]["ftjcsz"]));

			// Data starts at row 2 because rows 0 and 1 hold the title and headings; for example,
			// the fifth record goes to row 6.
			rowli = sheet.CreateRow(i + 2);
			for (int j = 0; j < lines.Count; j++)
					{
						try
						{
							// Columns are measured again after each row, so the final widths fit
							// every row written so far.
							sheet.AutoSizeColumn(j, true);
						}
						catch 
						{
						}
						ICell cell = rowli.CreateCell(j);
						cell.SetCellValue (lines[j]);
						cell.CellStyle = sstyle;
					}

			}
		ds.Dispose();
		
		da.Dispose();
		conn.Close();
		conn.Dispose();
		// lines still has nine entries here, from the last record or, with no records, from the
		// heading list, so the footer merge spans the same columns. With 5 records the data fills
		// rows 2 to 6, row 7 stays empty and the footer sits on row 8.
		sheet.AddMergedRegion(new CellRangeAddress(recordcount + 3, recordcount + 3, 0, (lines.Count - 1)));


		sstyle = wk.CreateCellStyle();

		sstyle.VerticalAlignment = VerticalAlignment.Center;
		sstyle.Alignment = HorizontalAlignment.Right;
		font = wk.CreateFont();
		font.FontHeightInPoints = 10;
		font.FontName = "微软雅黑";

		font0 = wk.CreateFont();
		font0.FontName = "微软雅黑";
		font.Boldweight = (short)FontBoldWeight.Bold;
		sstyle.SetFont(font);		
		rowtemp = sheet.CreateRow(recordcount + 3);
		celltemp = rowtemp.CreateCell(0);

		celltemp.SetCellValue("生成时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"));

		celltemp.CellStyle = sstyle;
		string fileName1 = TALRIMEX.TALDARIO_PUBLIC.Readxnxq() + "预约对象表";
		//Workbook 转stream
		MemoryStream ms = new MemoryStream();
		wk.Write(ms);
		ms.Seek(0, SeekOrigin.Begin);
		Response.Clear();
		// The file name is URL-encoded so the Chinese name survives inside the header.
		Response.AddHeader("content-disposition", "attachment;filename=" + Server.UrlEncode(fileName1 + ".xls"));
		Response.ContentType = "application/vnd.ms-excel";
		Response.Charset = "gb2312";
		Response.ContentEncoding = System.Text.Encoding.UTF8;
		Response.BinaryWrite(ms.ToArray());
		Response.Flush();
		// Response.End stops the page here, so no page markup is appended after the workbook
		// bytes.
		Response.End();
		}
		}

}
