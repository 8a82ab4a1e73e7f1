/*
 * Drives the administrator pages over HTTP through Client and checks their effects by querying the
 * database directly with Site.Scalar and Site.Exec. The pages covered are the booking-object list,
 * the user list with its .xls import and export, the system settings with their backups, and the
 * login log. Each test logs in afresh and builds names from a GUID fragment, so repeated runs
 * never collide with earlier data. Tests that change the shared ta01xtpz row 1 read the old values
 * first and write them back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Tests
{
    public class AdminPagesTests
    {
        /// <summary>
        /// This is the backup folder the pages write to. The fixed dump qhdeduwggl.sql and the BD_
        /// and AU_ files are all read back from here.
        /// </summary>
        static readonly string AppData = Path.Combine(Site.Root, "App_Data");

        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor runs before every test.
        /// CreateDirectory does nothing when a folder already exists.
        /// </summary>
        public AdminPagesTests()
        {
            // run.sh makes these in the web root; the test host's copy has them only if they were there
            Directory.CreateDirectory(Path.Combine(AppData, "temp"));
            Directory.CreateDirectory(Path.Combine(AppData, "myfiles"));
        }

        /// <summary>
        /// Asserting on the login reply here means a failed login stops the test at this point, not
        /// at some later page check.
        /// </summary>
        static Client Admin()
        {
            var c = new Client();
            Assert.Contains("登录成功", c.Login("admin", "adminadmin"));
            return c;
        }

        /// <summary>
        /// Percent-encodes a value for a query or form body, so Chinese text, apostrophes, &amp;
        /// and = reach the server intact.
        /// </summary>
        static string Q(string s) { return Uri.EscapeDataString(s); }

        static string Hidden(string html, string name)
        {
            // The pattern finds the input by name and then the value attribute inside the same
            // tag, since [^>]* cannot cross the tag's end. When nothing matches, Groups[1].Value
            // is empty and so is the result.
            return System.Web.HttpUtility.HtmlDecode(Regex.Match(html, "name=\"" + name + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
        }

        /// <summary>Posts the page's form back as multipart, with its hidden state from a GET and a file.</summary>
        static Reply Postback(Client c, string page, string button, string fileName, byte[] file)
        {
            // The GET is needed to get the current __VIEWSTATE and __EVENTVALIDATION, which
            // WebForms checks when the form is posted back.
            string html = c.Get(page).Text;
            // The random suffix keeps the boundary from appearing inside the file bytes.
            string b = "----test" + Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            Action<string> w = s => { byte[] x = Encoding.UTF8.GetBytes(s); body.Write(x, 0, x.Length); };
            // Sending the button's name with any value is what makes the page run that button's
            // click handler.
            var fields = new Dictionary<string, string> { { "__VIEWSTATE", Hidden(html, "__VIEWSTATE") }, { "__EVENTVALIDATION", Hidden(html, "__EVENTVALIDATION") }, { button, "x" } };
            foreach (var f in fields) w("--" + b + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            // The part name FileUpload1 matches the upload control declared for dyhgl.
            w("--" + b + "\r\nContent-Disposition: form-data; name=\"FileUpload1\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            body.Write(file, 0, file.Length);
            // The CRLF ends the file part, and the final boundary, with its trailing "--", closes
            // the body.
            w("\r\n");
            w("--" + b + "--\r\n");
            return c.Request(page, "", "POST", body.ToArray(), "multipart/form-data; boundary=" + b, "http://localhost/" + page);
        }

        /// <summary>
        /// Posting id=0 adds an object. Posting the same fields again must be refused as a
        /// duplicate, and the new object must appear on both the list page and the week page.
        /// </summary>
        [Fact]
        public void ObjectsAreAddedRefusedTwiceAndDeletedOnlyWithoutBookings()
        {
            var c = Admin();
            string name = "测试对象" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string add = "id=0&fvdxmc=" + Q(name) + "&figlid=3&fvdxsm=" + Q("说明") + "&fiplsx=1";
            Assert.Equal("成功添加预约对象", c.Ajax("ddxszedit", add));
            Assert.Contains(name, c.Get("ddxsz.aspx").Text);
            Assert.Contains(name, c.Get("ebzkb.aspx").Text);
            Assert.Equal("已有相同预约对象!", c.Ajax("ddxszedit", add));

            string id = Convert.ToString(Site.Scalar("select id from tb04dxmc where fvdxmc=@p0", name));
            // ddxszget replies with pipe-separated fields, ending with the figlid that was posted.
            Assert.Equal("1|" + name + "|说明|3", c.Ajax("ddxszget", "id=" + id));
            Site.Exec("insert into tb06yyjh values (NULL, @p0, 3, '20990101', 1, 0)", id);
            Assert.Equal("删除预约对象失败(可能是此预约对象有数据)!", c.Ajax("ddxszdele", "id=" + id));
            Site.Exec("delete from tb06yyjh where fidxid=@p0", id);
            Assert.Equal("成功删除预约对象!", c.Ajax("ddxszdele", "id=" + id));
            Assert.DoesNotContain(name, c.Get("ddxsz.aspx").Text);
        }

        /// <summary>
        /// Covers a user's whole life cycle: add, duplicate refusal, edit, lookup by work number,
        /// password reset and delete.
        /// </summary>
        [Fact]
        public void UsersAreAddedEditedFoundResetAndDeleted()
        {
            var c = Admin();
            string gh = "u" + Guid.NewGuid().ToString("N").Substring(0, 7);
            string user = "&fvyhgh=" + gh + "&fvyhdh=13900000000&fvyhyx=" + gh + "@mail.example&fvyhsm=" + Q("无") + "&fbsfky=true&fiyhlx=1";
            Assert.Equal("成功添加用户", c.Ajax("dyhgledit", "id=0&fvyhxm=" + Q("新用户") + user));
            Assert.Equal("已有相同工号!", c.Ajax("dyhgledit", "id=0&fvyhxm=" + Q("新用户") + user));
            // A new user's first password is the work number written twice, for example
            // "uabc1234uabc1234".
            Assert.Contains("登录成功", new Client().Login(gh, gh + gh));

            string id = Convert.ToString(Site.Scalar("select id from ta02yhmc where fvyhgh=@p0", gh));
            Assert.Equal("成功修改用户", c.Ajax("dyhgledit", "id=" + id + "&fvyhxm=" + Q("改过的") + user));
            // dyhglget replies with work number, name, fiyhlx, phone, mail, fbsfky as 1 and
            // description, in that order.
            Assert.Equal(gh + "|改过的|1|13900000000|" + gh + "@mail.example|1|无", c.Ajax("dyhglget", "id=" + id));
            string found = c.Get("dyhgl.aspx", "fvyhgh=" + gh).Text;
            Assert.Contains("改过的", found);
            Assert.DoesNotContain("管理员</font>", found);

            // The stored hash is overwritten first, so the second login can only succeed if
            // dyhglcsmm really restored the gh+gh password.
            Site.Exec("update ta02yhmc set fvyhmm='x' where id=@p0", id);
            Assert.Equal("成功初始密码", c.Ajax("dyhglcsmm", "id=" + id));
            Assert.Contains("登录成功", new Client().Login(gh, gh + gh));

            // Record id 2 is refused as an administrator.
            Assert.Equal("不可删除管理员!", c.Ajax("dyhgldele", "id=2"));
            Assert.Equal("成功删除用户!", c.Ajax("dyhgldele", "id=" + id));
            // MySQL count(*) comes back as a long, hence 0L.
            Assert.Equal(0L, Site.Scalar("select count(*) from ta02yhmc where fvyhgh=@p0", gh));
        }

        /// <summary>
        /// Apostrophes in names and descriptions are checked on both insert and update, by reading
        /// the stored columns back directly.
        /// </summary>
        [Fact]
        public void UsersAndObjectsTakeNamesWithAnApostrophe()
        {
            var c = Admin();
            string gh = "u" + Guid.NewGuid().ToString("N").Substring(0, 7);
            string user = "&fvyhgh=" + gh + "&fvyhdh=13900000000&fvyhyx=" + gh + "@mail.example&fvyhsm=" + Q("Tom's tutor") + "&fbsfky=true&fiyhlx=1";
            Assert.Equal("成功添加用户", c.Ajax("dyhgledit", "id=0&fvyhxm=" + Q("O'Brien") + user));
            string id = Convert.ToString(Site.Scalar("select id from ta02yhmc where fvyhgh=@p0", gh));
            Assert.Equal("成功修改用户", c.Ajax("dyhgledit", "id=" + id + "&fvyhxm=" + Q("D'Arcy") + user));
            Assert.Equal("D'Arcy", Site.Scalar("select fvyhxm from ta02yhmc where id=@p0", id));
            Assert.Equal("成功删除用户!", c.Ajax("dyhgldele", "id=" + id));

            string name = "O'Brien's room " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.Equal("成功添加预约对象", c.Ajax("ddxszedit", "id=0&fvdxmc=" + Q(name) + "&figlid=3&fvdxsm=" + Q("it's big") + "&fiplsx=1"));
            string oid = Convert.ToString(Site.Scalar("select id from tb04dxmc where fvdxmc=@p0", name));
            Assert.Equal("成功修改预约对象", c.Ajax("ddxszedit", "id=" + oid + "&fvdxmc=" + Q(name) + "&figlid=3&fvdxsm=" + Q("it's small") + "&fiplsx=1"));
            Assert.Equal("it's small", Site.Scalar("select fvdxsm from tb04dxmc where id=@p0", oid));
            Assert.Equal("成功删除预约对象!", c.Ajax("ddxszdele", "id=" + oid));
        }

        /// <summary>
        /// The sheet is header, blank row, then data. The second data row reuses work number 1001,
        /// which already exists, so it must be skipped.
        /// </summary>
        [Fact]
        public void ImportAddsUsersFromXlsAndSkipsKnownWorkNumbers()
        {
            string gh = "i" + Guid.NewGuid().ToString("N").Substring(0, 7);
            var wk = new HSSFWorkbook();
            var sheet = wk.CreateSheet("用户表");
            string[][] rows = { new[] { "序号", "ID", "工号", "姓名" }, new[] { "", "", "", "" }, new[] { "1", "", gh, "导入者" }, new[] { "2", "", "1001", "重名者" } };
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int j = 0; j < rows[r].Length; j++) row.CreateCell(j).SetCellValue(rows[r][j]);
            }
            var ms = new MemoryStream();
            wk.Write(ms);

            var c = Admin();
            Reply r1 = Postback(c, "dyhgl.aspx", "Buttonup", "users.xls", ms.ToArray());
            Assert.Equal(302, r1.Status);
            Assert.Equal("导入者", Site.Scalar("select fvyhxm from ta02yhmc where fvyhgh=@p0", gh));
            // group_concat returns a single name only if no second 1001 row was added by the
            // import.
            Assert.Equal("张老师", Site.Scalar("select group_concat(fvyhxm) from ta02yhmc where fvyhgh='1001'"));
            // The log counts one imported row ("1 / "), because the duplicate row is not counted.
            Assert.Contains("成功上传并导入:&nbsp;&nbsp;&nbsp;&nbsp;1 / ", c.Get("drzjl.aspx").Text);

            // A .txt upload is refused by its extension before any parsing.
            Reply r2 = Postback(c, "dyhgl.aspx", "Buttonup", "users.txt", Encoding.UTF8.GetBytes("gh"));
            Assert.Contains(".txt 文件类型错误！只限上传导入:.xls", r2.Text);
        }

        /// <summary>An .xls of the given rows (null: no row there).</summary>
        static byte[] Xls(params string[][] rows)
        {
            // Skipping null rows and cells leaves gaps at their index, so later rows keep their
            // row numbers.
            var wk = new HSSFWorkbook();
            var sheet = wk.CreateSheet("用户表");
            for (int r = 0; r < rows.Length; r++)
                if (rows[r] != null)
                {
                    var row = sheet.CreateRow(r);
                    for (int j = 0; j < rows[r].Length; j++) if (rows[r][j] != null) row.CreateCell(j).SetCellValue(rows[r][j]);
                }
            var ms = new MemoryStream();
            wk.Write(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Markup in the name (column 3) and in column 9 must come out encoded on the list page.
        /// </summary>
        [Fact]
        public void ImportedMarkupIsListedAsText()
        {
            string gh = "x" + Guid.NewGuid().ToString("N").Substring(0, 7);
            var c = Admin();
            Postback(c, "dyhgl.aspx", "Buttonup", "users.xls", Xls(new[] { "序号", "ID", "工号", "姓名" }, null, new[] { "1", "", gh, "<b>x</b>", "", "", "", "", "", "<i>y</i>" }));
            string page = c.Get("dyhgl.aspx", "fvyhgh=" + gh).Text;
            // The row is deleted before the asserts run, so a failing assert still leaves no test
            // user behind.
            Site.Exec("delete from ta02yhmc where fvyhgh=@p0", gh);
            Assert.Contains("&lt;b&gt;x&lt;/b&gt;", page);
            Assert.Contains("&lt;i&gt;y&lt;/i&gt;", page);
            Assert.DoesNotContain("<b>x</b>", page);
            Assert.DoesNotContain("<i>y</i>", page);
        }

        /// <summary>
        /// The first data row stops after the work number. The import must store it with an empty
        /// name and still go on to the next row.
        /// </summary>
        [Fact]
        public void ImportGoesOnPastARowWithoutAName()
        {
            string gh1 = "n" + Guid.NewGuid().ToString("N").Substring(0, 7), gh2 = "n" + Guid.NewGuid().ToString("N").Substring(0, 7);
            Reply r = Postback(Admin(), "dyhgl.aspx", "Buttonup", "users.xls", Xls(new[] { "序号", "ID", "工号", "姓名" }, null, new[] { "1", "", gh1 }, new[] { "2", "", gh2, "后来者" }));
            object name1 = Site.Scalar("select fvyhxm from ta02yhmc where fvyhgh=@p0", gh1), name2 = Site.Scalar("select fvyhxm from ta02yhmc where fvyhgh=@p0", gh2);
            Site.Exec("delete from ta02yhmc where fvyhgh in (@p0, @p1)", gh1, gh2);
            Assert.Equal("/dyhgl.aspx", r.Location);
            Assert.Equal("", name1);
            Assert.Equal("后来者", name2);
        }

        /// <summary>
        /// The first two rows are absent, so the only row in the sheet is row 2. It must still be
        /// imported.
        /// </summary>
        [Fact]
        public void ImportTakesASheetWhoseFirstRowIsBlank()
        {
            string gh = "b" + Guid.NewGuid().ToString("N").Substring(0, 7);
            Reply r = Postback(Admin(), "dyhgl.aspx", "Buttonup", "users.xls", Xls(null, null, new[] { "1", "", gh, "空行者" }));
            object name = Site.Scalar("select fvyhxm from ta02yhmc where fvyhgh=@p0", gh);
            Site.Exec("delete from ta02yhmc where fvyhgh=@p0", gh);
            Assert.Equal("/dyhgl.aspx", r.Location);
            Assert.Equal("空行者", name);
        }

        /// <summary>
        /// Button1 on each list page returns an .xls workbook. Every cell of every present row is
        /// read and must include a known seed value.
        /// </summary>
        [Fact]
        public void ExportsAreWorkbooksOfTheLists()
        {
            var c = Admin();
            foreach (var page in new[] { new[] { "dyhgl.aspx", "admin" }, new[] { "ddxsz.aspx", "多媒体教室" } })
            {
                Reply r = c.PostBack(page[0], "", "Button1");
                Assert.Equal("application/vnd.ms-excel", r.ContentType.Split(';')[0]);
                var sheet = new HSSFWorkbook(new MemoryStream(r.Body)).GetSheetAt(0);
                var cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(x => x != null).SelectMany(x => x.Cells).Select(x => x.ToString());
                Assert.Contains(page[1], cells);
            }
        }

        /// <summary>
        /// At least one of the last 512 bytes must be non-zero, so the response ends with workbook
        /// data and not with padding.
        /// </summary>
        [Fact]
        public void ObjectExportEndsWithTheWorkbook()
        {
            byte[] xls = Admin().PostBack("ddxsz.aspx", "", "Button1").Body;
            Assert.Contains(xls.Skip(xls.Length - 512), b => b != 0);
        }

        /// <summary>
        /// Two administrator sessions set different fvyhgh filters, and session b sets its filter
        /// last. Session a's export must still follow a's own filter, so the filter is not shared
        /// between sessions.
        /// </summary>
        [Fact]
        public void UserExportKeepsItsOwnUsersFilter()
        {
            Client a = Admin(), b = Admin();
            string html = a.Get("dyhgl.aspx", "fvyhgh=1001").Text;
            b.Get("dyhgl.aspx", "fvyhgh=admin");
            string body = "Button1=x&__VIEWSTATE=" + Q(Hidden(html, "__VIEWSTATE")) + "&__EVENTVALIDATION=" + Q(Hidden(html, "__EVENTVALIDATION"));
            // The view state from a's filtered GET is posted back, with the filter also kept in
            // the query string.
            Reply r = a.Request("dyhgl.aspx", "fvyhgh=1001", "POST", Encoding.UTF8.GetBytes(body), "application/x-www-form-urlencoded", "http://localhost/dyhgl.aspx?fvyhgh=1001");
            var sheet = new HSSFWorkbook(new MemoryStream(r.Body)).GetSheetAt(0);
            var cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(x => x != null).SelectMany(x => x.Cells).Select(x => x.ToString()).ToList();
            Assert.Contains("张老师", cells);
            Assert.DoesNotContain("admin", cells);
        }

        /// <summary>
        /// Saves a notice through beduajax and checks it on the settings page and on an ordinary
        /// user's week page.
        /// </summary>
        [Fact]
        public void SavedNoticeShowsOnTheWeekPageOfAUser()
        {
            object size = Site.Scalar("select fisize from ta01xtpz where id=1");
            // "+0" turns the bit columns into numbers so that finally can write them back.
            object zc = Site.Scalar("select fbsfzc+0 from ta01xtpz where id=1"), sh = Site.Scalar("select fbsfsh+0 from ta01xtpz where id=1");
            try
            {
                var c = Admin();
                string notice = "明天停电 & 调课=50%";
                // The action name travels encrypted with EncryptStr, and the settings travel in
                // the query string.
                string act = "act=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszedit") + "&fisize=15&fbsfzc=1&fbsfsh=0";
                // The notice holds &, = and %, so it has to be percent-encoded in the bigdata
                // field.
                byte[] body = Encoding.UTF8.GetBytes("bigdata=" + Q(notice) + "&bigdata2=");
                Assert.Equal("成功修改系统设置", c.Request("beduajax.aspx", act, "POST", body, "application/x-www-form-urlencoded").Text);
                string page = c.Get("dxtsz.aspx").Text;
                Assert.Contains("value=\"15\"", page);
                Assert.Contains(System.Web.HttpUtility.HtmlEncode(notice), page);

                var u = new Client();
                u.Login("1001", "10011001");
                Assert.Contains(notice, u.Get("ebzkb.aspx").Text);
            }
            finally { Site.Exec("update ta01xtpz set fisize=@p0, fbsfzc=@p1, fbsfsh=@p2, fntzxx='' where id=1", size, zc, sh); }
        }

        [Fact]
        public void NoticeWithAnApostropheIsSaved()
        {
            object text = Site.Scalar("select fntzxx from ta01xtpz where id=1");
            try
            {
                string act = "act=" + TALRIMEX.TALDARIO_PUBLIC.EncryptStr("dxtszedit") + "&fisize=20&fbsfzc=0&fbsfsh=1";
                byte[] body = Encoding.UTF8.GetBytes("bigdata=" + Q("O'Brien's class moves") + "&bigdata2=");
                Assert.Equal("成功修改系统设置", Admin().Request("beduajax.aspx", act, "POST", body, "application/x-www-form-urlencoded").Text);
                Assert.Equal("O'Brien's class moves", Site.Scalar("select fntzxx from ta01xtpz where id=1"));
            }
            finally { Site.Exec("update ta01xtpz set fntzxx=@p0 where id=1", text); }
        }

        /// <summary>
        /// The backup delete is asked for "../name", which points at a file in the site root. It
        /// must answer that the file does not exist and leave the file in place.
        /// </summary>
        [Fact]
        public void BackupDeleteKeepsToTheBackupFolder()
        {
            string name = "k" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt";
            File.WriteAllText(Path.Combine(Site.Root, name), "kept");
            try
            {
                Assert.Equal("此文件不存在，可能还没有上传", Admin().Ajax("dxtszdele", "FILENAME=" + Q("../" + name)));
                Assert.True(File.Exists(Path.Combine(Site.Root, name)));
            }
            finally { File.Delete(Path.Combine(Site.Root, name)); }
        }

        /// <summary>
        /// dxtszsjbf1 writes a dump with a fixed name. dxtszsjbf2 writes one whose name begins with
        /// BD_, and that name is taken from the reply.
        /// </summary>
        [Fact]
        public void BackupZipMailAndDeleteOfDataFiles()
        {
            var c = Admin();
            Assert.Equal("备份成功！qhdeduwggl.sql", c.Ajax("dxtszsjbf1"));
            Assert.Contains("INSERT INTO `ta02yhmc`", File.ReadAllText(Path.Combine(AppData, "qhdeduwggl.sql")));
            Assert.Contains("<option value=\"qhdeduwggl.sql\">", c.Get("dxtsz.aspx").Text);
            string dump = c.Ajax("dxtszsjbf2");
            Assert.StartsWith("备份成功！BD_", dump);
            string dumpfile = Path.Combine(AppData, dump.Substring("备份成功！".Length));
            Assert.Contains("INSERT INTO `ta02yhmc`", File.ReadAllText(dumpfile));
            Assert.Contains("-- Dump completed", File.ReadAllText(dumpfile));

            string kept = "f" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt";
            File.WriteAllText(Path.Combine(AppData, "myfiles", kept), "file");
            // The archive must hold the myfiles file at its top level with its content intact.
            string zip = c.Ajax("dxtszzip");
            Assert.StartsWith("压缩成功!AU_", zip);
            using (var a = new ZipArchive(File.OpenRead(Path.Combine(AppData, zip.Substring("压缩成功!".Length)))))
                Assert.Contains(a.Entries, e => e.FullName == kept && new StreamReader(e.Open()).ReadToEnd() == "file");

            string sent = "m" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt";
            File.WriteAllText(Path.Combine(AppData, sent), "backup");
            // The mailed backup is read from the backup mailbox through Site.Mail and must carry
            // both the file name and its content.
            Assert.Equal("邮件发送成功!", c.Ajax("dxtszmail", "filename=" + sent));
            string mail = Site.Mail("backup@mail.example");
            Assert.Contains(sent, mail);
            Assert.Contains("backup", mail);

            Assert.Equal("删除成功", c.Ajax("dxtszdele", "FILENAME=" + sent));
            Assert.False(File.Exists(Path.Combine(AppData, sent)));
            // A second delete of the same file reports that it is missing.
            Assert.Equal("此文件不存在，可能还没有上传", c.Ajax("dxtszdele", "FILENAME=" + sent));
        }

        /// <summary>
        /// A notice holding an apostrophe and a backslash is written into the dump. The dump's
        /// INSERT for ta01xtpz is then replayed into a temporary copy, and the value must come back
        /// unchanged.
        /// </summary>
        [Fact]
        public void DataBackupReadsBackTextWithAnApostrophe()
        {
            object old = Site.Scalar("select fntzxx from ta01xtpz where id=1");
            try
            {
                string notice = "It's in C:\\notes";
                Site.Exec("update ta01xtpz set fntzxx=@p0 where id=1", notice);
                Assert.Equal("备份成功！qhdeduwggl.sql", Admin().Ajax("dxtszsjbf1"));
                // The lazy match, with Singleline, runs across lines up to the first ";" that is
                // followed by a blank line.
                string insert = Regex.Match(File.ReadAllText(Path.Combine(AppData, "qhdeduwggl.sql")), "INSERT INTO `ta01xtpz`.*?;(?=\r\n\r\n)", RegexOptions.Singleline).Value;
                using (var conn = new MySql.Data.MySqlClient.MySqlConnection(Site.Conn))
                {
                    conn.Open();
                    // LIKE copies the table's layout into a temporary table. The live table is
                    // never touched, and the temporary table goes away when the connection closes.
                    new MySql.Data.MySqlClient.MySqlCommand("CREATE TEMPORARY TABLE readback LIKE ta01xtpz", conn).ExecuteNonQuery();
                    new MySql.Data.MySqlClient.MySqlCommand(insert.Replace("`ta01xtpz`", "readback"), conn).ExecuteNonQuery();
                    Assert.Equal(notice, new MySql.Data.MySqlClient.MySqlCommand("select fntzxx from readback where id=1", conn).ExecuteScalar());
                }
            }
            finally { Site.Exec("update ta01xtpz set fntzxx=@p0 where id=1", old); }
        }

        /// <summary>
        /// Two logins leave two log rows. The newest two ids are read with offsets 0 and 1, then
        /// ticked together as one pipe-separated SELEID.
        /// </summary>
        [Fact]
        public void LoginsAreLoggedAndTickedRowsDeleted()
        {
            var c = Admin();
            Admin();
            var ids = new List<string>();
            foreach (var x in new[] { 0, 1 }) ids.Add(Convert.ToString(Site.Scalar("select id from ta03rzjl order by id desc limit 1 offset " + x)));
            string page = c.Get("drzjl.aspx").Text;
            Assert.Contains("value=\"" + ids[0] + "\"", page);
            Assert.Contains("管理员  登录成功!", page);

            Assert.Equal("删除记录完成!", c.Ajax("drzjldele", "SELEID=" + string.Join("|", ids)));
            Assert.Equal(0L, Site.Scalar("select count(*) from ta03rzjl where id in (@p0, @p1)", ids[0], ids[1]));
            Assert.DoesNotContain("value=\"" + ids[1] + "\"", c.Get("drzjl.aspx").Text);
        }

        /// <summary>
        /// A logged-in non-administrator is redirected to Zerror.aspx?bz=2 from each administrator
        /// page.
        /// </summary>
        [Fact]
        public void UserPagesRefuseANonAdministrator()
        {
            var u = new Client();
            Assert.Contains("登录成功", u.Login("1001", "10011001"));
            foreach (string page in new[] { "ddxsz.aspx", "dyhgl.aspx", "dxtsz.aspx", "drzjl.aspx" })
            {
                Reply r = u.Get(page);
                Assert.Equal(302, r.Status);
                Assert.EndsWith("Zerror.aspx?bz=2", r.Location);
            }
        }
    }
}
