/*
 * Reads path settings: the server path worked out from the application root folder, and the
 * ImgPath app setting, either returned directly or kept once in application state.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using MySql.Data.MySqlClient;
using System.Data.OleDb;


/// <summary>
/// 服务器路径有关的操作
/// </summary>
public class QHDEDUSERVERPATH
{

    public static string ServerPath()
    {
        try
        {
            return QHDEDUAPP.TALDARIO_APP.GetconstrFile(HttpContext.Current.Server.MapPath("~/"));
        }
        catch (Exception err)
        {
            throw;
        }
    }

    public static string FileServerPath()
    {
        return System.Configuration.ConfigurationManager.AppSettings["ImgPath"].ToString();
    }

    public static void GetFileServerPath()
    {
        // Convert.ToString turns an unset entry into an empty string, so the first call stores
        // ImgPath and later calls leave the stored value alone.
        if (System.Convert.ToString(System.Web.HttpContext.Current.Application["serverpath"]) == "")
        {
            System.Web.HttpContext.Current.Application["serverpath"] = System.Configuration.ConfigurationManager.AppSettings["ImgPath"].ToString();
        }
    }




}
