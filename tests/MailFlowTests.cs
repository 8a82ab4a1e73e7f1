/*
 * Runs the mail-based flows, password reset and registration by invitation, the way a browser
 * would. Pages are fetched and filled in, and the encrypted links are taken from the mails that
 * Site.Mail returns. Submit copies the page's inputs and sends exactly the fields its checkSubmit
 * script lists, with a fresh captcha each time. Tests that open registration restore the seeded
 * settings in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Tests
{
    public class MailFlowTests
    {
        static string E(string s) { return TALRIMEX.TALDARIO_PUBLIC.EncryptStr(s); }
        static string Unique() { return "u" + Guid.NewGuid().ToString("N").Substring(0, 9); }
        /// <summary>
        /// This is an encrypted timestamp one minute old. Any link carrying it as usertime has
        /// already expired.
        /// </summary>
        static string Past() { return E(DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss")); }

        /// <summary>Fills the page's inputs as a user would (captcha included) and sends the request its checkSubmit script builds.</summary>
        static string Submit(Client c, Reply page, params string[] typed)
        {
            var values = new Dictionary<string, string>();
            // Existing inputs come first, and the typed name/value pairs then override them.
            foreach (Match m in Regex.Matches(page.Text, "name=\"(\\w+)\" value=\"([^\"]*)\""))
                values[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
            for (int i = 0; i < typed.Length; i += 2) values[typed[i]] = typed[i + 1];
            // A fresh captcha is fetched for every submit because each code serves one attempt.
            values["tyzm"] = c.Captcha();
            // The field names are taken from the script's var1 assignment, as each word that is
            // followed by =" in it. A name missing from both the page and the typed values throws
            // KeyNotFoundException.
            string script = Regex.Match(page.Text, "var1=(.*);").Groups[1].Value;
            var names = Regex.Matches(script, "(\\w+)=\"").Cast<Match>().Select(m => m.Groups[1].Value);
            return c.Request("beduajax.aspx", string.Join("&", names.Select(n => n + "=" + Uri.EscapeDataString(values[n])))).Text;
        }

        [Fact]
        public void LostPasswordMailLinkResetsThePassword()
        {
            string gh = Unique(), mail = gh + "@mail.example";
            // The test user is inserted directly with an MD5 hash of a known password.
            Site.Exec("INSERT INTO ta02yhmc (fvyhgh, fvyhxm, fvyhmm, fvyhyx) VALUES (@p0, '找回', MD5('oldpass11'), @p1)", gh, mail);
            var c = new Client();
            Assert.Contains("请进入您的邮箱修改密码", Submit(c, c.Get("zlostpass.aspx"), "fvyhgh", gh, "fvyhyx", mail));
            string link = Regex.Match(Site.Mail(mail), "/zrepass1\\.aspx\\?([^\"]+)").Groups[1].Value;
            Reply page = c.Get("zrepass1.aspx", link);
            // A valid link shows the form with the repeat-password field.
            Assert.Contains("name=\"fvyhmm1\"", page.Text);
            Assert.Equal("成功重置密码", Submit(c, page, "fvyhmm", "newpass22", "fvyhmm1", "newpass22"));
            Assert.Contains("登录成功", new Client().Login(gh, "newpass22"));
            // After the reset, the old password must fail.
            Assert.Equal("密码或帐号错误!", new Client().Login(gh, "oldpass11"));
        }

        [Fact]
        public void LostPasswordOfAnAccountWithAnApostrophe()
        {
            // The work number starts with an apostrophe. The mail address uses the part after the
            // first two characters, so the address itself contains no apostrophe.
            string gh = "o'" + Unique(), mail = gh.Substring(2) + "@mail.example";
            Site.Exec("INSERT INTO ta02yhmc (fvyhgh, fvyhxm, fvyhmm, fvyhyx) VALUES (@p0, 'O''Brien', MD5('oldpass11'), @p1)", gh, mail);
            var c = new Client();
            Assert.Contains("请进入您的邮箱修改密码", Submit(c, c.Get("zlostpass.aspx"), "fvyhgh", gh, "fvyhyx", mail));
            string link = Regex.Match(Site.Mail(mail), "/zrepass1\\.aspx\\?([^\"]+)").Groups[1].Value;
            Assert.Equal("成功重置密码", Submit(c, c.Get("zrepass1.aspx", link), "fvyhmm", "newpass22", "fvyhmm1", "newpass22"));
            Assert.Contains("登录成功", new Client().Login(gh, "newpass22"));
        }

        [Fact]
        public void LostPasswordRefusesAnotherUsersMailAndExpiredLinks()
        {
            var c = new Client();
            Assert.Equal("帐号与邮箱不匹配,申请重置密码不成功!", Submit(c, c.Get("zlostpass.aspx"), "fvyhgh", "admin", "fvyhyx", "teacher@example.com"));
            // An expired link still returns 200, but without the password form.
            Reply page = c.Get("zrepass1.aspx", "fvyhgh=" + E("admin") + "&usertime=" + Past() + "&id=" + E("2"));
            Assert.Equal(200, page.Status);
            Assert.DoesNotContain("name=\"fvyhmm\"", page.Text);
        }

        [Fact]
        public void InvitationRegistersTheUserByMail()
        {
            // Registration is opened and review is turned off for this test. finally puts back the
            // seeded state, with registration closed and review on.
            Site.Exec("UPDATE ta01xtpz SET fbsfzc=b'1', fbsfsh=b'0' WHERE id=1");
            try
            {
                var inviter = new Client();
                inviter.Login("1001", "10011001");
                string invite = Regex.Match(inviter.Get("zyqbm.aspx").Text, "href=\"http://localhost/zreg1\\.aspx\\?(fvyqbm=\\w+)\"").Groups[1].Value;
                var c = new Client();
                Reply reg1 = c.Get("zreg1.aspx", invite);
                string gh = Unique(), mail = gh + "@mail.example";
                Assert.Contains("请进入您的邮箱确认您的注册", Submit(c, reg1, "fvyhgh", gh, "fvyhxm", "新同事", "fvyhdh", "13900000000", "fvyhyx", mail));
                string link = Regex.Match(Site.Mail(mail), "/zreg2\\.aspx\\?([^\"]+)").Groups[1].Value;
                Reply reg2 = c.Get("zreg2.aspx", link);
                Assert.Contains("value=\"新同事\"", reg2.Text);
                Assert.Equal("成功注册用户", Submit(c, reg2));
                // The registered user's first password is the last four characters of the work
                // number written twice.
                string last4 = gh.Substring(gh.Length - 4);
                Assert.Contains("登录成功", new Client().Login(gh, last4 + last4));
                // Reusing the invitation with the same work number is refused.
                Assert.Equal("已有相同工号!", Submit(c, reg1, "fvyhgh", gh, "fvyhxm", "新同事", "fvyhdh", "13900000000", "fvyhyx", "x" + mail));
            }
            finally { Site.Exec("UPDATE ta01xtpz SET fbsfzc=b'0', fbsfsh=b'1' WHERE id=1"); }
        }

        [Fact]
        public void RegistrationClosedReviewedAndExpired()
        {
            // Seed settings: registration off, review on.
            var c = new Client();
            string gh = Unique(), mail = gh + "@mail.example", last4 = gh.Substring(gh.Length - 4);
            // fvyqbm is an encrypted invitation code holding a time one day ahead.
            string fields = "fvyhgh=" + gh + "&fvyhxm=rev&fvyhdh=13900000001&fvyhyx=" + mail
                + "&fvyqbm=" + E("1234A" + DateTime.Now.AddDays(1).ToString("yyyyMMddHHmmss") + "A3");
            Assert.Equal("注册模块已经关闭！", c.Ajax("zreg1", fields + "&tyzm=" + c.Captcha()));
            // With review on, zreg2 stores the user as waiting for approval, so the login below
            // must fail.
            Assert.Equal("成功注册用户,请等待管理员审核！", c.Ajax("zreg2", fields + "&tyzm=" + c.Captcha()));
            Assert.Equal("密码或帐号错误!", new Client().Login(gh, last4 + last4));
            // With an expired usertime, the page shows the expiry message and no captcha field.
            Reply page = c.Get("zreg2.aspx", "fvyhgh=" + E(gh) + "&fvyhxm=" + E("rev") + "&usertime=" + Past());
            Assert.Contains("链接无效或已经过期", page.Text);
            Assert.DoesNotContain("name=\"tyzm\"", page.Text);
        }

        [Fact]
        public void RegistrationOfANameWithAnApostrophe()
        {
            // Seed settings: registration off, review on.
            var c = new Client();
            string gh = "o'" + Unique(), mail = gh.Substring(2) + "@mail.example";
            string fields = "fvyhgh=" + Uri.EscapeDataString(gh) + "&fvyhxm=" + Uri.EscapeDataString("O'Brien") + "&fvyhdh=13900000002&fvyhyx=" + mail
                + "&fvyqbm=" + E("1235A" + DateTime.Now.AddDays(1).ToString("yyyyMMddHHmmss") + "A3");
            Assert.Equal("注册模块已经关闭！", c.Ajax("zreg1", fields + "&tyzm=" + c.Captcha()));
            Assert.Equal("成功注册用户,请等待管理员审核！", c.Ajax("zreg2", fields + "&tyzm=" + c.Captcha()));
            Assert.Equal("O'Brien", Site.Scalar("select fvyhxm from ta02yhmc where fvyhgh=@p0", gh));
        }

        [Fact]
        public void LogoutEndsTheSessionAndClearsRememberMe()
        {
            var c = new Client();
            c.Login("admin", "adminadmin", auto: true);
            // The encrypted logout action is read from the week page's LOGOUTACT script variable.
            string logout = Regex.Match(c.Get("ebzkb.aspx").Text, "LOGOUTACT = \"(\\w+)\"").Groups[1].Value;
            Assert.Equal("成功退出登录!", c.Request("beduajax.aspx", "act=" + logout).Text);
            // Logout must remove the remember-me work-number and password cookies. After that,
            // ebzkb.aspx again redirects to Zerror.aspx?bz=1.
            Assert.False(c.Cookies.ContainsKey("qyytxgh") || c.Cookies.ContainsKey("qyytxmm"));
            Assert.Contains("Zerror.aspx?bz=1", c.Get("ebzkb.aspx").Location);
        }
    }
}
