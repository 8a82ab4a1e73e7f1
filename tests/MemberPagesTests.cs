/*
 * Exercises the pages of an ordinary signed-in member: the weekly plan, password and contact
 * edits, booking on single- and multi-place objects, a manager opening and closing cells, and
 * spreadsheet exports. Users and objects are inserted straight into the database with a time-based
 * tag, then each client logs in and calls page acts through Ajax or a postback. Cell state is read
 * back by matching the class of a grid cell in the returned HTML. Export tests open the returned
 * bytes with NPOI and check rows and cells, including while another object's page loads at the
 * same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Tests
{
    public class MemberPagesTests
    {
        static int seq;
        /// <summary>
        /// Seconds-resolution time plus a counter keeps tags unique within one run.
        /// </summary>
        static string Tag() { return "m" + DateTime.Now.ToString("HHmmss") + (seq++); }

        /// <summary>A type-1 user whose password is its work number + "pass"; returns its id.</summary>
        static string User(string gh, string dh = "")
        {
            // Stores the same md5 that login checks, so the password is the tag plus "pass".
            Site.Exec("insert into ta02yhmc (fvyhgh, fvyhxm, fvyhmm, fvyhdh) values (@p0, @p1, @p2, @p3)", gh, "用户" + gh, TALRIMEX.TALDARIO_PUBLIC.GetMd5Str(gh + "pass"), dh);
            return Convert.ToString(Site.Scalar("select id from ta02yhmc where fvyhgh=@p0", gh));
        }

        static Client LogIn(string gh, string pw = null)
        {
            var c = new Client();
            // Passing pw only matters after a password change; otherwise the default from User
            // applies.
            Assert.Contains("登录成功", c.Login(gh, pw ?? gh + "pass"));
            return c;
        }

        /// <summary>An object managed by managerId; returns its id.</summary>
        static string Room(string name, string managerId, int capacity)
        {
            // Ten weeks and three labels, so the grid and exports span 10 × 3 = 30 slot rows.
            Site.Exec("insert into tb04dxmc (fvdxmc, fiplsx, figlid, fidxsl, fixdsc, fixszs, ftjcsz) values (@p0, 2, @p1, @p2, 1, 10, '第1-2节|第3-4节|第5-6节')", name, managerId, capacity);
            return Convert.ToString(Site.Scalar("select id from tb04dxmc where fvdxmc=@p0", name));
        }

        /// <summary>
        /// Offset from today, not from next week, so a test can pick today or a day further ahead.
        /// </summary>
        static string Day(int fromToday) { return DateTime.Today.AddDays(fromToday).ToString("yyyyMMdd"); }

        static string Slot(string room, string day, int slot) { return "fidxid=" + room + "&fvrqbm=" + day + "&fijcxh=" + slot; }

        /// <summary>The class of a grid cell on a page as the client sees it.</summary>
        static string Cell(Client c, string page, string room, string day, int slot)
        {
            string html = c.Get(page, "dxid=" + room).Text;
            // Returns an empty string when no cell matches, so a missing cell fails the caller's
            // equality check instead of throwing.
            return Regex.Match(html, "<td class='(\\w+)' week='\\d' class_no='" + slot + "'\\s+title ='" + day + "'>").Groups[1].Value;
        }

        [Fact]
        public void WeekPlanShowsTodaysBookingUnderItsObjectAndTheNotice()
        {
            string gh = Tag(), uid = User(gh), room = "周计划" + gh;
            string rid = Room(room, uid, 1);
            var c = LogIn(gh);
            Assert.Equal("成功预约!", c.Ajax("fjhb1yhyy", Slot(rid, Day(0), 1) + "&fidxsl=1"));
            // The notice lives in a single shared configuration row, so its old value is saved and
            // put back in finally.
            string old = Convert.ToString(Site.Scalar("select fntzxx from ta01xtpz where id=1"));
            Site.Exec("update ta01xtpz set fntzxx=@p0 where id=1", "通知" + gh);
            try
            {
                string html = c.Get("ebzkb.aspx").Text;
                Assert.Contains("用户" + gh + "： 通知" + gh, html);
                // Cuts the HTML from the room's heading to the end of its table, so the booking
                // must appear under this object and not another.
                string table = html.Substring(html.IndexOf(room + "</h4>"));
                table = table.Substring(0, table.IndexOf("</table"));
                Assert.Matches("title ='" + Day(0) + "'><font[^>]*>用户" + gh + "</font>", table);
            }
            finally { Site.Exec("update ta01xtpz set fntzxx=@p0 where id=1", old); }
        }

        [Fact]
        public void PasswordChangeNeedsTheOldPassword()
        {
            string gh = Tag();
            User(gh);
            var c = LogIn(gh);
            Assert.Contains("checkSubmit", c.Get("zmmxg.aspx").Text);
            Assert.Equal("原密码错误", c.Ajax("zmmxg", "oldpass=wrongpass&newpass1=newpass99&newpass2=newpass99"));
            Assert.Equal("成功修改密码", c.Ajax("zmmxg", "oldpass=" + gh + "pass&newpass1=newpass99&newpass2=newpass99"));
            // After the change the old password is refused at login.
            Assert.Equal("密码或帐号错误!", new Client().Login(gh, gh + "pass"));
            LogIn(gh, "newpass99");
        }

        [Fact]
        public void ContactDetailsChangeAndAPhoneInUseIsReported()
        {
            string gh = Tag(), other = Tag();
            // The phone numbers reuse the tag without its leading letter, so they are unique in
            // each run.
            User(gh, "139" + gh.Substring(1));
            User(other, "138" + other.Substring(1));
            var c = LogIn(gh);
            Assert.Contains("value=\"139" + gh.Substring(1) + "\"", c.Get("zzlxg.aspx").Text);
            Assert.Equal("此电话已经存在!", c.Ajax("zzlxgfvyhdh", "fvyhdh=138" + other.Substring(1)));
            // A user's own current phone counts as available.
            Assert.Equal("此电话可用", c.Ajax("zzlxgfvyhdh", "fvyhdh=139" + gh.Substring(1)));
            Assert.Equal("成功修改资料", c.Ajax("zzlxg", "fvyhdh=13700000000&fvyhyx=" + gh + "@mail.example"));
            string page = c.Get("zzlxg.aspx").Text;
            Assert.Contains("value=\"13700000000\"", page);
            Assert.Contains("value=\"" + gh + "@mail.example\"", page);
            // Once saved, the e-mail is reported taken to a different user.
            Assert.Equal("此邮箱已经存在!", LogIn(other).Ajax("zzlxgfvyhyx", "fvyhyx=" + gh + "@mail.example"));
        }

        [Fact]
        public void ContactDetailsTakeAMailWithAnApostrophe()
        {
            string gh = Tag(), mail = "o'brien." + gh + "@mail.example";
            User(gh);
            var c = LogIn(gh);
            Assert.Equal("此邮箱可用", c.Ajax("zzlxgfvyhyx", "fvyhyx=" + Uri.EscapeDataString(mail)));
            Assert.Equal("成功修改资料", c.Ajax("zzlxg", "fvyhdh=13600000000&fvyhyx=" + Uri.EscapeDataString(mail)));
            // The stored address equals the sent one, apostrophe included.
            Assert.Equal(mail, Site.Scalar("select fvyhyx from ta02yhmc where fvyhgh=@p0", gh));
        }

        [Fact]
        public void Fjhb1BookingIsMineTakenForOthersAndCancelFreesIt()
        {
            string a = Tag(), b = Tag();
            string aid = User(a);
            User(b);
            string rid = Room("单人" + a, aid, 1), day = Day(8);
            Client ca = LogIn(a), cb = LogIn(b);
            Assert.Equal("jsuse", Cell(ca, "fjhb1.aspx", rid, day, 2));
            Assert.Equal("成功预约!", ca.Ajax("fjhb1yhyy", Slot(rid, day, 2) + "&fidxsl=1"));
            // The booker sees the cell as jsmy; another user sees the same booked cell as
            // jshas_use.
            Assert.Equal("jsmy", Cell(ca, "fjhb1.aspx", rid, day, 2));
            Assert.Equal("本节已经有教师预约！", cb.Ajax("fjhb1yhyy", Slot(rid, day, 2) + "&fidxsl=1"));
            Assert.Equal("jshas_use", Cell(cb, "fjhb1.aspx", rid, day, 2));
            // Only the booker can cancel; the other user's attempt fails and leaves the booking.
            Assert.Equal("取消预约失败！", cb.Ajax("fjhb1cxyh", Slot(rid, day, 2)));
            Assert.Equal("成功取消预约!", ca.Ajax("fjhb1cxyh", Slot(rid, day, 2)));
            Assert.Equal("jsuse", Cell(cb, "fjhb1.aspx", rid, day, 2));
            // Today's cell carries class jsred, unlike the free future cells.
            Assert.Equal("jsred", Cell(ca, "fjhb1.aspx", rid, Day(0), 2));
        }

        [Fact]
        public void Fjhb1ManagerClosesAndOpensACell()
        {
            string m = Tag(), u = Tag();
            string mid = User(m);
            User(u);
            string rid = Room("禁用" + m, mid, 1), day = Day(9);
            Client cm = LogIn(m), cu = LogIn(u);
            // The page script's manager flag is true only for the object's manager.
            Assert.Contains("mbgly: true", cm.Get("fjhb1.aspx", "dxid=" + rid).Text);
            Assert.Contains("mbgly: false", cu.Get("fjhb1.aspx", "dxid=" + rid).Text);
            Assert.Equal("成功设置单节禁用!", cm.Ajax("fjhb1djjy", Slot(rid, day, 0)));
            Assert.Equal("jsno_use", Cell(cu, "fjhb1.aspx", rid, day, 0));
            Assert.Equal("成功单节启用!", cm.Ajax("fjhb1djqy", Slot(rid, day, 0)));
            Assert.Equal("jsuse", Cell(cu, "fjhb1.aspx", rid, day, 0));
        }

        [Fact]
        public void Fjhb3UsersShareASlotUntilItIsFull()
        {
            string a = Tag(), b = Tag(), o = Tag();
            string aid = User(a);
            User(b);
            User(o);
            string rid = Room("多人" + a, aid, 3), day = Day(10);
            Client ca = LogIn(a), cb = LogIn(b), co = LogIn(o);
            // The answer is capacity|booked: 3 places, none taken.
            Assert.Equal("3|0", ca.Ajax("fjhb3getjs", Slot(rid, day, 1)));
            Assert.Equal("成功预约!", ca.Ajax("fjhb1yhyy", Slot(rid, day, 1) + "&fidxsl=2"));
            Assert.Equal("3|2", cb.Ajax("fjhb3getjs", Slot(rid, day, 1)));
            Assert.Equal("jsmy", Cell(ca, "fjhb3.aspx", rid, day, 1));
            // Two of three taken gives other users jshas1_use; at 3|3 they see jshas_use.
            Assert.Equal("jshas1_use", Cell(cb, "fjhb3.aspx", rid, day, 1));
            Assert.Equal("成功预约!", cb.Ajax("fjhb1yhyy", Slot(rid, day, 1) + "&fidxsl=1"));
            Assert.Equal("3|3", co.Ajax("fjhb3getjs", Slot(rid, day, 1)));
            Assert.Equal("jshas_use", Cell(co, "fjhb3.aspx", rid, day, 1));
            Assert.Equal("jsmy", Cell(cb, "fjhb3.aspx", rid, day, 1));
        }

        [Fact]
        public void Fjhb3BookingTheWholeObjectFillsTheSlot()
        {
            string a = Tag(), o = Tag();
            string aid = User(a);
            User(o);
            string rid = Room("整间" + a, aid, 3), day = Day(11);
            Client ca = LogIn(a), co = LogIn(o);
            Assert.Equal("成功预约!", ca.Ajax("fjhb1yhyy", Slot(rid, day, 0) + "&fidxsl=3"));
            // Booking all three places stores a count of 0 in the booking row, and the slot still
            // reports 3|3 as full.
            Assert.Equal("0", Convert.ToString(Site.Scalar("select fidxsl from tb06yyjh where fidxid=@p0", rid)));
            Assert.Equal("3|3", co.Ajax("fjhb3getjs", Slot(rid, day, 0)));
            Assert.Equal("jshas_use", Cell(co, "fjhb3.aspx", rid, day, 0));
        }

        [Fact]
        public void Fjhb1Button1ExportsTheWindowAsXls()
        {
            string a = Tag();
            string aid = User(a);
            string rid = Room("导出" + a, aid, 1), day = Day(12);
            Client c = LogIn(a);
            Assert.Equal("成功预约!", c.Ajax("fjhb1yhyy", Slot(rid, day, 1) + "&fidxsl=1"));
            Reply r = c.PostBack("fjhb1.aspx", "dxid=" + rid, "Button1");
            Assert.Equal("application/vnd.ms-excel", r.ContentType.Split(';')[0]);
            // The file ends with its own last sector, not with zeros of unused stream capacity.
            Assert.NotEqual(new byte[512], r.Body.Skip(r.Body.Length - 512).ToArray());
            var sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(new MemoryStream(r.Body)).GetSheetAt(0);
            Assert.Equal("预约系统导出" + a + "使用计划表", sheet.GetRow(0).GetCell(0).StringCellValue);
            // days counts from Monday of the current week; each week takes three rows starting at
            // row 2, and +1 picks slot 1.
            int days = (DateTime.Today.AddDays(12) - TALRIMEX.TALDARIO_PUBLIC.GetMondayDate().Date).Days;
            var row = sheet.GetRow(2 + days / 7 * 3 + 1);
            Assert.Equal("第3-4节", row.GetCell(1).StringCellValue);
            // The weekday picks the column: if today is Monday, days = 12 gives row 2 + 3 + 1 = 6
            // and column 2 + 5 = 7.
            Assert.Equal("用户" + a, row.GetCell(2 + days % 7).StringCellValue);
        }

        [Fact]
        public void Fjhb1AndFjhb3ExportsKeepTheirPeriodsWhileAnotherObjectLoads()
        {
            string a = Tag(), b = Tag();
            string aid = User(a);
            User(b);
            string rid = Room("并发" + a, aid, 1);
            // The second object has one week and two labels, so label rows mixed in from it would
            // break the count and order below.
            Site.Exec("insert into tb04dxmc (fvdxmc, fiplsx, figlid, fixszs, ftjcsz) values (@p0, 2, @p1, 1, '上午|下午')", "另一" + a, aid);
            string other = Convert.ToString(Site.Scalar("select id from tb04dxmc where fvdxmc=@p0", "另一" + a));
            Client ca = LogIn(a), cb = LogIn(b);
            foreach (string page in new[] { "fjhb1.aspx", "fjhb3.aspx" })
            {
                Reply r = null;
                var export = new System.Threading.Thread(() => r = ca.PostBack(page, "dxid=" + rid, "Button1"));
                export.Start();
                while (export.IsAlive) cb.Get(page, "dxid=" + other);
                export.Join();
                var sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(new MemoryStream(r.Body)).GetSheetAt(0);
                // 10 weeks × 3 labels of slot rows, with the rows counted from 2.
                Assert.Equal(2 + 10 * 3, sheet.LastRowNum);
                for (int i = 0; i < 10 * 3; i++)
                    Assert.Equal(new[] { "第1-2节", "第3-4节", "第5-6节" }[i % 3], sheet.GetRow(2 + i).GetCell(1).StringCellValue);
            }
        }

        [Fact]
        public void HistoryExportsOfAnObjectWithoutBookingsAreWorkbooks()
        {
            string a = Tag();
            string rid = Room("无预约" + a, User(a), 1);
            Client c = LogIn(a);
            // Button2 must answer with a workbook even when the object has no bookings.
            foreach (string page in new[] { "fjhb1.aspx", "fjhb3.aspx", "fjhb2.aspx" })
                Assert.Equal("application/vnd.ms-excel", c.PostBack(page, "dxid=" + rid, "Button2").ContentType.Split(';')[0]);
        }
    }
}
