/*
 * Calls beduajax acts directly over HTTP for week names, course information and uploaded
 * documents, then checks each result against the database. Each test makes its own uniquely
 * numbered rows, runs add, change, get and delete in order, and confirms that the rows are gone at
 * the end. The course test uses two logins to show that only the owner may change a record, while
 * deletion writes a log entry carrying the owner's details.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>beduajax acts that no page sends: week names, course information, documents.</summary>
    public class OrphanActsTests
    {
        /// <summary>
        /// Keeps the tick digits after the eighth, the fast-changing part, for names unique per
        /// run.
        /// </summary>
        static string Unique() { return DateTime.Now.Ticks.ToString().Substring(8); }

        [Fact]
        public void WeekNamesAddRefuseDuplicateChangeGetDelete()
        {
            var c = new Client();
            c.Login("admin", "adminadmin");
            // A random sequence number from 100000 to 899999 keeps apart from other rows in the
            // shared table.
            int xh = 100000 + new Random().Next(800000);
            Assert.Equal("成功添加周名称", c.Ajax("dzmszedit", "id=0&fitsxh=" + xh + "&fvtszm=" + Uri.EscapeDataString("第一周")));
            // the check compares the text sent, the insert stores Convert.ToInt32 of it: "0N" is N again
            Assert.Equal("已有相同周序号!", c.Ajax("dzmszedit", "id=0&fitsxh=0" + xh + "&fvtszm=x"));
            object id = Site.Scalar("select id from tb05tszm where fitsxh=@p0", xh);
            // Only one row exists for the number, so the refused duplicate added nothing.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("select count(*) from tb05tszm where fitsxh=@p0", xh)));

            // Editing by id changes both the number and the name of the same row.
            Assert.Equal("成功修改周名称", c.Ajax("dzmszedit", "id=" + id + "&fitsxh=" + (xh + 1) + "&fvtszm=" + Uri.EscapeDataString("第二周")));
            Assert.Equal((xh + 1) + "|第二周", c.Ajax("dzmszget", "id=" + id));

            Assert.Equal("成功删除周名称!", c.Ajax("dzmszdele", "id=" + id));
            Assert.Equal(0L, Convert.ToInt64(Site.Scalar("select count(*) from tb05tszm where id=@p0", id)));
        }

        [Fact]
        public void CourseInfoAddChangeOnlyOwnGetDeleteLogsOwner()
        {
            string kcdm = "K" + Unique();
            var owner = new Client();
            owner.Login("1001", "10011001");
            Assert.Equal("成功添加课程信息", owner.Ajax("fkcxxedit", "id=0&fvxymc=xy&fvzydm=zd&fvzymc=zm&fixlcc=1&fvkcdm=" + kcdm
                + "&fvkcmc=" + Uri.EscapeDataString("数学") + "&fvxsbj=bj&fixsrs=30&fizkss=40&fisyks=8&fvxxsm=sm"));
            object id = Site.Scalar("select id from tb07kcxx where fvkcdm=@p0", kcdm);
            // The new row's owner is the logged-in user, whose id is 3 in the test data.
            Assert.Equal(3, Convert.ToInt32(Site.Scalar("select firyid from tb07kcxx where id=@p0", id)));

            var admin = new Client();
            admin.Login("admin", "adminadmin");
            string change = "&fvxymc=xy2&fvzydm=zd2&fvzymc=zm2&fixlcc=2&fvkcdm=" + kcdm + "&fvkcmc=" + Uri.EscapeDataString("物理") + "&fvxsbj=bj2&fixsrs=31&fizkss=41&fisyks=9&fvxxsm=sm2";
            // The administrator's edit fails because only the owner may change the record, and the
            // next line shows the name is unchanged.
            Assert.Equal("修改课程信息失败", admin.Ajax("fkcxxedit", "id=" + id + change));
            Assert.Equal("数学", Site.Scalar("select fvkcmc from tb07kcxx where id=@p0", id));
            Assert.Equal("成功修改课程信息", owner.Ajax("fkcxxedit", "id=" + id + change));
            Assert.Equal("xy2|zm2|zd2|2|物理|" + kcdm + "|bj2|31|41|9|sm2", owner.Ajax("fkcxxget", "id=" + id));

            Assert.Equal("成功删除课程信息!", admin.Ajax("dkcxzdele", "id=" + id));
            Assert.Equal(0L, Convert.ToInt64(Site.Scalar("select count(*) from tb07kcxx where id=@p0", id)));
            // The log row is written under the deleting administrator's id and names the record's
            // owner and its latest course name.
            Assert.Equal("成功删除课程信息：id=" + id + "--【1001--张老师】-物理",
                Site.Scalar("select ftcznr from ta03rzjl where firyid=2 order by id desc limit 1"));
        }

        [Fact]
        public void WeekNamesAndCoursesTakeAnApostrophe()
        {
            var c = new Client();
            c.Login("1001", "10011001");
            int xh = 100000 + new Random().Next(800000);
            Assert.Equal("成功添加周名称", c.Ajax("dzmszedit", "id=0&fitsxh=" + xh + "&fvtszm=" + Uri.EscapeDataString("Children's week")));
            object id = Site.Scalar("select id from tb05tszm where fitsxh=@p0", xh);
            // Apostrophes must pass through both the insert and the update of week names.
            Assert.Equal("成功修改周名称", c.Ajax("dzmszedit", "id=" + id + "&fitsxh=" + xh + "&fvtszm=" + Uri.EscapeDataString("Teachers' week")));
            Assert.Equal(xh + "|Teachers' week", c.Ajax("dzmszget", "id=" + id));
            Assert.Equal("成功删除周名称!", c.Ajax("dzmszdele", "id=" + id));

            string kcdm = "K" + Unique(), course = "&fvxymc=xy&fvzydm=zd&fvzymc=zm&fixlcc=1&fvkcdm=" + kcdm + "&fvxsbj=bj&fixsrs=30&fizkss=40&fisyks=8&fvxxsm=sm&fvkcmc=";
            Assert.Equal("成功添加课程信息", c.Ajax("fkcxxedit", "id=0" + course + Uri.EscapeDataString("Shakespeare's plays")));
            object kid = Site.Scalar("select id from tb07kcxx where fvkcdm=@p0", kcdm);
            Assert.Equal("成功修改课程信息", c.Ajax("fkcxxedit", "id=" + kid + course + Uri.EscapeDataString("Dickens' novels")));
            Assert.Equal("Dickens' novels", Site.Scalar("select fvkcmc from tb07kcxx where id=@p0", kid));
            Assert.Equal("成功删除课程信息!", c.Ajax("dkcxzdele", "id=" + kid));
        }

        [Fact]
        public void DocumentPinToggleAndDeleteWithItsFile()
        {
            string name = "doc" + Unique() + ".txt";
            string dir = Path.Combine(Site.Root, "App_Data", "myfiles");
            Directory.CreateDirectory(dir);
            // The act deletes the file on disk as well as the row, so a real file is placed in the
            // upload folder first.
            File.WriteAllText(Path.Combine(dir, name), "x");
            // The pin flag is a bit column set by a MySQL bit literal.
            Site.Exec("insert into tb06scwd (fvwjmc, fbsfzd) values (@p0, b'0')", name);
            object id = Site.Scalar("select id from tb06scwd where fvwjmc=@p0", name);
            var c = new Client();
            c.Login("admin", "adminadmin");

            Assert.Equal("成功置顶(或取消置顶)", c.Ajax("dwdscsfzd", "id=" + id));
            // Adding 0 turns the bit value into a number that Convert can read.
            Assert.Equal(1L, Convert.ToInt64(Site.Scalar("select fbsfzd+0 from tb06scwd where id=@p0", id)));
            // A second call toggles the flag back to 0.
            Assert.Equal("成功置顶(或取消置顶)", c.Ajax("dwdscsfzd", "id=" + id));
            Assert.Equal(0L, Convert.ToInt64(Site.Scalar("select fbsfzd+0 from tb06scwd where id=@p0", id)));

            Assert.Equal("删除成功!" + name, c.Ajax("dwdscdele", "id=" + id));
            Assert.Equal(0L, Convert.ToInt64(Site.Scalar("select count(*) from tb06scwd where id=@p0", id)));
            // The file on disk is removed along with its row.
            Assert.False(File.Exists(Path.Combine(dir, name)));
        }
    }
}
