/*
 * Drives the object manager's pages through a logged-in HTTP client and checks both the returned
 * HTML and the database rows behind it. Helpers insert users and objects straight into the tables,
 * log in, and build slot query strings and dates for next week, so every test begins with fresh
 * rows of its own. Grid cells are found by matching the exact markup of a cell, then checked by
 * CSS class and text. Some tests run two clients on threads at once, to check that one request's
 * object never leaks into another's page or export.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The object manager's pages: fjhb2/fjhb0 (plan adjustment), fpljy (batch disabling), fdxsz (object settings).</summary>
    public class ManagerPagesTests
    {
        /// <summary>
        /// Counter appended to generated work numbers so that two users made in the same
        /// millisecond still differ.
        /// </summary>
        static int seq;

        /// <summary>A type-1 user with a unique work number; the password is the work number twice.</summary>
        static string User(string name, out int id)
        {
            // Time of day to the millisecond plus the counter; the password sent at login is this
            // value written twice, hashed by the insert's md5.
            string gh = "m5" + DateTime.Now.ToString("HHmmssfff") + (seq++);
            Site.Exec("insert into ta02yhmc values (NULL, @p0, @p1, md5(@p2), '', @p3, '', '无', '', 1, 2, 1)", gh, name, gh + gh, gh + "@mail.example");
            // Reads the id back through the unique work number, because the insert passes NULL for
            // the id column.
            id = Convert.ToInt32(Site.Scalar("select id from ta02yhmc where fvyhgh=@p0", gh));
            return gh;
        }

        static Client Manager(out int managerId)
        {
            // The counter is read here before User increments it, so the display name only loosely
            // tracks the work number.
            string gh = User("管理者" + seq, out managerId);
            var c = new Client();
            Assert.Contains("登录成功", c.Login(gh, gh + gh));
            return c;
        }

        /// <summary>
        /// Inserts an object owned by manager with the given capacity and three slot labels; as the
        /// settings test reads back, its week count column starts at 4.
        /// </summary>
        static int Object(int manager, int capacity)
        {
            // Ticks keep names apart, so the id lookup by name finds exactly this row.
            string name = "对象" + DateTime.Now.Ticks;
            Site.Exec("insert into tb04dxmc values (NULL, @p0, '', 5, @p1, @p2, 0, 1, 0, 4, '第1-2节|第3-4节|第5-6节')", name, manager, capacity);
            return Convert.ToInt32(Site.Scalar("select id from tb04dxmc where fvdxmc=@p0", name));
        }

        /// <summary>yyyyMMdd of a day in next week (0 = Monday): always after today and inside the shown window.</summary>
        static string NextWeek(int day)
        {
            DateTime today = DateTime.Today;
            // ((DayOfWeek + 6) % 7) is days since Monday: on a Wednesday (3) it is 2 and on a
            // Sunday (0) it is 6, so subtracting it reaches this week's Monday, +7 moves to next
            // Monday, and +day picks the weekday.
            return today.AddDays(-(((int)today.DayOfWeek + 6) % 7) + 7 + day).ToString("yyyyMMdd");
        }

        /// <summary>The class and text of one grid cell.</summary>
        static string[] Cell(string html, string date, int slot)
        {
            // The pattern mirrors the grid markup exactly, including the space before '=' in
            // title; the lazy group stops at the first closing td, so the text is one cell's
            // content.
            Match m = Regex.Match(html, "<td class='([^']*)' week='\\d' class_no='" + slot + "'\\s+title ='" + date + "'>(.*?)</td>");
            Assert.True(m.Success, "no cell " + date + "/" + slot);
            return new[] { m.Groups[1].Value, m.Groups[2].Value };
        }

        static string Slot(int obj, string date, int slot)
        {
            // Query string naming object, date and slot index, shared by the assign, delete and
            // book acts.
            return "fidxid=" + obj + "&fvrqbm=" + date + "&fijcxh=" + slot;
        }

        [Fact]
        public void AssigningAUserShowsTheNameInTheCell()
        {
            int me, teacher;
            Client c = Manager(out me);
            User("指定教师", out teacher);
            int obj = Object(me, 5);
            string day = NextWeek(2);
            // The assignment dropdown on fjhb2.aspx must offer the newly made user before the act
            // is tried.
            Assert.Contains("<option value =\"" + teacher + "\"", c.Get("fjhb2.aspx", "dxid=" + obj).Text);
            // Takes 2 of the 5 places; the cell then shows the name with the count and class
            // jshas1_use, while a capacity-1 slot that is full shows jshas_use.
            Assert.Equal("成功指定!", c.Ajax("fjhb0zdjs", Slot(obj, day, 1) + "&firyid=" + teacher + "&fidxsl=2"));
            string[] cell = Cell(c.Get("fjhb2.aspx", "dxid=" + obj).Text, day, 1);
            Assert.Equal(new[] { "jshas1_use", "指定教师(2)" }, cell);
        }

        [Fact]
        public void CapacityOneSlotTakesOneBookingAndDeletingEmptiesIt()
        {
            int me, teacher;
            Client c = Manager(out me);
            User("单间教师", out teacher);
            int obj = Object(me, 1);
            string day = NextWeek(3), slot = Slot(obj, day, 0) + "&fidxsl=1";
            Assert.Equal("成功指定!", c.Ajax("fjhb0zdjs", slot + "&firyid=" + teacher));
            // With capacity 1 already taken, a second assignment is refused even for the object's
            // own manager.
            Assert.Equal("本节已经有教师预约！", c.Ajax("fjhb0zdjs", slot + "&firyid=" + me));
            Assert.Equal(new[] { "jshas_use", "单间教师" }, Cell(c.Get("fjhb0.aspx", "dxid=" + obj).Text, day, 0));
            Assert.Equal("成功删除预约!", c.Ajax("fjhb0dele", Slot(obj, day, 0)));
            Assert.Equal(new[] { "jsuse", "" }, Cell(c.Get("fjhb0.aspx", "dxid=" + obj).Text, day, 0));
            // Deleting again fails because the slot no longer holds a booking.
            Assert.Equal("删除预约失败！", c.Ajax("fjhb0dele", Slot(obj, day, 0)));
        }

        /// <summary>The value a fpljy.aspx checkbox carries: 0 when unticked, else the record id.</summary>
        static string BoxValue(string html, string attr)
        {
            // The attribute must follow the id after whitespace; with no match Groups[1].Value is
            // empty rather than null.
            return Regex.Match(html, "<input type=\"checkbox\" id=\"[^\"]*\"\\s+" + attr + "[^>]*value=\"(\\d+)\"").Groups[1].Value;
        }

        [Fact]
        public void WeekendAndSlotBoxesDisableAndFreeTheirCells()
        {
            int me;
            Client c = Manager(out me);
            int obj = Object(me, 1);
            string sat = NextWeek(5), tue = NextWeek(1);
            string page = c.Get("fpljy.aspx", "dxid=" + obj).Text;
            // Saturday's box (week 6) starts unticked, so its value is 0.
            Assert.Equal("0", BoxValue(page, "attrweek=\"6\""));
            // value=0 asks the act to set a block; sending a record id later releases it.
            Assert.Equal("成功设置批量禁用!", c.Ajax("fpljyedit1", "value=0&fidxid=" + obj + "&week=6"));
            Assert.Equal("成功设置批量禁用!", c.Ajax("fpljyedit2", "value=0&fidxid=" + obj + "&jc=2"));
            // The log row written last comes from the slot call, so it names the object and slot
            // 2.
            Assert.Equal("成功设置批量禁用：" + obj + "--2", Site.Scalar("select ftcznr from ta03rzjl where firyid=@p0 order by id desc limit 1", me));
            string grid = c.Get("fjhb0.aspx", "dxid=" + obj).Text;
            // Saturday is blocked while Sunday stays free, and only slot 2 on Tuesday is blocked,
            // so the blocks hit exactly their weekday and slot.
            Assert.Equal("jsno_use", Cell(grid, sat, 0)[0]);
            Assert.Equal("jsuse", Cell(grid, NextWeek(6), 0)[0]);
            Assert.Equal("jsno_use", Cell(grid, tue, 2)[0]);
            Assert.Equal("jsuse", Cell(grid, tue, 1)[0]);

            // Reloads so that the boxes now carry the ids of the records just made.
            page = c.Get("fpljy.aspx", "dxid=" + obj).Text;
            string week = BoxValue(page, "attrweek=\"6\""), jc = BoxValue(page, "attrjc=\"2\"");
            // The ticked Saturday box carries its record id, the value that the release calls
            // below send back.
            Assert.Contains("checked=\"checked\"  value=\"" + week + "\"", page);
            Assert.Equal("成功解除批量禁用!", c.Ajax("fpljyedit1", "value=" + week + "&fidxid=" + obj + "&week=6"));
            Assert.Equal("成功解除批量禁用!", c.Ajax("fpljyedit2", "value=" + jc + "&fidxid=" + obj + "&jc=2"));
            grid = c.Get("fjhb0.aspx", "dxid=" + obj).Text;
            Assert.Equal("jsuse", Cell(grid, sat, 0)[0]);
            Assert.Equal("jsuse", Cell(grid, tue, 2)[0]);
            // The same record cannot be released twice.
            Assert.Equal("解除批量禁用失败！", c.Ajax("fpljyedit1", "value=" + week + "&fidxid=" + obj + "&week=6"));
        }

        [Fact]
        public void TwoLabsLoadedAtOnceKeepTheirOwnSlotBoxes()
        {
            int m1, m2;
            Client c1 = Manager(out m1), c2 = Manager(out m2);
            int o1 = Object(m1, 1), o2 = Object(m2, 1);
            // Gives the second object one slot label, so its page shows one slot box against the
            // first object's three.
            Site.Exec("update tb04dxmc set ftjcsz='全天' where id=@p0", o2);
            // Ten rounds of overlapping loads raise the chance that both requests run at the same
            // moment.
            for (int i = 0; i < 10; i++)
            {
                string p1 = null;
                var t = new System.Threading.Thread(() => p1 = c1.Get("fpljy.aspx", "dxid=" + o1).Text);
                t.Start();
                string p2 = c2.Get("fpljy.aspx", "dxid=" + o2).Text;
                t.Join();
                Assert.Equal(3, Regex.Matches(p1, "class=\"flat jsjc\"").Count);
                Assert.Single(Regex.Matches(p2, "class=\"flat jsjc\""));
            }
        }

        /// <summary>
        /// yyyyMMdd becomes yyyyAMMAdd, the form the range act takes for its start and end dates.
        /// </summary>
        static string Dash(string yyyyMMdd) { return yyyyMMdd.Substring(0, 4) + "A" + yyyyMMdd.Substring(4, 2) + "A" + yyyyMMdd.Substring(6); }

        [Fact]
        public void DateRangeCoversItsDaysMovesWhenEditedAndFreesWhenDeleted()
        {
            int me;
            Client c = Manager(out me);
            int obj = Object(me, 1);
            string mon = NextWeek(0), tue = NextWeek(1), wed = NextWeek(2), thu = NextWeek(3);
            // id=0 creates a new range from Monday to Tuesday.
            Assert.Equal("成功设置批量日期段禁用!", c.Ajax("fpljyedit0", "id=0&fvjyks=" + Dash(mon) + "&fvjyjs=" + Dash(tue) + "&fidxid=" + obj));
            // Reads the new range's id from the listing row; the pattern needs the first numbered
            // row and CRLF line breaks, which holds because the object is fresh.
            string id = Regex.Match(c.Get("fpljy.aspx", "dxid=" + obj).Text, "<td >1</td><td >(\\d+)</td>\r\n<td >" + mon + "</td>\r\n<td >" + tue + "</td>").Groups[1].Value;
            Assert.NotEqual("", id);
            string grid = c.Get("fjhb0.aspx", "dxid=" + obj).Text;
            Assert.Equal("jsno_use", Cell(grid, mon, 1)[0]);
            Assert.Equal("jsno_use", Cell(grid, tue, 2)[0]);
            Assert.Equal("jsuse", Cell(grid, wed, 0)[0]);

            // Editing the same id moves the range to Wednesday and Thursday rather than adding a
            // second one.
            Assert.Equal("成功修改批量日期段禁用", c.Ajax("fpljyedit0", "id=" + id + "&fvjyks=" + Dash(wed) + "&fvjyjs=" + Dash(thu) + "&fidxid=" + obj));
            // Inserting at 6 before 4 keeps the first index valid, so yyyyMMdd becomes yyyy-MM-dd;
            // the get act answers start and end joined by '|'.
            Assert.Equal(wed.Insert(6, "-").Insert(4, "-") + "|" + thu.Insert(6, "-").Insert(4, "-"), c.Ajax("fpljyget", "id=" + id));
            grid = c.Get("fjhb0.aspx", "dxid=" + obj).Text;
            Assert.Equal("jsuse", Cell(grid, mon, 1)[0]);
            Assert.Equal("jsno_use", Cell(grid, thu, 1)[0]);

            // After the range is deleted, Thursday's cell is free again.
            Assert.Equal("成功删除时间段禁用!", c.Ajax("fpljydele", "id=" + id));
            Assert.Equal("jsuse", Cell(c.Get("fjhb0.aspx", "dxid=" + obj).Text, thu, 1)[0]);
        }

        [Fact]
        public void EditingWeeksAndSlotLabelsChangesTheGridRows()
        {
            int me;
            Client c = Manager(out me);
            int obj = Object(me, 1);
            // Rows equal weeks times slot labels: the object starts with 4 weeks and 3 labels, so
            // 12 rows.
            Assert.Equal(12, Regex.Matches(c.Get("fjhb0.aspx", "dxid=" + obj).Text, "<tr week_no=").Count);
            // The settings list shows objects of the logged-in manager only, so the new id must
            // appear.
            Assert.Contains("<td >" + obj + "</td>", c.Get("fdxsz.aspx").Text);
            // As the view encodes | - : ( ) for fdxszedit.
            string labels = "上午MvbZKHGM8MvbXMHGM00MvbNHXGM12MvbXMHGM00MvbYKHGMMvbNFGXM下午";
            // Sets 3 weeks and two labels, so the grid drops to 3 × 2 = 6 rows; fvdxmc=x renames
            // the object.
            Assert.Equal("成功修改预约对象", c.Ajax("fdxszedit", "id=" + obj + "&fidxsl=1&fipbxm=0&fixdsc=1&fixszs=3&ftjcsz=" + Uri.EscapeDataString(labels) + "&fvdxmc=x"));
            // The get act ends with capacity, two flags, weeks and the labels joined by '|', which
            // shows how the encoded labels were stored.
            Assert.EndsWith(",1,0,1,3,上午(8:00-12:00)|下午", c.Ajax("fdxszget", "id=" + obj));
            string grid = c.Get("fjhb0.aspx", "dxid=" + obj).Text;
            Assert.Equal(6, Regex.Matches(grid, "<tr week_no=").Count);
            Assert.Contains("<td  >上午(8:00-12:00)</td>", grid);
        }

        [Fact]
        public void MarkupInStoredNamesIsShownAsText()
        {
            int me;
            string gh = User("<u>管理者</u>", out me);
            var c = new Client();
            Assert.Contains("登录成功", c.Login(gh, gh + gh));
            int obj = Object(me, 1);
            // Puts tags into the object's name and description directly in the database, past any
            // input form.
            Site.Exec("update tb04dxmc set fvdxmc=@p0, fvdxsm=@p1 where id=@p2", "<b>对象" + obj + "</b>", "<i>说明</i>", obj);
            string list = c.Get("fdxsz.aspx").Text, week = c.Get("ebzkb.aspx").Text;
            // Restores plain names before asserting, so a failed assertion does not leave markup
            // in shared listings.
            Site.Exec("update tb04dxmc set fvdxmc=@p0 where id=@p1; update ta02yhmc set fvyhxm='管理者' where id=@p2", "对象" + obj, obj, me);
            // Stored tags must come back HTML-encoded on both the settings list and the weekly
            // view.
            Assert.Contains("<td >&lt;b&gt;对象" + obj + "&lt;/b&gt;</td>", list);
            Assert.Contains("<td >&lt;i&gt;说明&lt;/i&gt;</td>", list);
            Assert.Contains(">&lt;b&gt;对象" + obj + "&lt;/b&gt;</h4>", week);
            Assert.Contains("&lt;u&gt;管理者&lt;/u&gt;： ", week);
        }

        [Fact]
        public void SlotLabelsTakeAnApostrophe()
        {
            int me;
            Client c = Manager(out me);
            int obj = Object(me, 1);
            // The apostrophe travels in the label text and must be stored as sent.
            Assert.Equal("成功修改预约对象", c.Ajax("fdxszedit", "id=" + obj + "&fidxsl=1&fipbxm=0&fixdsc=1&fixszs=3&ftjcsz=" + Uri.EscapeDataString("1 o'clockMvbNFGXM下午") + "&fvdxmc=x"));
            Assert.EndsWith(",1 o'clock|下午", c.Ajax("fdxszget", "id=" + obj));
        }

        [Fact]
        public void ManagerCannotChangeAnotherManagersObject()
        {
            int me, other;
            Client c = Manager(out me);
            User("别的管理者", out other);
            int obj = Object(other, 1);
            // Another manager's object must not appear in this manager's settings list.
            Assert.DoesNotContain("<td >" + obj + "</td>", c.Get("fdxsz.aspx").Text);
            Assert.Equal("修改预约对象失败", c.Ajax("fdxszedit", "id=" + obj + "&fidxsl=1&fipbxm=0&fixdsc=1&fixszs=1&ftjcsz=A&fvdxmc=x"));
            // The week count keeps its starting value of 4, so the refused edit changed nothing.
            Assert.Equal(4, Convert.ToInt32(Site.Scalar("select fixszs from tb04dxmc where id=@p0", obj)));
        }

        [Fact]
        public void ExportButtonsAnswerWithWorkbooks()
        {
            int me;
            Client c = Manager(out me);
            int obj = Object(me, 5);
            // A booking gives the exports at least one row of data.
            Assert.Equal("成功指定!", c.Ajax("fjhb0zdjs", Slot(obj, NextWeek(0), 0) + "&firyid=" + me + "&fidxsl=5"));
            foreach (var r in new[] { c.PostBack("fjhb2.aspx", "dxid=" + obj, "Button1"), c.PostBack("fjhb2.aspx", "dxid=" + obj, "Button2"), c.PostBack("fdxsz.aspx", "", "Button1") })
            {
                Assert.Equal(200, r.Status);
                Assert.StartsWith("application/vnd.ms-excel", r.ContentType);
                // Besides the status and content type, the body must start with a fixed signature,
                // so an HTML page labelled as a spreadsheet would fail.
                Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, new[] { r.Body[0], r.Body[1], r.Body[2], r.Body[3] });
            }
        }

        [Fact]
        public void ExportListsItsOwnObjectWhileAnotherObjectLoads()
        {
            int me, you;
            Client c = Manager(out me), other = Manager(out you);
            int obj = Object(me, 1), next = Object(you, 1);
            // The other object gets one week and two labels unlike the first, so a mixed-up export
            // would show the wrong label.
            Site.Exec("update tb04dxmc set fixszs=1, ftjcsz='上午|下午' where id=@p0", next);
            Assert.Equal("成功指定!", c.Ajax("fjhb0zdjs", Slot(obj, NextWeek(0), 2) + "&firyid=" + me + "&fidxsl=1"));
            Reply r = null;
            var export = new System.Threading.Thread(() => r = c.PostBack("fjhb2.aspx", "dxid=" + obj, "Button1"));
            export.Start();
            while (export.IsAlive) other.Get("fjhb2.aspx", "dxid=" + next);
            export.Join();
            // Row 2 is the first data row: column 1 holds the date and column 3 the slot label.
            var row = new NPOI.HSSF.UserModel.HSSFWorkbook(new System.IO.MemoryStream(r.Body)).GetSheetAt(0).GetRow(2);
            Assert.Equal(NextWeek(0), row.GetCell(1).StringCellValue);
            // Slot index 2 maps to the exported object's third label, not to any of the other
            // object's labels.
            Assert.Equal("第5-6节", row.GetCell(3).StringCellValue);
        }

        [Fact]
        public void AdministratorIsSentAwayFromFpljy()
        {
            var c = new Client();
            Assert.Contains("登录成功", c.Login("admin", "adminadmin"));
            Reply r = c.Get("fpljy.aspx");
            Assert.Equal(302, r.Status);
            // The administrator is redirected to the error page rather than shown the
            // batch-disabling page.
            Assert.Contains("Zerror.aspx?bz=2", r.Location);
        }
    }
}
