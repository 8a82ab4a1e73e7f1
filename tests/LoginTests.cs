/*
 * Checks the login flow: the captcha, wrong passwords, remember-me cookies, the referer check on
 * beduajax, and the redirect for pages that need a login.
 */
using Xunit;

namespace Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginThroughTheCaptcha()
        {
            var c = new Client();
            c.Captcha();
            // A wrong captcha is rejected before the account and password are checked.
            Assert.Equal("验证码错误!", c.Ajax("checklogin", "fvyhgh=admin&fvyhmm=adminadmin&tyzm=wrong&auto=false"));
            Assert.Equal("密码或帐号错误!", c.Login("admin", "wrongpass"));
            Assert.Equal("管理员  登录成功!", c.Login("admin", "adminadmin"));
            Assert.Contains("当周计划", c.Get("ebzkb.aspx").Text);
        }

        /// <summary>
        /// A captcha serves one attempt even when that attempt fails. Reusing the same code returns
        /// the Session captcha message, and a fresh Login succeeds.
        /// </summary>
        [Fact]
        public void ACaptchaServesOneAttempt()
        {
            var c = new Client();
            string code = c.Captcha();
            Assert.Equal("密码或帐号错误!", c.Ajax("checklogin", "fvyhgh=admin&fvyhmm=wrongpass&tyzm=" + code + "&auto=false"));
            Assert.Equal("服务器无法支持Session验证码", c.Ajax("checklogin", "fvyhgh=admin&fvyhmm=adminadmin&tyzm=" + code + "&auto=false"));
            Assert.Equal("管理员  登录成功!", c.Login("admin", "adminadmin"));
        }

        [Fact]
        public void RememberMeCookiesLogInAgainOnIndex()
        {
            var first = new Client();
            Assert.Contains("登录成功", first.Login("admin", "adminadmin", auto: true));
            var again = new Client();
            // A new client with no session gets only the three remember-me cookies. index.aspx
            // must log it in again and redirect to ebzkb.aspx.
            foreach (string name in new[] { "qyytxauto", "qyytxgh", "qyytxmm" }) again.Cookies[name] = first.Cookies[name];
            Reply index = again.Get("index.aspx");
            Assert.Equal(302, index.Status);
            Assert.EndsWith("ebzkb.aspx", index.Location);
            Assert.Contains("当周计划", again.Get("ebzkb.aspx").Text);
        }

        [Fact]
        public void AjaxWithoutRefererIsRefused()
        {
            var c = new Client();
            string act = TALRIMEX.TALDARIO_PUBLIC.EncryptStr("checklogin");
            // A request with no referer is refused before the encrypted action runs.
            Assert.Equal("B不允许从非本站页面进行提交HTTP_REFERER", c.Request("beduajax.aspx", "act=" + act, referer: null).Text);
        }

        [Fact]
        public void PageThatNeedsLoginRedirectsToZerror()
        {
            Reply r = new Client().Get("ebzkb.aspx");
            Assert.Equal(302, r.Status);
            Assert.Contains("Zerror.aspx?bz=1", r.Location);
        }

        /// <summary>
        /// While Site.Host.Open(false) is in effect, index.aspx redirects to Zerror.aspx?bz=500.
        /// That page, given the same query, shows the message checked below.
        /// </summary>
        [Fact]
        public void WithoutTheConnectionIndexEndsOnTheTrialMessage()
        {
            Site.Host.Open(false);
            try
            {
                var c = new Client();
                Reply r = c.Get("index.aspx");
                Assert.Contains("Zerror.aspx?bz=500", r.Location);
                string query = r.Location.Substring(r.Location.IndexOf('?') + 1);
                Assert.Contains("请购买正式版", c.Get("Zerror.aspx", query).Text);
            }
            finally { Site.Host.Open(true); }
        }
    }
}
