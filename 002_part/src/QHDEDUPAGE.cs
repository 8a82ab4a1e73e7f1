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



}
