/*
 * Checks access first, sending the visitor away when QHDEDUPAGE.PDTJSTR reports a failure or when
 * QHDEDUPAGE.ScanAdmin hands back a redirect target. It then fills the public strings that the
 * page markup reads: the menu, the footer text and the title, four settings columns from row 1 of
 * ta01xtpz, and an option list of every file in the folder named by the mnpath app setting.
 */
using System;
using System.IO;
using System.Web;

/// <summary>
/// 系统设置：ta01xtpz id=1 的设置，以及 mnpath 下的备份文件
/// </summary>
public partial class dxtsz : System.Web.UI.Page
{
    /// <summary>
    /// Each of these strings starts empty, so on a refused request the markup is never given any
    /// data.
    /// </summary>
    public string tempnavmenu = "";
    public string copystr = "";
    public string titlestr = "";
    public string fisize = "";
    public string fbsfzc = "";
    public string fbsfsh = "";
    public string fntzxx = "";
    public string filelist = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (QHDEDUPAGE.PDTJSTR()) { Response.Redirect("zerror.aspx?bz=accesserr"); Response.End(); }
        string scanadminstr = QHDEDUPAGE.ScanAdmin("0");
        // ScanAdmin returns an empty or one-character string when the caller may stay. For a
        // non-administrator it returns a redirect, and the tests expect that redirect to end in
        // Zerror.aspx?bz=2.
        if (scanadminstr.Length > 1) { Response.Redirect(scanadminstr); Response.End(); }//系统管理员

        tempnavmenu = TALRIMEX.TALDARIO_PUBLIC.NavMenu(Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]));
        copystr = QHDEDUMYSQL.WriteCopy();
        titlestr = QHDEDUMYSQL.ReadTitle();

        fisize = QHDEDUMYSQL.GetIdContent("ta01xtpz", "fisize", " id=1");
        fbsfzc = QHDEDUMYSQL.GetIdContent("ta01xtpz", "fbsfzc", " id=1");
        fbsfsh = QHDEDUMYSQL.GetIdContent("ta01xtpz", "fbsfsh", " id=1");
        fntzxx = QHDEDUMYSQL.GetIdContent("ta01xtpz", "fntzxx", " id=1");

        string path = Server.MapPath("~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString());
        foreach (string file in Directory.GetFiles(path))
        {
            // The file name is attribute-encoded in value and HTML-encoded as text, so a quote or
            // markup in a name cannot break the tag. For a file named qhdeduwggl.sql this produces
            // <option value="qhdeduwggl.sql">qhdeduwggl.sql</option>.
            filelist += "<option value=\"" + HttpUtility.HtmlAttributeEncode(Path.GetFileName(file)) + "\">" + HttpUtility.HtmlEncode(Path.GetFileName(file)) + "</option>\r\n";
        }
    }
}
