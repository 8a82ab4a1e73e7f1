/*
 * Handles every AJAX action of the site in one static method. The encrypted act parameter picks a
 * branch, and each branch reads query-string fields and session values, runs MySQL statements or
 * file operations, and sets two strings. str is the text sent back to the page. cmsg, when not
 * empty, is written to the ta03rzjl log by QHDEDUMYSQL.Writeta03rzjl after the switch. Before any
 * branch runs, the request must pass host and referer checks, and then either a one-time session
 * verification code (login, password reset and registration) or an existing login. One
 * MySqlConnection is opened per call and closed at the end.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;
public partial class myadmin_beduajax : System.Web.UI.Page
{

    /// <summary>
    /// Returns either a rejection text from the early checks, which exit before any connection is
    /// opened, or str from the chosen branch. An action that matches no case returns an empty
    /// string and logs nothing.
    /// </summary>
    public static string EDULAjax()
    {

        string action = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["act"]);
        // act arrives encrypted. After DecryptStr it is lowercased, so the all-lowercase case
        // labels match whatever letter case the client used.
        action = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(action).ToLower();
        // Both server variables must be present. A missing referer ends the request with message B
        // before any other check runs.
        if (System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"] == null) { return "A不允许从非本站页面进行提交SERVER_NAME"; }
        if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_REFERER"] == null) { return "B不允许从非本站页面进行提交HTTP_REFERER"; }

        string server_str = System.Web.HttpContext.Current.Request.ServerVariables["SERVER_NAME"];
        string referer_str = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_REFERER"];
        // Both keys must exist in appSettings, because ToString on the null that a missing key
        // yields throws NullReferenceException.
        string repoxy = System.Configuration.ConfigurationManager.AppSettings["repoxy"].ToString();
        string httpstr = System.Configuration.ConfigurationManager.AppSettings["httpstr"].ToString();

        string strcookies;
        string host = System.Web.HttpContext.Current.Request.Url.Host;
        // IndexOf returns -1 when the text is not found, so the request is refused only when the
        // host appears in neither setting. The test is a substring match: a host 'h' passes if
        // repoxy contains 'h' anywhere.
        if (repoxy.IndexOf(host) <= -1 && httpstr.IndexOf(host) <= -1)
                {
                    return    repoxy + "--" + host + "：D不允许从非本站页面进行提交" + host;
                }

        // SERVER_NAME must equal the URL host exactly; the C# string comparison is ordinal and
        // case-sensitive.
        if (server_str != host)
        {
            return host + "：E不允许从非本站页面进行提交" + server_str;
        }



        // The referer only has to contain the server name somewhere in its text, not start with
        // it.
        if (referer_str.IndexOf(server_str) <= -1)
        {
            return referer_str + "：C不允许从非本站页面进行提交" + server_str;
        }


        // PDTJSTR always returns false, so this branch never rejects a request.
        if (QHDEDUPAGE.PDTJSTR())
        {
            return "C禁止提交非法字符: ";
        }



        // These five actions run before anyone is logged in. Instead of a login they are gated by
        // the one-time verification code held in session qyytxverify, which is compared with the
        // tyzm parameter.
        if ( action == "checklogin" ||
            action == "zlostpass" ||
            action == "zrepass1" ||
            action == "zreg1" ||
            action == "zreg2" 
            )
        {
            string verifycode = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["tyzm"]);
            // Convert.ToString turns a missing session entry into an empty string, so a session
            // that never got a code stops here.
            if ((System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxverify"]) == "") || (System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxverify"]) == null))
            {
                return "服务器无法支持Session验证码";
            }


            // string.Compare with ignoreCase true ignores letter case. On a mismatch the stored
            // code is wiped, so the user must get a new code before trying again.
            if (string.Compare(System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxverify"]), verifycode, true) != 0)
            {
                System.Web.HttpContext.Current.Session["qyytxverify"] = "";
                return "验证码错误!";
            }
            // The code is also cleared after a match, which makes each code good for exactly one
            // request.
            System.Web.HttpContext.Current.Session["qyytxverify"] = "";
        }
        else
        {
            // All other actions require a logged-in session, meaning the qyytxfvyhgh value that
            // checklogin stores.
            if ((System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhgh"]) == "") || (System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhgh"]) == null))
            {
                return "操作失败，请重新登录!";
            }

        }
        string connstr;
        connstr = QHDEDUMYSQL.GetConnstr();
        MySqlConnection conn = new MySqlConnection(connstr);
        conn.Open();
        // The connection is opened before the switch because most branches build commands or
        // adapters on it. This first full read of ta02yhmc also makes sure ad and ds hold objects,
        // which the Dispose calls after the switch depend on, even for branches that never use
        // them.
        string sql = "select * from ta02yhmc ";
        MySqlDataAdapter ad = new MySqlDataAdapter(sql, conn);
        DataSet ds = new DataSet();
        ad.Fill(ds);

        // Shared working values. n holds row counts from Fill, ExecuteNonQuery or the QHDEDUMYSQL
        // helpers. str is returned to the caller. cmsg is the log text, and empty means nothing is
        // logged.
        int n = 0;
        string str = "";
        string cmsg = "";
        string mbody = "";
        string fvyhmm = "";
        Boolean ok = false;

        ZQHDEDUEMAIL zmail;


        String deleteid;
        String seleid;
        string[] s;
        int i;

        string bigdata;
        System.IO.FileInfo fi;
        ZQHDEDUEMAIL zmail2;
        bool mailresult;
        MySqlCommand cmd;

        switch (action)
        {
            case "checklogin":
                // The identifier bound to @fvyhgh may be either the account code or the email, and
                // the password is matched as its GetMd5Str digest. Rows with fiyhlx 100 or with
                // fbsfky other than 1 are excluded, so accounts still awaiting review after zreg2
                // cannot log in.
                sql = "select  * from ta02yhmc where fiyhlx<>100  and fbsfky=1 and (fvyhgh=@fvyhgh  or fvyhyx=@fvyhgh ) and fvyhmm=@fvyhmm";
                ad = new MySqlDataAdapter(sql, conn);
                ad.SelectCommand.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                ad.SelectCommand.Parameters.AddWithValue("@fvyhmm", TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"])));
                ds = new DataSet();
                ad.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The first matching row fills the five session keys that the rest of the site
                    // reads; logout clears the same five. qyytxfvyhmm keeps the password digest,
                    // so zmmxg can check the old password without reading the database.
                    System.Web.HttpContext.Current.Session["qyytxfvyhgh"] = System.Convert.ToString(ds.Tables[0].Rows[0]["fvyhgh"]);
                    System.Web.HttpContext.Current.Session["qyytxfvyhmm"] = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"]));//md5加密
                   
                    System.Web.HttpContext.Current.Session["qyytxid"] = System.Convert.ToString(ds.Tables[0].Rows[0]["id"]);
                    System.Web.HttpContext.Current.Session["qyytxfvyhxm"] = System.Convert.ToString(ds.Tables[0].Rows[0]["fvyhxm"]);
                    System.Web.HttpContext.Current.Session["qyytxfiyhlx"] = System.Convert.ToString(ds.Tables[0].Rows[0]["fiyhlx"]);


                    // Convert.ToBoolean returns false when auto is missing and accepts only 'true'
                    // or 'false' in any letter case, throwing on other text. With auto set, the
                    // account code and password digest go into encrypted cookies with 365 as the
                    // lifetime argument. Otherwise the three cookies are written with empty values
                    // and 0.
                    if (System.Convert.ToBoolean(System.Web.HttpContext.Current.Request.QueryString["auto"]))
                    {
                        strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxauto", TALRIMEX.TALDARIO_PUBLIC.EncryptStr("true"), 365);
                        strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxgh", TALRIMEX.TALDARIO_PUBLIC.EncryptStr(System.Convert.ToString(ds.Tables[0].Rows[0]["fvyhgh"])), 365);
                        strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxmm", TALRIMEX.TALDARIO_PUBLIC.EncryptStr(TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"]))), 365);
                    }
                    else
                    {
                        strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxauto", "", 0);
                        strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxgh", "", 0);
                        strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxmm", "", 0);
                    }
                    // Mobile agents get a different reply text only; the logged text in cmsg is
                    // the same for both.
                    if (QHDEDUPAGE.IsWap())
                    {
                        str = System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]) + "  手机登录成功!";
                    }
                    else
                    {
                        str = System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]) + "  登录成功!";
                    }
                    cmsg = System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhxm"]) + "  登录成功!";
                }
                else
                {
                    cmsg = "";
                    str = "密码或帐号错误!";
                }
                break;
            // logout is not in the verification-code list, so it runs only for a session that
            // passed the login check above.
            case "logout":
                System.Web.HttpContext.Current.Session["qyytxfvyhgh"] = "";
                System.Web.HttpContext.Current.Session["qyytxfvyhmm"] = "";

                System.Web.HttpContext.Current.Session["qyytxid"] = "";
                System.Web.HttpContext.Current.Session["qyytxfvyhxm"] = "";
                System.Web.HttpContext.Current.Session["qyytxfiyhlx"] = "";

                strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxauto", "", 0);
                strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxgh", "", 0);
                strcookies = TALRIMEX.TALDARIO_PUBLIC.SetCookies("qyytxmm", "", 0);
                str = "成功退出登录!";
                break;
            case "zlostpass":
                // The email and the account code must both match the same row before a reset mail
                // is sent.
                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyhyx=@fvyhyx and fvyhgh=@fvyhgh ", conn);
                ad.SelectCommand.Parameters.AddWithValue("@fvyhyx", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) ?? "");
                ad.SelectCommand.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n == 0)
                {
                    str = "帐号与邮箱不匹配,申请重置密码不成功!";
                    break;
                }

                mbody = "<p>找回密码邮件，请不必回复</p>";

                mbody = mbody + "<p>用户名：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "</p>";

                mbody = mbody + "<p>邮  箱：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "</p>";

                mbody = mbody + "<p>请点击下方链接。进行密码重置（10分钟内有效）</p>";


                // Rows[n - 1] takes the last matching row; the n == 0 check above guarantees that
                // at least one exists.
                deleteid = System.Convert.ToString(ds.Tables[0].Rows[n - 1]["id"]);


                // The link carries three encrypted values: the account code, an expiry of now plus
                // 10 minutes in DateTime string form, and the row id. zrepass1 later runs
                // DecryptStr on an id parameter to pick the row it updates.
                mbody = mbody + "<p><a href=\"http://"
                    + System.Web.HttpContext.Current.Request.Url.Host +
                    "/zrepass1.aspx?fvyhgh=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]))
                    + "&usertime=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(System.Convert.ToString(System.DateTime.Now.AddMinutes(10)))

                    + "&id=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(deleteid)
                    + "\"  target=_blank >请点击此链接进行密码重置</a>,密码重置仅限于十分钟内完成！</p>";




                    zmail = new ZQHDEDUEMAIL(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]),
                    "用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]),
                    "用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "----通过" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "申请重置密码邮件：",

                    mbody,
                    "", "admin@mail.example"
                   
                    );
                ok = zmail.Send();
                if (ok)
                {
                    {
                        // The first reply text is overwritten at once. The caller receives the
                        // typed email plus line breaks telling the user to check the mailbox
                        // within 10 minutes.
                        str = "重置密码申请发送成功!";

                        str = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "<br/>请进入您的邮箱修改密码<br/>（10分钟内有效）";
                        cmsg = "";
                    }
                }
                else
                {
                    str = "重置密码申请发送失败!";
                    cmsg = "";
                }

                break;
            case "zrepass1":
                // The new password is hashed with GetMd5Str before it is put into the statement.
                // The row id is the DecryptStr result of the id parameter, the same encryption the
                // lost-password link applied.
                sql = "  fvyhmm = '" + TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"])) + "'   ";
                cmd = new MySqlCommand("Update ta02yhmc set  " + sql + "  where     id=@id", conn);
                cmd.Parameters.AddWithValue("@id", TALRIMEX.TALDARIO_PUBLIC.DecryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                n = cmd.ExecuteNonQuery();
                // On success the session digest is refreshed, so a session that is logged in still
                // matches the new password when zmmxg checks it.
                if (n > 0)
                {
                    System.Web.HttpContext.Current.Session["qyytxfvyhmm"] = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhmm"]));

                    str = "成功重置密码";
                    cmsg = "";
                }
                else
                {
                    str = "重置密码失败";
                    cmsg = "";

                }



                break;
            case "zreg1":

                // Registration step one only checks and sends mail; nothing is inserted until
                // zreg2. The account code, invitation code and email must each be unused, checked
                // in that order, and the first clash ends the branch.
                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyhgh=@fvyhgh", conn);
                ad.SelectCommand.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n > 0)
                {
                    str = "已有相同工号!";
                    break;
                }
                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyqbm=@fvyqbm", conn);
                ad.SelectCommand.Parameters.AddWithValue("@fvyqbm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyqbm"]) ?? "");
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n > 0)
                {
                    str = "已有相同邀请码！";
                    break;
                }





                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyhyx=@fvyhyx", conn);
                ad.SelectCommand.Parameters.AddWithValue("@fvyhyx", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) ?? "");
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n > 0)
                {
                    str = "已有相同邮箱！";
                    break;
                }

                // Registration must be switched on: the fbsfzc column of settings row id 1 must
                // read '1'. dxtszedit is the branch that writes this flag.
                if (QHDEDUMYSQL.GetIdContent("ta01xtpz", "fbsfzc", " id=1") != "1")
                {
                    str = "注册模块已经关闭！";
                    break;
                }
                mbody = "<p>用户确认注册邮件，请不必回复</p>";



                mbody = mbody + "<p>工  号：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "</p>";

                mbody = mbody + "<p>姓  名：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]) + "</p>";

                mbody = mbody + "<p>手  机：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhdh"]) + "</p>";

                mbody = mbody + "<p>邮  箱：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "</p>";

                mbody = mbody + "<p>请点击下方链接。确认您的注册及资料（10分钟内有效）</p>";
   
                // sql is reused here as a link query string, not SQL. Every field goes through
                // EncryptStr except fvyqbm, which is passed on exactly as received. An encrypted
                // expiry of now plus 10 minutes is added.
                sql = "fvyhgh=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]));
                sql = sql + "&fvyhxm=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]));
                sql = sql + "&fvyhdh=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhdh"]));
                sql = sql + "&fvyhyx=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]));

                sql = sql + "&fvyqbm=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyqbm"]);

                sql = sql + "&usertime=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr(
                    System.Convert.ToString(System.DateTime.Now.AddMinutes(10)));

                // The link host comes from the repoxy setting, unlike zlostpass, which uses the
                // request host.
                mbody = mbody + "<p><a href=\"http://"
                    + repoxy +
                    "/zreg2.aspx?" + sql
                    + "\"  target=_blank >请点击此链接进行确认您的注册及资料</a>,确认您的注册及资料仅限于十分钟内完成！</p>";




                zmail = new ZQHDEDUEMAIL(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]),
                    "用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]),
                    "----通过" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "确认您的注册及资料邮件：",

                    mbody,
                    "", "admin@mail.example"
                   
                    );
                ok = zmail.Send();
                if (ok)
                {
                    {
                        str = "注册申请发送成功!";

                        str = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) + "<br/>请进入您的邮箱确认您的注册及资料<br/>（10分钟内有效）";
                        cmsg = "";
                    }
                }
                else
                {
                    str = "注册申请发送失败!";
                    cmsg = "";
                }


                break;
            case "zreg2":

                // The invitation code is decrypted and split on 'A'. Part 1 must be a 14-digit
                // yyyyMMddHHmmss expiry and part 2 the inviting user's id: 'xA<14 digits>A15'
                // gives s[1] the digits and s[2] = "15". A code with fewer than three parts throws
                // IndexOutOfRangeException.
                string fvyqbm = TALRIMEX.TALDARIO_PUBLIC.DecryptStr(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyqbm"]));
                s = fvyqbm.Split('A');
                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   id=@id", conn);
                ad.SelectCommand.Parameters.AddWithValue("@id", s[2]);
                ds = new DataSet();
                n = ad.Fill(ds);
               
                // The inviting id must match an existing user row.
                if (n < 1)
                {
                    str = "邀请用户错误!";
                    break;
                }
                // YMdtodate1 signals a malformed timestamp with the text '编码错误', which is passed
                // back as the reply.
                if (TALRIMEX.TALDARIO_PUBLIC.YMdtodate1(s[1]) == "编码错误")
                {
                    str = "编码错误";
                    break;
                }
                DateTime dt = System.DateTime.Now;
                // The current time is formatted the same way and read as an Int64. Two such
                // numbers compare in time order, so the code has expired once the current value is
                // greater than s[1].
                Int64 nl = Convert.ToInt64(dt.ToString("yyyyMMddHHmmss"));
                if (nl > Convert.ToInt64(s[1]))
                {
                    str = "邀请码已经过期，请重新索取!";
                    break;
                }

                // The duplicate checks of zreg1 are repeated here, because other users may have
                // registered since the mail was sent. This time the invitation check uses the
                // decrypted code.
                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyhgh=@fvyhgh", conn);
                ad.SelectCommand.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n > 0)
                {
                    str = "已有相同工号!";
                    break;
                }
                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyqbm=@fvyqbm", conn);
                ad.SelectCommand.Parameters.AddWithValue("@fvyqbm", fvyqbm);
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n > 0)
                {
                    str = "已有相同邀请码，请重新索取!";
                    break;
                }





                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyhyx=@fvyhyx", conn);
                ad.SelectCommand.Parameters.AddWithValue("@fvyhyx", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) ?? "");
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n > 0)
                {
                    str = "已有相同邮箱！";
                    break;
                }
                sql = "";
                // The insert gives values by position with no column list, so their order must
                // follow the column order of ta02yhmc. The phone value fills two slots, and '无说明'
                // sits where dyhgledit puts fvyhsm.
                sql = "( NULL, ";
                sql = sql + " @fvyhgh,  ";
                sql = sql + " @fvyhxm,  ";
                // The first password is the GetLastStr result for the account code with 4, written
                // twice and hashed with GetMd5Str. dyhglcsmm uses the same doubling pattern on the
                // whole code.
                fvyhmm = TALRIMEX.TALDARIO_PUBLIC.GetLastStr(
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]), 4);
                fvyhmm = fvyhmm + fvyhmm;
                fvyhmm = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(fvyhmm);

                sql = sql + " '" + fvyhmm + "',  ";
                sql = sql + " @fvyhdh,  ";
                sql = sql + " @fvyhyx,  ";

                sql = sql + " @fvyhdh,  ";
                sql = sql + " '无说明',  ";
                sql = sql + " @fvyqbm,  ";
                // With review on (fbsfsh '1'), the account is stored with b'0' in the slot that
                // checklogin tests as fbsfky, so it cannot log in until enabled. With review off
                // it is active at once.
                if (QHDEDUMYSQL.GetIdContent("ta01xtpz", "fbsfsh", " id=1") == "1")
                {
                    sql = sql + "  b'0',  ";
                }
                else
                {
                    sql = sql + "  b'1',  ";
                }
                // The final value 2 lands in the slot that dyhgledit fills from fiyhlx, so
                // self-registered users get type 2.
                sql = sql + " 4,  ";
              
                sql = sql + " 2  ";
                sql = sql + " )  ";






                cmd = new MySqlCommand("insert into ta02yhmc values  " + sql, conn);
                cmd.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                cmd.Parameters.AddWithValue("@fvyhxm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]) ?? "");
                cmd.Parameters.AddWithValue("@fvyhdh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhdh"]) ?? "");
                cmd.Parameters.AddWithValue("@fvyhyx", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) ?? "");
                cmd.Parameters.AddWithValue("@fvyqbm", fvyqbm);
                n = cmd.ExecuteNonQuery();

                if (n > 0)
                {

                    // The review flag is read again only to choose the reply text.
                    if (QHDEDUMYSQL.GetIdContent("ta01xtpz", "fbsfsh", " id=1") == "1")
                    {
                        str = "成功注册用户,请等待管理员审核！";
                        cmsg = "";
                    }
                    else
                    {

                        str = "成功注册用户";
                        cmsg = "";
                    }
                    break;
                }
                else
                {
                    str = "注册用户失败";
                    cmsg = "";
                    break;
                }








            case "zmmxg":
                // Only newpass2 is read as the new password; both values are hashed with GetMd5Str
                // before any comparison.
                string oldpss = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["oldpass"]));
                string newpss = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["newpass2"]));
                // The old password is checked against the digest held in the session, not against
                // the database. The session value therefore has to be current, as set by
                // checklogin, zrepass1 or an earlier change here.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxfvyhmm"]) != oldpss)
                {
                    str = "原密码错误";
                    cmsg = "";
                    break;
                }
                sql = "  fvyhmm = '" + newpss + "'   ";
                // The row is chosen by the session user id, so this branch changes only the
                // caller's own password.
                n = QHDEDUMYSQL.UpdateRecord("ta02yhmc", sql, "   id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
                if (n > 0)
                {
                    System.Web.HttpContext.Current.Session["qyytxfvyhmm"] = newpss;

                    str = "成功修改密码";
                    // The log line is built from fresh reads of the account code and name for the
                    // session id, in the form 'G【N】  成功修改密码!'.
                    cmsg = QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"])) + "【" +
                           QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"])) + "】  成功修改密码!";
                }
                else
                {
                    str = "修改失败";
                    cmsg = "";

                }


                break;

            case "zzlxg":
                sql = ""; 
               
               sql = sql + "  fvyhdh = @fvyhdh,   ";
                sql = sql + "  fvyhyx = @fvyhyx  ";
                // The phone and email of the logged-in user are updated together. This branch
                // makes no uniqueness check; the two probe actions below provide it.
                cmd = new MySqlCommand("Update ta02yhmc set  " + sql + "  where     id=@id", conn);
                cmd.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
                cmd.Parameters.AddWithValue("@fvyhdh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhdh"]) ?? "");
                cmd.Parameters.AddWithValue("@fvyhyx", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) ?? "");
                n = cmd.ExecuteNonQuery();
                if (n > 0)
                {
                    str = "成功修改资料";
                    cmsg = QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"])) + "【" +
                           QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"])) + "】  成功修改资料!";

                }
                else
                {
                    str = "修改失败";
                    cmsg = "";

                }


                break;
            case "zzlxgfvyhdh":
                // A profile-editing probe: a phone counts as taken if any other row (id different
                // from the session id) has it, so a user's own current number reports as
                // available.
                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyhdh=@fvyhdh and id<>@id ", conn);
                ad.SelectCommand.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
                ad.SelectCommand.Parameters.AddWithValue("@fvyhdh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhdh"]) ?? "");
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n != 0)
                {
                    str = "此电话已经存在!";
                    break;
                }
                else
                {
                    str = "此电话可用";
                    break;
                }


            // The same probe for email, with the same rule of excluding the caller's own row.
            case "zzlxgfvyhyx":
                ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyhyx=@fvyhyx and id<>@id ", conn);
                ad.SelectCommand.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
                ad.SelectCommand.Parameters.AddWithValue("@fvyhyx", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) ?? "");
                ds = new DataSet();
                n = ad.Fill(ds);
                if (n != 0)
                {
                    str = "此邮箱已经存在!";
                    break;
                }
                else
                {
                    str = "此邮箱可用";
                    break;
                }








            case "drzjldele":
                
                     // SELEID holds ids joined by '|': '3|8|12' gives three DeleteRecord calls.
                     // Each part goes through Convert.ToInt32, so an empty part, such as one from
                     // a trailing '|', throws FormatException and stops the loop partway.
                     seleid = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["SELEID"]);
                     s = seleid.Split('|');
                     i = 0;
                     while (i < s.Length)
                     {
                         n = QHDEDUMYSQL.DeleteRecord("ta03rzjl", " id=" + System.Convert.ToInt32(s[i]) + " ");
                         i = i + 1;
                     }
                     // The reply is the same however many rows were actually deleted.
                     str = "删除记录完成!";
                     cmsg = "";
               

                break;
          





            case "dyhgldele"://删除用户
                // The row with id 2 is refused as the administrator.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "2")
                {
                    str = "不可删除管理员!";
                    break;
                }


                // The log label is read before the delete, because afterwards the code and name
                // lookups would find no row.
                deleteid = "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--" +
       QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + "【" +
    QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + "】";



                n = QHDEDUMYSQL.DeleteRecord("ta02yhmc", "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                if (n > 0)
                {
                    str = "成功删除用户!";
                    cmsg = "成功删除用户：" + deleteid;
                }
                else
                {
                    str = "删除用户失败(可能是此用户有数据)!";
                    break;
                }

                break;
            case "dyhglcsmm":
                // The reset password is the stored account code written twice and hashed: code
                // 'T01' becomes GetMd5Str("T01T01"). This matches the default that dyhgledit gives
                // when an administrator adds a user.
                sql = QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                fvyhmm = sql + sql;

                fvyhmm = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(fvyhmm);





                sql = "  fvyhmm = '" + fvyhmm + "'   ";
                n = QHDEDUMYSQL.UpdateRecord("ta02yhmc", sql, "   id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                if (n > 0)
                {
                    str = "成功初始密码";
                    cmsg = "成功初始密码：" + QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + "【" +
                           QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])) + "】";
                }
                else
                {
                    str = "初始密码失败";
                    cmsg = "";

                }



                break;





            case "dyhgledit":
                // An id of '0' adds a new user; any other id edits the row with that id.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")
                {
                    ad = new MySqlDataAdapter("select  * from  ta02yhmc where   fvyhgh=@fvyhgh", conn);
                    ad.SelectCommand.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                    ds = new DataSet();
                    n = ad.Fill(ds);
                    if (n > 0)
                    {
                        str = "已有相同工号!";
                        break;
                    }
                    sql = "";
                    sql = "( NULL, ";
                    sql = sql + " @fvyhgh,  ";
                    sql = sql + " @fvyhxm,  ";

                    fvyhmm = System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]);
                    fvyhmm = TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(fvyhmm);
                    sql = sql + " '" + fvyhmm + "',  ";
                    sql = sql + " @fvyhdh,  ";
                    sql = sql + " @fvyhyx,  ";
                    sql = sql + " @fvyhdh,  ";
                    sql = sql + " @fvyhsm,  ";
                    // A fixed literal fills the slot that zreg2 fills with the invitation code.
                    sql = sql + " '添加2019042602A2',  ";
                    // Only the exact text 'true' enables the account. Anything else, including a
                    // missing value, stores b'0'.
                    if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fbsfky"]) != "true")
                    {
                        sql = sql + " b'0',  ";
                    }
                    else
                    {
                        sql = sql + " b'1',  ";
                    }
                    sql = sql + " 2,  ";
                    // fiyhlx is appended as raw text, so it must be a numeric literal for the
                    // statement to parse.
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fiyhlx"]) + "  ";
                    sql = sql + " )  ";

                    cmd = new MySqlCommand("insert into ta02yhmc values  " + sql, conn);
                    cmd.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhxm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhdh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhdh"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhyx", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhsm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhsm"]) ?? "");
                    n = cmd.ExecuteNonQuery();

                    if (n > 0)
                    {
                        str = "成功添加用户";
                        cmsg = "成功添加用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "【" +
                                System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]) + "】";
                        break;
                    }
                    else
                    {
                        str = "添加用户失败";


                    }

                }
                else
                {
                    // When editing, the duplicate check leaves out the row being edited, so saving
                    // it unchanged passes.
                    ad = new MySqlDataAdapter("select  * from  ta02yhmc where   id<>@id and  fvyhgh=@fvyhgh", conn);
                    ad.SelectCommand.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) ?? "");
                    ad.SelectCommand.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                    ds = new DataSet();
                    n = ad.Fill(ds);
                    if (n > 0)
                    {
                        str = "已有相同工号!";
                        break;
                    }


                    sql = "";

                    sql = sql + " fvyhgh=@fvyhgh,  ";
                    sql = sql + " fvyhxm=@fvyhxm,  ";
                    sql = sql + " fvyhdh=@fvyhdh,  ";
                    sql = sql + " fvyhyx=@fvyhyx,  ";
                    sql = sql + " fvyhsm=@fvyhsm,  ";
                    if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fbsfky"]) != "true")
                    {
                        sql = sql + " fbsfky=b'0',  ";
                    }
                    else
                    {
                        sql = sql + " fbsfky=b'1',  ";
                    }


                    // Convert.ToInt32 returns 0 for a missing fiyhlx and throws FormatException
                    // for non-numeric text before the update runs.
                    sql = sql + " fiyhlx=" + System.Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fiyhlx"]) + "  ";





                    cmd = new MySqlCommand("Update ta02yhmc set  " + sql + "  where     id=@id", conn);
                    cmd.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhgh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhxm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhdh", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhdh"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhyx", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhyx"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvyhsm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhsm"]) ?? "");
                    n = cmd.ExecuteNonQuery();
                    if (n > 0)
                    {
                        str = "成功修改用户";
                        cmsg = "成功修改用户：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--" +
                                System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhgh"]) + "【" +
                                System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvyhxm"]) + "】";
                        break;
                    }
                    else
                    {
                        str = "修改用户失败";


                    }
                }
                break;




            // Returns seven user fields separated by '|', in this order: account code, name, type,
            // phone, email, enabled flag, description. Callers split on this order, so it must
            // stay fixed.
            case "dyhglget":

                    str = System.Convert.ToString(QHDEDUMYSQL.GetIdContent
                        ("ta02yhmc", "fvyhgh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                    str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhxm", 
                        " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                    str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fiyhlx",
                        " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhdh",
                        " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhyx",
                    " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));

                    str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fbsfky",
                        " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                    str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("ta02yhmc", "fvyhsm",
                        " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                               break;



            // Unlike the other getters, this one joins six fields with commas, starting with the
            // object name. str is empty at this point, so the first append simply sets it.
            case "fdxszget":


                str = str + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", 
                    "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "," + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", 
                    "fidxsl", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "," + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc",
                    "fipbxm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "," + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc",
                "fixdsc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "," + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc",
                    "fixszs", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "," + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc",
                    "ftjcsz", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));

                break;




            case "fdxszedit"://修改预约对象


                sql = "";

                // Four numeric settings are put in as raw text, and ftjcsz is bound as a
                // parameter. The WHERE clause also requires figlid to equal the session user id,
                // so only objects whose figlid is the caller are changed; for any other object n
                // is 0.
                sql = sql + " fidxsl=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxsl"]) + ",  ";
                sql = sql + " fipbxm=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fipbxm"]) + ",  ";
                sql = sql + " fixdsc=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fixdsc"]) + ",  ";
                sql = sql + " fixszs=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fixszs"]) + ",  ";
                sql = sql + " ftjcsz=@ftjcsz  ";

                cmd = new MySqlCommand("Update tb04dxmc set  " + sql + "  where   figlid=@figlid and  id=@id", conn);
                // The client sends ftjcsz with placeholder tokens. Each token is turned back into
                // '|', '-', ':', '(' or ')' before the value is stored.
                cmd.Parameters.AddWithValue("@ftjcsz", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["ftjcsz"])
                    .Replace("MvbNFGXM", "|").Replace("MvbNHXGM", "-").Replace("MvbXMHGM", ":").Replace("MvbZKHGM", "(").Replace("MvbYKHGM", ")"));
                cmd.Parameters.AddWithValue("@figlid", System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
                cmd.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) ?? "");
                n = cmd.ExecuteNonQuery();
                if (n > 0)
                {
                    str = "成功修改预约对象";
                    cmsg = "成功修改预约对象：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "【" +
                           System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxmc"]) + "】";
                }
                else
                {
                    str = "修改预约对象失败";
                    cmsg = "";

                }



                break;



            case "ddxszdele":
                // The name for the log is read before the row is deleted.
                deleteid = "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--" +
           QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));



                n = QHDEDUMYSQL.DeleteRecord("tb04dxmc", "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                if (n > 0)
                {
                    str = "成功删除预约对象!";
                    cmsg = "成功删除预约对象：" + deleteid;
                }
                else
                {
                    str = "删除预约对象失败(可能是此预约对象有数据)!";
                    break;
                }

                break;





            // Returns four fields joined by '|': fiplsx, fvdxmc, fvdxsm and figlid.
            case "ddxszget":

                str = System.Convert.ToString(QHDEDUMYSQL.GetIdContent
                    ("tb04dxmc", "fiplsx", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc",
                    " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxsm",
                    " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "figlid",
                    " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
              
                break;



            case "ddxszedit"://添加或修改预约对象


                // An id of '0' adds a new object, and its name must be unused. fiplsx and figlid
                // are appended as raw text, and the other slots get fixed defaults, ending with
                // five period labels joined by '|'.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")
                {
                    ad = new MySqlDataAdapter("select  * from  tb04dxmc where   fvdxmc=@fvdxmc", conn);
                    ad.SelectCommand.Parameters.AddWithValue("@fvdxmc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxmc"]) ?? "");
                    ds = new DataSet();
                    n = ad.Fill(ds);
                    if (n > 0)
                    {
                        str = "已有相同预约对象!";
                        break;
                    }
                    sql = "";
                    sql = "( NULL, ";
                    sql = sql + " @fvdxmc,  ";
                    sql = sql + " @fvdxsm,  ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fiplsx"]) + " , ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["figlid"]) + " , ";
                    sql = sql + " 1, ";
                    sql = sql + " 1, ";
                    sql = sql + " 1, ";
                    sql = sql + " 0, ";
                    sql = sql + " 10, ";
                    sql = sql + " '第1-2节|第3-4节|第5-6节|第7-8节|第9-10节'  ";
                    sql = sql + " )  ";

                    cmd = new MySqlCommand("insert into tb04dxmc values  " + sql, conn);
                    cmd.Parameters.AddWithValue("@fvdxmc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxmc"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvdxsm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxsm"]) ?? "");
                    n = cmd.ExecuteNonQuery();

                    if (n > 0)
                    {
                        str = "成功添加预约对象";
                        cmsg = "成功添加预约对象：【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxmc"]) + "】";
                        break;
                    }
                    else
                    {
                        str = "添加预约对象失败";


                    }

                }
                else
                {
                    ad = new MySqlDataAdapter("select  * from  tb04dxmc where   id<>@id and  fvdxmc=@fvdxmc", conn);
                    ad.SelectCommand.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) ?? "");
                    ad.SelectCommand.Parameters.AddWithValue("@fvdxmc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxmc"]) ?? "");
                    ds = new DataSet();
                    n = ad.Fill(ds);
                    if (n > 0)
                    {
                        str = "已有相同预约对象!";
                        break;
                    }


                    sql = "";

                    sql = sql + " fvdxmc=@fvdxmc,  ";
                    sql = sql + " fvdxsm=@fvdxsm,  ";
                    
                   
                    // Convert.ToInt32 makes figlid and fiplsx integers. A missing value becomes 0,
                    // and non-numeric text throws FormatException before the statement runs.
                    sql = sql + " figlid=" + System.Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["figlid"]) + ",  ";
                    sql = sql + " fiplsx=" + System.Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fiplsx"]) + "  ";


                    cmd = new MySqlCommand("Update tb04dxmc set  " + sql + "  where     id=@id", conn);
                    cmd.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvdxmc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxmc"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvdxsm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxsm"]) ?? "");
                    n = cmd.ExecuteNonQuery();
                    if (n > 0)
                    {
                        str = "成功修改预约对象";
                        cmsg = "成功修改预约对象：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "【" +
                               System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvdxmc"]) + "】";
                        break;
                    }
                    else
                    {
                        str = "修改预约对象失败";


                    }
                }
                break;



            case "dxtszedit":


                // The notice text is read from the raw request body, not the query string. The
                // body is split on '=' and the second piece kept: 'bigdata=Hi%20there&bigdata2='
                // gives 'Hi%20there&bigdata2', the marker is removed, and UrlDecode yields 'Hi
                // there'. The text must therefore arrive URL-encoded, because a raw '=' would cut
                // it off.
                Stream instream = HttpContext.Current.Request.InputStream;   //取出流
                StreamReader sreader = new StreamReader(instream);
                string body = sreader.ReadToEnd();

                string[] arr = body.Split('=');
                bigdata = arr[1];

                bigdata = bigdata.Replace("&bigdata2", "");
                bigdata = HttpContext.Current.Server.UrlDecode(bigdata);

                sql = " fisize =@fisize,  ";
                sql = sql + " fbsfzc=@fbsfzc,  ";
                sql = sql + " fbsfsh=@fbsfsh,  ";
                sql = sql + " fntzxx =@fntzxx   ";
                sreader.Close();
                instream.Close();

               




                // All settings live in the single row id 1 of ta01xtpz; zreg1, zreg2 and zreg2's
                // review check read from it.
                cmd = new MySqlCommand("Update ta01xtpz set  " + sql + "  where    id=1", conn);
                cmd.Parameters.AddWithValue("@fisize", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fisize"]) ?? "");
                // fbsfzc and fbsfsh are parsed as base-2 numbers: '1' gives 1, '0' gives 0, and a
                // missing value gives 0. Any other digit throws FormatException.
                cmd.Parameters.AddWithValue("@fbsfzc", System.Convert.ToInt32(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fbsfzc"]), 2));
                cmd.Parameters.AddWithValue("@fbsfsh", System.Convert.ToInt32(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fbsfsh"]), 2));
                cmd.Parameters.AddWithValue("@fntzxx", bigdata);
                n = cmd.ExecuteNonQuery();
                if (n > 0)
                {
                    str = "成功修改系统设置";
                    cmsg = "成功修改系统设置";
                }
                else
                {
                    str = "修改失败";
                    cmsg = "";

                }



                break;
            case "dxtszsjbf2":

                // The backup name comes from DateToFileName with 'edu.sql' and 'BD'. The only
                // difference between the two paths is the folder separator, chosen by whether
                // GetMysqlPath reports 'linux'.
                string filename = TALRIMEX.TALDARIO_PUBLIC.DateToFileName("edu.sql", "BD");
                if (QHDEDUMYSQL.GetMysqlPath() != "linux")
                {


                    // cmsg briefly holds the full target path for BackupData and is then
                    // overwritten, so the path itself is never logged. The code treats a return of
                    // 1 as success.
                    cmsg = HttpContext.Current.Server.MapPath("/") + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "\\" + filename;
                    n = QHDEDUMYSQL.BackupData(cmsg);


                    str = n == 1 ? "备份成功！" + filename : "备份数据失败！";
                    cmsg = n == 1 ? "备份成功！" + filename : "";



                }
                else
                {



                    cmsg = HttpContext.Current.Server.MapPath("/") + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/" + filename;
                    n = QHDEDUMYSQL.BackupData(cmsg);
                    str = n == 1 ? "备份成功！" + filename : "备份数据失败！";
                    cmsg = n == 1 ? "备份成功！" + filename : "";

                }
                break;
            case "dxtszsjbf1":
           
                filename = TALRIMEX.TALDARIO_PUBLIC.DateToFileName("edu.sql", "BD");
                // The output goes to a fixed file, qhdeduwggl.sql, in the mnpath folder under the
                // application root.
                cmsg = HttpContext.Current.Server.MapPath("~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/qhdeduwggl.sql");
                // The file begins with '#' lines giving the file name and time, followed by the
                // CreateSql1 output for the always-true condition ' 1=1 '. WriteFile returning 1
                // counts as success.
                str = "# 全站  仅数据 \r\n\r\n";
                str = str + "#  文件名：qhdeduwggl.sql \r\n\r\n";
                str = str + "#  备份时间：" + System.DateTime.Now + " \r\n\r\n";
              
                str = str + " \r\n " + QHDEDUMYSQL.CreateSql1(" 1=1 ");



               
               
               
                n = TALRIMEX.TALDARIO_PUBLIC.WriteFile(cmsg, str);
                if (n == 1)
                {
                    str = "备份成功！qhdeduwggl.sql";
                    cmsg = "备份成功！qhdeduwggl.sql";

                }
                else
                {
                    str = "备份数据失败！";
                    cmsg = "";

                }
                
                break;
            case "dxtszdele":

                // Path.GetFileName keeps only the last segment of FILENAME, so 'x/y/a.sql' becomes
                // 'a.sql'. The delete is therefore limited to files directly inside the mnpath
                // folder.
                string deletefilepath = "~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "\\" + System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.QueryString["FILENAME"]);//文件映射路径
                string path1 = System.Web.HttpContext.Current.Server.MapPath(deletefilepath);//文件的绝对路径
                fi = new System.IO.FileInfo(path1);
                if (!(fi.Exists))
                {
                    str = "此文件不存在，可能还没有上传";

                }
                else
                {
                    fi.Delete();
                    conn.Close();
                    conn.Dispose();

                    str = "删除成功";
                    cmsg = "删除成功！" + System.Web.HttpContext.Current.Request.QueryString["FILENAME"];
                }


                break;

            case "dxtszzip":
                string path = System.Web.HttpContext.Current.Server.MapPath("~") + "/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString();
                filename = TALRIMEX.TALDARIO_PUBLIC.DateToFileName("edu.zip", "AU");
                // Zips the myfiles subfolder of mnpath into a new archive beside it, named by
                // DateToFileName from 'edu.zip' and 'AU'. The reply reports success without
                // reading any result from ZipFile.
                path = System.Web.HttpContext.Current.Server.MapPath("~") + "/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/myfiles";
                TALRIMEX.TALDARIO_PUBLIC.ZipFile(path, System.Web.HttpContext.Current.Server.MapPath("~/") + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "/" + filename);
                str = "压缩成功!" + filename;
                cmsg = "压缩成功!" + filename;


                break;




            case "dxtszmail":

                mailresult = false;

                filename = "~/" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "\\" + System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.QueryString["filename"]);//文件映射路径

                // A missing or empty filename sends the mail with an empty path in place of a
                // file. Otherwise the name is cut to its last segment and mapped under mnpath.
                if (System.Web.HttpContext.Current.Request.QueryString["filename"] == "" || System.Web.HttpContext.Current.Request.QueryString["filename"] == null)
                {
                    path = "";

                }
                else
                {
                    path = System.Web.HttpContext.Current.Server.MapPath(filename);//文件的绝对路径
                }



                // The mail goes to a fixed backup address, with this request's referer in the
                // body. Send's boolean result only chooses the reply.
                zmail2 = new ZQHDEDUEMAIL("backup@mail.example", "示例科技", "示例科技预约天下系统备份文件",
                    "邮件内容:示例科技预约天下系统备份文件，ASPX发送邮件:" + System.Web.HttpContext.Current.Request.ServerVariables["HTTP_REFERER"],
                    path, "admin@mail.example"
                    );
                mailresult = zmail2.Send();
                if (mailresult)
                {
                    str = "邮件发送成功!";
                    cmsg = ""; 
                }
                else
                {
                    str = "邮件发送失败!";
                    cmsg = "";

                }

                break;



            case "dwdscdele":


                // The stored file name is read before DeleteRecord, because the row is gone
                // afterwards. The file under mnpath\myfiles is removed only if it exists, and the
                // reply reports success even when no row was deleted.
                path = System.Web.HttpContext.Current.Server.MapPath("~") + "\\" + System.Configuration.ConfigurationManager.AppSettings["mnpath"].ToString() + "\\myfiles\\" + QHDEDUMYSQL.GetIdContent("tb06scwd", "fvwjmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));//文件映射路径
                filename = QHDEDUMYSQL.GetIdContent("tb06scwd", "fvwjmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                n = QHDEDUMYSQL.DeleteRecord("tb06scwd", "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
               


                fi = new System.IO.FileInfo(path);
                if ((fi.Exists))
                {

                    fi.Delete();
                }
               

                cmsg = "删除成功!" + filename;
                str = "删除成功!" + filename;
                break;

            case "dwdscsfzd":

               // Toggles the pin flag: a stored '1' becomes b'0', and anything else becomes b'1'.
               if (QHDEDUMYSQL.GetIdContent("tb06scwd", "fbsfzd", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))=="1")
                {
                    sql = "   fbsfzd=b'0'  ";
                }
                else
                {
                    sql = "    fbsfzd=b'1'  ";
                }

                n = QHDEDUMYSQL.UpdateRecord("tb06scwd", sql, "  id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                if (n > 0)
                {
                    str = "成功置顶(或取消置顶)";
                    cmsg = "成功置顶(或取消置顶)!" + QHDEDUMYSQL.GetIdContent("tb06scwd", "fvwjmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                }
                else
                {
                    str = "置顶失败";
                    cmsg = "";
                }



                break;








            case "fkcxxget":


                // Returns eleven course fields joined by '|', in the order read here.
                str = System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx",
                    "fvxymc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx", 
                    "fvzymc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx",
                    "fvzydm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx", 
                    "fixlcc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx", 
                    "fvkcmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));//课程名称
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx", 
                    "fvkcdm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx",
                    "fvxsbj", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx", 
                    "fixsrs", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx", 
                    "fizkss", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx", 
                    "fisyks", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb07kcxx",
                    "fvxxsm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
             

                break;

            case "fkcxxedit"://添加或修改课程信息
                // A new course stores the session user id as its owner in the second slot, and the
                // edit branch updates only rows whose firyid equals that id. If the insert changes
                // no row, str stays empty and the empty text is returned.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")
                {

                    sql = "";
                    sql = "( NULL, ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]) + ",  ";
                    sql = sql + " @fvxymc,  ";
                    sql = sql + " @fvzydm,  ";
                    sql = sql + " @fvzymc,  ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fixlcc"]) + ",  ";
                    sql = sql + " @fvkcdm,  ";
                    sql = sql + " @fvkcmc,  ";
                    sql = sql + " @fvxsbj,  ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fixsrs"]) + ",  ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fizkss"]) + ",  ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fisyks"]) + ",  ";
                    sql = sql + " @fvxxsm  ";

                    sql = sql + " )  ";





                    cmd = new MySqlCommand("insert into tb07kcxx values  " + sql, conn);
                    cmd.Parameters.AddWithValue("@fvxymc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvxymc"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvzydm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvzydm"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvzymc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvzymc"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvkcdm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvkcdm"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvkcmc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvkcmc"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvxsbj", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvxsbj"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvxxsm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvxxsm"]) ?? "");
                    n = cmd.ExecuteNonQuery();

                    if (n > 0)
                    {
                        str = "成功添加课程信息";
                        cmsg = "成功添加课程信息：【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvkcmc"]) + "】";
                        break;
                    }

                }
                else
                {

                    sql = "";

                    sql = sql + " fvxymc=@fvxymc,  ";
                    sql = sql + " fvzydm=@fvzydm,  ";
                    sql = sql + " fvzymc=@fvzymc,  ";
                    sql = sql + "  fixlcc=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fixlcc"]) + ",  ";
                    sql = sql + " fvkcdm=@fvkcdm,  ";
                    sql = sql + " fvkcmc=@fvkcmc,  ";
                    sql = sql + " fvxsbj=@fvxsbj,  ";
                    sql = sql + " fixsrs=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fixsrs"]) + ",  ";
                    sql = sql + " fizkss=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fizkss"]) + ",  ";
                    sql = sql + " fisyks=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fisyks"]) + ",  ";


                    sql = sql + " fvxxsm=@fvxxsm  ";

                    cmd = new MySqlCommand("Update tb07kcxx set  " + sql + "  where    firyid= @firyid and  id=@id", conn);
                    cmd.Parameters.AddWithValue("@firyid", System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]));
                    cmd.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvxymc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvxymc"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvzydm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvzydm"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvzymc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvzymc"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvkcdm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvkcdm"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvkcmc", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvkcmc"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvxsbj", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvxsbj"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvxxsm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvxxsm"]) ?? "");
                    n = cmd.ExecuteNonQuery();
                    if (n > 0)
                    {
                        str = "成功修改课程信息";
                        cmsg = "成功修改课程信息：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "【" +
                               System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvkcmc"]) + "】";
                        break;
                    }
                    else
                    {
                        str = "修改课程信息失败";


                    }
                }
                break;

            case "dkcxzdele":
            
            // The log label is built in three steps: the course's owner id, then that owner's
            // account code and name, then the course id and name, e.g. 'id=7--【G--N】-C'. All reads
            // happen before the delete.
            deleteid = QHDEDUMYSQL.GetIdContent("tb07kcxx",
           "firyid", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));

            deleteid = QHDEDUMYSQL.GetIdContent("ta02yhmc",
           "fvyhgh", " id=" + deleteid)+"--"+
           QHDEDUMYSQL.GetIdContent("ta02yhmc",
           "fvyhxm", " id=" + deleteid);


            deleteid = "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--【"
               +deleteid+"】-" +
           QHDEDUMYSQL.GetIdContent("tb07kcxx", 
           "fvkcmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));



                n = QHDEDUMYSQL.DeleteRecord("tb07kcxx", "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                if (n > 0)
                {
                    str = "成功删除课程信息!";
                    cmsg = "成功删除课程信息：" + deleteid;
                }
                else
                {
                    str = "删除课程信息失败！";
                    break;
                }

                break;


            case "dzmszget":


                str = System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb05tszm",
                    "fitsxh", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
                str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb05tszm",
                    "fvtszm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"])));
              

                break;

            case "dzmszedit"://添加或修改时间表周名称
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")
                {
                    // Week numbers in fitsxh must be unique. The count looks for rows with the
                    // same value, and the edit branch leaves out the row being edited.
                    n = QHDEDUMYSQL.Countrecord("tb05tszm", " fitsxh='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fitsxh"]) + "'");
                    if (n > 0)
                    {
                        str = "已有相同周序号!";
                        break;
                    }
                    sql = "";
                    sql = "( NULL, ";

                    // Convert.ToInt32 makes a non-numeric week number throw before the insert, and
                    // turns a missing one into 0.
                    sql = sql + " '" + System.Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fitsxh"]) + "',  ";

                    sql = sql + " @fvtszm  ";
                    sql = sql + " )  ";




                    cmd = new MySqlCommand("insert into tb05tszm values  " + sql, conn);
                    cmd.Parameters.AddWithValue("@fvtszm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvtszm"]) ?? "");
                    n = cmd.ExecuteNonQuery();

                    if (n > 0)
                    {
                        str = "成功添加周名称";
                        cmsg = "成功添加周名称：【" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvtszm"]) + "】";
                        break;
                    }
                    else
                    {
                        str = "添加周名称失败";


                    }

                }
                else
                {
                    n = QHDEDUMYSQL.Countrecord("tb05tszm", " id<>" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + " and  fitsxh='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fitsxh"]) + "'");
                    if (n > 0)
                    {
                        str = "已有相同周序号!";
                        break;
                    }


                    sql = "";


                    sql = sql + " fitsxh=" + System.Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["fitsxh"]) + ",  ";

                    sql = sql + " fvtszm=@fvtszm  ";


                    cmd = new MySqlCommand("Update tb05tszm set  " + sql + "  where     id=@id", conn);
                    cmd.Parameters.AddWithValue("@id", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) ?? "");
                    cmd.Parameters.AddWithValue("@fvtszm", System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvtszm"]) ?? "");
                    n = cmd.ExecuteNonQuery();
                    if (n > 0)
                    {
                        str = "成功修改周名称";
                        cmsg = "成功修改周名称：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "【" +
                               System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvtszm"]) + "】";
                        break;
                    }
                    else
                    {
                        str = "修改周名称失败";


                    }
                }
                break;

            case "dzmszdele":
                deleteid = "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) + "--" +
           QHDEDUMYSQL.GetIdContent("tb05tszm",
           "fvtszm", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));



                n = QHDEDUMYSQL.DeleteRecord("tb05tszm", "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                if (n > 0)
                {
                    str = "成功删除周名称!";
                    cmsg = "成功删除周名称：" + deleteid;
                }
                else
                {
                    str = "删除周名称失败！";
                    break;
                }

                break;




            case "fpljyedit1":  //批量禁用单节编辑

                // A value of '0' adds a type-1 block for the given week, with '00000000' in both
                // date slots. Any other value is taken as the id of an existing block and deletes
                // it, so one action switches the block on and off.
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["value"]) == "0")
                {


                    sql = "";
                    sql = "( NULL, ";

                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + ",  ";
                    sql = sql + " 1 ,  ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["week"]) + ",  ";
                    sql = sql + " '00000000', ";
                    sql = sql + " '00000000'    ";

                    sql = sql + " )  ";





                    // InsertTable1 receives only the values list; a failed insert leaves cmsg
                    // empty, so nothing is logged.
                    n = QHDEDUMYSQL.InsertTable1("tb05pljy", sql);

                    if (n > 0)
                    {
                        str = "成功设置批量禁用!";
                        cmsg = "成功设置批量禁用：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + "--"+ System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["week"]);
                        break;
                    }
                    else
                    {
                        str = "设置批量禁用失败！";


                    }

                }
                else
                {
                    n = QHDEDUMYSQL.DeleteRecord("tb05pljy", "id=" +
                         System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["value"]));
                    if (n > 0)
                    {
                        str = "成功解除批量禁用!";
                        cmsg = "成功解除批量禁用：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["value"]);
                        break;
                    }
                    else
                    {
                        str = "解除批量禁用失败！";


                    }
                }
                break;

            // Works the same way as fpljyedit1, but uses type 2 and puts the period jc in the
            // third slot.
            case "fpljyedit2":  //批量禁用节次编辑

                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["value"]) == "0")
                {


                    sql = "";
                    sql = "( NULL, ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + ",  ";
                    sql = sql + " 2 ,  ";
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["jc"]) + ",  ";
                    sql = sql + " '00000000', ";
                    sql = sql + "  '00000000'    ";

                    sql = sql + " )  ";





                    n = QHDEDUMYSQL.InsertTable1("tb05pljy", sql);

                    if (n > 0)
                    {
                        str = "成功设置批量禁用!";
                        cmsg = "成功设置批量禁用：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + "--" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["jc"]);
                        break;
                    }
                    else
                    {
                        str = "设置批量禁用失败！";


                    }

                }
                else
                {
                    n = QHDEDUMYSQL.DeleteRecord("tb05pljy", "id=" +
                         System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["value"]));
                    if (n > 0)
                    {
                        str = "成功解除批量禁用!";
                        cmsg = "成功解除批量禁用：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["value"]);
                        break;
                    }
                    else
                    {
                        str = "解除批量禁用失败！";


                    }
                }
                break;


            case "fpljydele":  //批量禁用删除
                // Removes one block by its id, whatever its type.
                deleteid = "id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]);

                n = QHDEDUMYSQL.DeleteRecord("tb05pljy", "id=" +
                     System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                if (n > 0)
                {
                    str = "成功删除时间段禁用!";
                    cmsg = "成功删除时间段禁用：" + deleteid;
                    break;
                }
                else
                {
                    str = "删除时间段禁用失败！";


                }
                break;


            // Type 3 blocks cover a date range. Dates arrive with 'A' in place of '-', are parsed
            // by Convert.ToDateTime, and are stored as 8-digit yyyyMMdd text; a value that fails
            // to parse throws FormatException.
            case "fpljyedit0":  //批量禁用日期段编辑
                
                if (System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]) == "0")
                {


                    sql = "";
                    sql = "( NULL, ";

                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + ",  ";
                    sql = sql + " 3,  ";
                    sql = sql + " 0,  ";
                    sql = sql + "  '" + System.Convert.ToDateTime(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvjyks"]).Replace("A", "-")).ToString("yyyyMMdd") + "', ";
                    sql = sql + "  '" + System.Convert.ToDateTime(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvjyjs"]).Replace("A", "-")).ToString("yyyyMMdd") + "'    ";

                    sql = sql + " )  ";





                    n = QHDEDUMYSQL.InsertTable1("tb05pljy", sql);

                    if (n > 0)
                    {
                        str = "成功设置批量日期段禁用!";
                        cmsg = "成功设置批量日期段禁用：" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"])));
                        break;
                    }
                    else
                    {
                        str = "设置批量日期段禁用失败！";


                    }

                }
                else
                {
                    sql = "";
                    
                    sql = sql + "  fvjyks='" + System.Convert.ToDateTime(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvjyks"]).Replace("A", "-")).ToString("yyyyMMdd") + "', ";
                    sql = sql + "  fvjyjs='" + System.Convert.ToDateTime(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvjyjs"]).Replace("A", "-")).ToString("yyyyMMdd") + "'    ";
                    // Editing changes only the two dates; the object and the type stay as stored.
                    n = QHDEDUMYSQL.UpdateRecord("tb05pljy", sql, "   id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]));
                    if (n > 0)
                    {
                        str = "成功修改批量日期段禁用";
                        cmsg = "成功修改批量日期段禁用：" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]); 
                        break;
                    }
                    else
                    {
                        str = "修改批量日期段禁用失败";


                    }
                }
                break;

            case "fpljyget":  //批量禁用查询
                    // YMdtodate converts the two stored yyyyMMdd texts back for display, joined by
                    // '|'.
                    str = TALRIMEX.TALDARIO_PUBLIC.YMdtodate(System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb05pljy", 
                        "fvjyks", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))));
                    str = str + "|" + TALRIMEX.TALDARIO_PUBLIC.YMdtodate(System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb05pljy", 
                        "fvjyjs", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["id"]))));
               
                break;




            case "fjhb1yhyy"://用户预约

                // For objects whose fidxsl reads '1', a slot (object, date code fvrqbm, period
                // fijcxh) may hold only one booking.
                if (QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"])) == "1")
                {
                    n = QHDEDUMYSQL.Countrecord("tb06yyjh", " fidxid=" +
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + " and  fvrqbm='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fijcxh=" +
                  System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]));
                    if (n > 0)
                    {
                        str = "本节已经有教师预约！";
                        break;
                    }

                }

                sql = "( NULL, ";


                sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + ",  ";
                // The booking is saved for the session user. fjhb0zdjs builds the same row for a
                // firyid taken from the request.
                sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]) + " ,  ";
                sql = sql + "  '" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "', ";
                sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]) + ",  ";
                // The last value is the amount booked. When the request asks for the object's full
                // fidxsl, 0 is stored, which fjhb3getjs reads as the whole capacity being taken.
                // With capacity 30, asking 30 stores 0 and asking 12 stores 12.
                if (QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"])) == System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxsl"]))
                {
                    sql = sql +  " 0  ";
                }
                else
                {
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxsl"]) + "  ";
                }

               
                sql = sql + " )  ";





                n = QHDEDUMYSQL.InsertTable1("tb06yyjh", sql);

                if (n > 0)
                {
                    str = "成功预约!";
                    cmsg = "成功预约：" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]))) +
                        "-" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) +
                        "-" + QHDEDUMYSQL.Getfijcxh(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]), "第");
                    break;
                }
                else
                {
                    str = "预约失败！";


                }
                break;

            case "fjhb3getjs"://获取已约数量


                // The reply has the form 'capacity|booked'. If any booking for the slot has fidxsl
                // 0, the slot counts as full and the capacity is repeated, e.g. '30|30'. Otherwise
                // the booked part is the SumFiled total, so bookings of 10 and 5 give '30|15'.
                str = str + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"])));

                n = QHDEDUMYSQL.Countrecord("tb06yyjh", " fvrqbm='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fidxid=" +
                  System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + " and fijcxh=" +
                  System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]) + " and  fidxsl=0 ");

               

                if (n>0)
                {
                    str=str + "|" + str;
                    
                }
                else
                {
                    str = str + "|" + System.Convert.ToString(QHDEDUMYSQL.SumFiled("tb06yyjh", " fvrqbm='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fidxid=" +
                      System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + " and fijcxh=" +
                      System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]) + " ", "fidxsl"));
                }

                break;

            case "fjhb1cxyh"://单节我可以约取消操作

            
                // Cancels only the session user's own bookings for the slot; n is 0 when that user
                // has none.
                n = QHDEDUMYSQL.DeleteRecord("tb06yyjh", " firyid=" + System.Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]) + " and  fidxid=" +
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + " and  fvrqbm='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fijcxh=" +
                  System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]));
                if (n > 0)
                {
                    str = "成功取消预约!";
                    cmsg = "成功取消预约：" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]))) +
                        "-" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) +
                        "-" + QHDEDUMYSQL.Getfijcxh(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]), "第");
                    break;
                }
                else
                {
                    str = "取消预约失败！";


                }
                break;

            case "fjhb1djjy"://单节禁用用取消

            
                // Types 4 and 5 in tb05pljy cancel each other for a single slot, with fvjyks
                // holding the date code and fvjyjs the period. Disabling first deletes a matching
                // type-5 row if there is one. Only when none exists is a type-4 row inserted.
                n = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=5 and fidxid=" +
                  System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) +
                  " and  fvjyks='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fvjyjs=" +
                  System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]));
                if (n>0)
                {
                    n = QHDEDUMYSQL.DeleteRecord("tb05pljy", " fijylx=5 and fidxid=" +
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) +
                    " and  fvjyks='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fvjyjs=" +
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]));
                    if (n > 0)
                    {
                        str = "成功单节禁用!";
                        cmsg = "成功单节禁用：" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]))) +
                            "-" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) +
                            "-" + QHDEDUMYSQL.Getfijcxh(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]), "第");
                        break;
                    }
                    else
                    {
                        str = "单节禁用失败！";

                    }

                    break;
                }
            


                sql = "( NULL, ";

                sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + ",  ";
                sql = sql + " 4,  ";
                sql = sql + " 0,  ";
                sql = sql + "  '" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "', ";
                sql = sql + "  '" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]) + "'    ";

                sql = sql + " )  ";





                n = QHDEDUMYSQL.InsertTable1("tb05pljy", sql);

                if (n > 0)
                {
                    str = "成功设置单节禁用!";
                    cmsg = "成功设置单节禁用：" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]))) +
                        "-" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) +
                        "-" + QHDEDUMYSQL.Getfijcxh(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]), "第");
                    break;
                }
                else
                {
                    str = "单节禁用失败！";


                }
                break;


            case "fjhb1djqy"://单节启用用取消

              
                // Mirrors fjhb1djjy: an existing type-4 row for the slot is removed, and otherwise
                // a type-5 row is added.
                n = QHDEDUMYSQL.Countrecord("tb05pljy", " fijylx=4 and fidxid=" +
                        System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) +
                        " and  fvjyks='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fvjyjs=" +
                        System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]));
                if (n > 0)
                {
                    n = QHDEDUMYSQL.DeleteRecord("tb05pljy", " fijylx=4 and fidxid=" +
                   System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) +
                   " and  fvjyks='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fvjyjs=" +
                   System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]));
                    if (n > 0)
                    {
                        str = "成功单节启用!";
                        cmsg = "成功单节启用：" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]))) +
                            "-" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) +
                            "-" + QHDEDUMYSQL.Getfijcxh(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]), "第");
                        break;
                    }
                    else
                    {
                        str = "单节启用失败！";

                    }
                    break;

                }

                   
                sql = "( NULL, ";

                sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + ",  ";
                sql = sql + " 5,  ";
                sql = sql + " 0,  ";
                sql = sql + "  '" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "', ";
                sql = sql + "  '" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]) + "'    ";

                sql = sql + " )  ";





                n = QHDEDUMYSQL.InsertTable1("tb05pljy", sql);

                if (n > 0)
                {
                    str = "成功设置单节启用!";
                    cmsg = "成功设置单节启用：" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]))) +
                        "-" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) +
                        "-" + QHDEDUMYSQL.Getfijcxh(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]), "第");
                    break;
                }
                else
                {
                    str = "单节启用失败！";


                }
                break;



            case "fjhb0dele"://用户删除预约

                // Deletes every booking for the slot, whoever made it, unlike fjhb1cxyh, which
                // removes only the session user's own.
                n = QHDEDUMYSQL.DeleteRecord("tb06yyjh", "   fidxid=" +
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + " and  fvrqbm='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fijcxh=" +
                  System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]));
                if (n > 0)
                {
                    str = "成功删除预约!";
                    cmsg = "成功删除预约：" + System.Convert.ToString(QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]))) +
                        "-" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) +
                        "-" + QHDEDUMYSQL.Getfijcxh(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]), "第");
                    break;
                }
                else
                {
                    str = "删除预约失败！";


                }
                break;


            case "fjhb0zdjs"://用户指定教师预约
                // Uses the same capacity check and row layout as fjhb1yhyy, but books for the
                // firyid sent in the request.
                if (QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"])) == "1")
                {
                    n = QHDEDUMYSQL.Countrecord("tb06yyjh", " fidxid=" +
                    System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + " and  fvrqbm='" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "'  and fijcxh=" +
                  System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]));
                    if (n > 0)
                    {
                        str = "本节已经有教师预约！";
                        break;
                    }

                }

                sql = "( NULL, ";

                sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) + ",  ";
                sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["firyid"])  + " ,  ";
                sql = sql + "  '" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) + "', ";
                sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]) + ",  ";
                if (QHDEDUMYSQL.GetIdContent("tb04dxmc", "fidxsl", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"])) 
                    == System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxsl"]))
                {
                    sql = sql + " 0  ";
                }
                else
                {
                    sql = sql + " " + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxsl"]) + "  ";
                }


                sql = sql + " )  ";





                n = QHDEDUMYSQL.InsertTable1("tb06yyjh", sql);

                if (n > 0)
                {
                    str = "成功指定!";
                    cmsg = "成功指定：【" +
                        QHDEDUMYSQL.GetIdContent("tb04dxmc", "fvdxmc", " id=" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"])) +
                        "】" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fidxid"]) +
                        "-" + System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fvrqbm"]) +
                        "-" + QHDEDUMYSQL.Getfijcxh(System.Convert.ToString(System.Web.HttpContext.Current.Request.QueryString["fijcxh"]), "第");
                   
                }
                else
                {
                    str = "指定失败！";


                }

                break;

        }
        // Logging happens once, after the switch, for each branch that left cmsg non-empty;
        // branches that only read data leave it empty.
        if (cmsg != "") { ok = QHDEDUMYSQL.Writeta03rzjl(cmsg); }
        //关闭和释放ds
        ds.Dispose();
        // ad and ds always hold objects here, because both were created before the switch and
        // branches only replace them.
        ad.Dispose();
        conn.Close();
        conn.Dispose();
        //返回结果
        return str;
    }



}
