/*
 * Page helpers shared across the site: a mobile check on the user agent, a login and user-type
 * check that returns a redirect target, and a builder for alert-then-redirect script replies.
 */
using System;
using System.Web;
/// <summary>
/// 后台管理系统页面有关的公用函数
/// </summary>
public class QHDEDUPAGE
{
    //---------------------------------------------------------------
    //前后台所有页面 防止恶意输入非法字符
    public static bool PDTJSTR()
    {
        return false;
    }


    /// <summary>
    /// Returns true when the uppercased user agent contains ANDROID, IPHONE or IOS; any agent that
    /// merely contains the letters IOS also counts.
    /// </summary>
    public static bool IsWap()
    {
        string agent = "";

        agent = HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"].ToUpper();


        if (((agent.Contains("ANDROID")) || (agent.Contains("IPHONE") || agent.Contains("IOS"))))
        {

            return true;
        }
        else
        {
            return false;
        }
    }



    /// <summary>
    /// 检查登录及权限：可继续时返回空串，否则返回转向的地址
    /// </summary>
    /// <param name="fiyhlx">A 任意登录用户，其他为须符合的用户类型</param>
    /// <returns></returns>
    public static string ScanAdmin(string fiyhlx)
    {
        // Callers go on only when the result is empty: 'A' needs just a login, and any other value
        // must equal the session qyytxfiyhlx as text.
        if (System.Convert.ToString(HttpContext.Current.Session["qyytxfvyhgh"]) == "")
        {
            return "Zerror.aspx?bz=1";
        }
        if (fiyhlx != "A" && System.Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]) != fiyhlx)
        {
            return "Zerror.aspx?bz=2";
        }
        return "";
    }

    /// <summary>
    /// 显示提示信息后转向 url，top 为 "true" 时在顶层窗口转向
    /// </summary>
    public static string edumsg1(string msg, string url, string top)
    {
        // msg and url are placed unchanged inside double-quoted script strings, so they must
        // contain no double quotes.
        string win = (top == "true") ? "window.top" : "window";
        return "<script type=\"text/javascript\">alert(\"" + msg + "\");" + win + ".location.href=\"" + url + "\";</script>";
    }
}
