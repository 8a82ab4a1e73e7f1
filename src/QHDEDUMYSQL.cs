/*
 * Wraps the site's MySQL access in static helpers. Each helper opens its own pooled connection,
 * runs a statement built by joining strings, and closes the connection again. SetConnstr fills the
 * shared WEBSITES array from application settings or built-in values. GetStr and its field
 * wrappers read single settings from it, and GetConnstr turns them into a connection string. On
 * top of these sit schema and row helpers, a SQL text dump built through CreateSql1, CreateSql2
 * and CreateSql3, mysqldump/mysql backup and restore, and HTML builders for the booking grid,
 * object lists and dropdowns, which read the current user from the session.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Diagnostics;
using MySql.Data.MySqlClient;
using System.Globalization;

using ICSharpCode.SharpZipLib.Zip;


/// <summary>
/// Holds no instance state. Every member is static, and the two static fields below are shared by
/// all requests.
/// </summary>
public class QHDEDUMYSQL
{
    public QHDEDUMYSQL()
    {
    }
    /// <summary>
    /// Slot 0 is rewritten on every settings load with a pipe-separated list of table names. Slot 1
    /// holds the pipe-separated connection settings: a leading flag, then host, user, password,
    /// database and client path.
    /// </summary>
    public static string[] WEBSITES = new string[3];
    /// <summary>
    /// Index used by GetStr. With the value 1, every field lookup reads the connection settings
    /// kept in WEBSITES[1].
    /// </summary>
    public static int WEBSITEXH = 1;
    /// <summary>
    /// 取得设置参数
    /// </summary>
    /// <returns></returns>
    public static string SetConnstr()
    {
        // Reloads the settings on every call. Every helper that needs a connection or a setting
        // goes through here, so configuration changes are picked up at once.
        string strRet = "";
        // Written before any branch, so WEBSITES[0] holds the table-name list whatever happens
        // below.
        WEBSITES[0] = "tb06yyjh|tb05pljy|tb04dxmc|ta03rzjl|ta02yhmc|ta01xtpz";
        // Past a fixed cutoff date neither settings branch runs. WEBSITES[1] then keeps whatever
        // an earlier call stored there.
        if (DateTime.Now > Convert.ToDateTime("2022-04-16")) {
            strRet = "错误配置";
        } else {
            try {
                // A missing "mnlsql" key makes ToString throw, and the catch turns that into the
                // marker "false". An absent key and the literal value "false" therefore behave the
                // same.
                strRet = ConfigurationManager.AppSettings["mnlsql"].ToString();
            } catch { strRet = "false"; }
            if (strRet == "false") {
                // When the helper returns "1", the built-in settings end with a client directory.
                // Otherwise they end with the word "linux", which BackupData and RestoreData treat
                // as "find the tool on the search path".
                if (TALRIMEX.TALDARIO_PUBLIC.GetOSVersion1() == "1") {
                    WEBSITES[1] = "1|localhost|zuyytx201904|<db-password>|kyytx20190416|D:\\mysql\\mysql5.7\\bin\\";
                } else {
                   WEBSITES[1] = "1|localhost|root|<db-password>|kyytx20190416|linux";
                }
               
            } else {
                // Any "mnlsql" value other than "false" takes the settings from "mnconn". That
                // value must follow the same six-field pipe layout.
                WEBSITES[1]= ConfigurationManager.AppSettings["mnconn"].ToString();
            }
        }
        // The return value is always the table-name list in WEBSITES[0], not the flag read above.
        // Most callers only use the method for its side effect of filling WEBSITES.
        strRet = WEBSITES[0];
      
        return strRet;
    }

    /// <summary>
    /// 操作mysql函数=================================
    /// </summary>
    /// <returns></returns>
    public static string GetConnstr()
    {
        // Loads the settings first. ikjcn is fixed at 0 here, so the formatted connection string
        // is what comes back.
        string strRet = SetConnstr();
        int ikjcn =0;
        if (ikjcn == 0)
        {
            // Pooling keeps between 50 and 512 physical connections and recycles each after 30
            // seconds. This is what keeps the open-and-close-per-call pattern of this class cheap.
            // The port is always 3306.
            strRet = "server={0};port=3306;User Id={1};password={2};Database={3};Pooling=true;MAX Pool Size=512;Min Pool Size=50;Connection Lifetime=30";

            // Each of the four getters reloads the settings again. Example: settings
            // "1|h|u|p|d|linux" give "server=h;port=3306;User Id=u;password=p;Database=d;..."
            // followed by the pool options.
            strRet = string.Format(strRet, GetMysqlIp(), GetuserSaName(), GetPassword(), GetMysqlName());
        }
        else
        {
            strRet = "无加密锁" + ikjcn.ToString();
        }
        return strRet;
    }

    /// <summary>
    /// Reloads the settings, splits the selected settings string on '|' and returns field xh.
    /// Example: "1|h|u|p|d|linux" with xh=4 gives "d". An xh past the last field throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string GetStr(int xh)
    {
        string strRet = SetConnstr();
        string sx = WEBSITES[WEBSITEXH];
        string[] temp = sx.Split('|');
        strRet = temp[xh];
        return strRet;
    }

    /// <summary>
    /// Field 0, the leading flag of the settings string.
    /// </summary>
    public static string GetSites()
    {
        string SetServerIP = GetStr(0);
        return SetServerIP;
    }

    /// <summary>
    /// Field 1, the database server host.
    /// </summary>
    public static string GetMysqlIp()
    {
        string SetServerIP = GetStr(1);
        return SetServerIP;
    }

    /// <summary>
    /// Field 2, the login user.
    /// </summary>
    public static string GetuserSaName()
    {
        string SetServerIP = GetStr(2);
        return SetServerIP;
    }

    /// <summary>
    /// Field 3, the password. GetConnstr puts it in the connection string, and the command-line
    /// tools receive it through the MYSQL_PWD environment variable.
    /// </summary>
    public static string GetPassword()
    {
        string SetServerIP = GetStr(3);
        return SetServerIP;
    }

    /// <summary>
    /// Field 4, the database name. It is also the schema that TabelList and CreateSql1 list tables
    /// from.
    /// </summary>
    public static string GetMysqlName()
    {
        string SetServerIP = GetStr(4);
        return SetServerIP;

    }

    /// <summary>
    /// Field 5, either the word "linux" or a directory that is glued directly in front of the tool
    /// name. A directory must therefore end with a path separator.
    /// </summary>
    public static string GetMysqlPath()
    {
        string SetServerIP = GetStr(5);
        return SetServerIP;

    }

    /// <summary>
    /// Returns the table names of the configured database as "t1|t2|...", or "" when there are
    /// none.
    /// </summary>
    public static string TabelList()
    {
        string strRet = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        // The connection opens before the try, so a failed open throws straight to the caller.
        // Once it is open, the finally closes it even if the query fails; the extra Close calls
        // have no further effect.
        sqlConn.Open();
        try {
        string StrSql = "SHOW TABLES FROM  " + GetMysqlName();

        MySqlCommand cmd = new MySqlCommand(StrSql, sqlConn);  //实例化SqlCommand

        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader

        int irow = 0;
        while (sdr.Read())
        {
            // Each name is added with a leading separator, so tables a and b build "|a|b".
            strRet += "|" + sdr.GetString(0);
            irow++;
        }

        sdr.Close();
        //关闭SqlDataReader
        sqlConn.Close();
        sqlConn.Close();
        } finally { sqlConn.Close(); }
        if (strRet.Length > 2)
        {
            // Drops the leading separator: "|a|b" becomes "a|b".
            strRet = strRet.Substring(1, strRet.Length - 1);

        }
        else
        {
            strRet = "";
        }

        return strRet;
    }

    /// <summary>
    /// Returns "name,type|name,type|..." from SHOW COLUMNS, whose first two columns are the field
    /// name and its type, e.g. "id,int(11)|fvyhxm,varchar(50)".
    /// </summary>
    public static string FieldList(string TabelName)
    {
        string strRet = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        // TabelName is inserted into the statement as written, so it must already be a valid table
        // identifier.
        string StrSql = "show columns from  " + TabelName;

        MySqlCommand cmd = new MySqlCommand(StrSql, sqlConn);  //实例化SqlCommand

        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader

        int irow = 0;
        while (sdr.Read())
        {
            strRet = strRet + "|" + sdr.GetString(0) + "," + sdr.GetString(1);
            irow++;
        }

        sdr.Close();
        //关闭SqlDataReader
        sqlConn.Close();
        sqlConn.Close();
        if (strRet.Length > 2)
        {
            strRet = strRet.Substring(1, strRet.Length - 1);

        }
        else
        {
            strRet = "";
        }

        return strRet;
    }

    /// <summary>
    /// Builds a SQL text dump: one "# DATA" block per table of the configured database, each with a
    /// single multi-row INSERT for the rows matching sqlstr. The same condition is applied to every
    /// table, so it may only use expressions valid in all of them, such as "1=1".
    /// </summary>
    public static string CreateSql1(string sqlstr)
    {
        string strRet = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        // Repeats the TabelList query, so the names arrive as a pipe list ready for the split
        // below.
        string StrSql = "SHOW TABLES FROM  " + GetMysqlName();

        MySqlCommand cmd = new MySqlCommand(StrSql, sqlConn);  //实例化SqlCommand

        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader

        int irow = 0;
        while (sdr.Read())
        {
            strRet += "|" + sdr.GetString(0);
            irow++;
        }

        sdr.Close();
        //关闭SqlDataReader
        sqlConn.Close();
        sqlConn.Close();
        if (strRet.Length > 2)
        {
            strRet = strRet.Substring(1, strRet.Length - 1);

        }
        else
        {
            strRet = "";
        }
        string[] temp = strRet.Split('|');
        // The output starts with two line breaks, and each table block is followed by two more,
        // which leaves blank lines between blocks.
        strRet = "\r\n\r\n";
        for (int i = 0; i < temp.Length; i++)
        {
            strRet = strRet + CreateSql2(temp[i], sqlstr) + "\r\n\r\n";
        }
        return strRet;  
    }

    /// <summary>
    /// Builds one table's dump block. Names and types come from SHOW COLUMNS in definition order.
    /// That is also the column order of SELECT * in CreateSql3, so type j always describes field j
    /// of each row.
    /// </summary>
    public static string CreateSql2(string TabelName,string sqlstr)
    {
        string strRet = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string StrSql = "show columns from  " + TabelName;

        MySqlCommand cmd = new MySqlCommand(StrSql, sqlConn);  //实例化SqlCommand

        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader

        int zds = 0;
        string zdms = "";
        string zdlxs = "";
        while (sdr.Read())
        {
            zdlxs = zdlxs + "|" + sdr.GetString(1);
            // Names are wrapped in backticks so reserved words and unusual names still work in the
            // INSERT column list.
            zdms = zdms + ",`" + sdr.GetString(0)+"`";
            zds++;
        }

        sdr.Close();
        //关闭SqlDataReader
        sqlConn.Close();
        sqlConn.Close();
        if (zdlxs.Length > 2)
        {
            // zdlxs keeps the raw types, e.g. "int(11)|varchar(50)", with only the leading
            // separator removed.
            zdlxs = zdlxs.Substring(1, zdlxs.Length - 1);

        }
        else
        {
            zdlxs = "";
        }
        strRet = zdms;
        if (strRet.Length > 2)
        {
            strRet = strRet.Substring(1, strRet.Length - 1);

        }
        else
        {
            strRet = "";
        }

        // A table without matching rows still gets its "# DATA" header but no INSERT, because a
        // VALUES list would be empty. The filtered query runs twice: once here to count, once in
        // CreateSql3.
        if (Countrecord(TabelName, sqlstr) > 0)
        {
            // Example: table "T1" with columns id and name and two rows gives "# DATA  t1", a
            // blank line, then "INSERT INTO `t1` (`id`,`name`) VALUES  (1,'a'),(2,'b');". The
            // table name is lowercased in the output.
            strRet = "# DATA  " + TabelName.ToLower() + "\r\n\r\n"+"INSERT INTO `" + TabelName.ToLower() + "` (" + strRet + ") VALUES  " +CreateSql3(TabelName, zds, zdlxs, sqlstr) + ";";
        }
        else
        {
            strRet = "# DATA  " + TabelName.ToLower() + "\r\n\r\n";
        }

            return strRet;


    }

    /// <summary>
    /// Renders a table's matching rows as "(..),(..)". zds is the column count and zdlxs the
    /// pipe-separated type list from CreateSql2; both must describe the same columns, in the same
    /// order, as SELECT *.
    /// </summary>
    public static string CreateSql3(string TabelName, int zds, string zdlxs, string sqlstr)
    {
        string strRet = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string StrSql = "select *  from  " + TabelName+" where " +sqlstr;

        MySqlCommand cmd = new MySqlCommand(StrSql, sqlConn);  //实例化SqlCommand

        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader

        int irow = 0;
        string temps = "";
        string temp = "";
        string[] temp1 = zdlxs.Split('|');
        while (sdr.Read())
        {
            temps = "";
            for (int j = 0; j < zds; j++)
            {
                // NULL is checked first, so a null in any column type becomes the bare keyword
                // NULL rather than a quoted empty string.
                if (sdr.IsDBNull(j))
                {
                    temps = temps + ",NULL";
                }
                else if (temp1[j].IndexOf("int") > -1)
                {
                    // Any type whose name contains "int" (tinyint, bigint and so on) is written
                    // unquoted, in the value's default string form.
                    temps = temps + "," + sdr.GetValue(j);

                }
                else if (temp1[j].IndexOf("bit") > -1)
                {
                    // bit columns are written as a b'...' literal around the value's string form.
                    temps = temps + ",b'" + sdr.GetValue(j) + "'";
                }
                else
                {
                    // All other types are quoted after MySqlHelper.EscapeString, so quotes and
                    // backslashes inside text cannot end the literal early.
                    temps = temps + ",'" + MySqlHelper.EscapeString(Convert.ToString(sdr.GetValue(j))) + "'";

                }

            }
            if (temps.Length > 2)
            {
                // Drops the comma before the first field: ",1,'a'" becomes "1,'a'".
                temps = temps.Substring(1, temps.Length - 1);

            }
            else
            {
                temps = "";
            }
            // Every row tuple gets a trailing comma, which is removed once after the loop.
            temp = temp +"("+temps+")" + ",";
            irow++;
        }

        sdr.Close();
        //关闭SqlDataReader
        sqlConn.Close();
        sqlConn.Close();
        if (temp.Length > 2)
        {
            // Unlike the other trims, this one keeps the start and drops the last character:
            // "(1,'a'),(2,'b')," becomes "(1,'a'),(2,'b')".
            temp = temp.Substring(0, temp.Length - 1);

        }
        else
        {
            temp = "";
        }
        strRet = temp;
        

        return strRet;


    }

    /// <summary>
    /// Dumps the whole configured database, routines included (-R), to fileName by running
    /// mysqldump. Returns 1 when the tool exits with code 0, and 0 for any other exit code or when
    /// the process cannot be started.
    /// </summary>
    public static int BackupData(string fileName)
    {
        int iRet = 0;
        // --lock-all-tables holds a global read lock for the whole dump, so all tables are
        // captured at one consistent point. --quick streams rows instead of buffering each table.
        string Filestr = "--quick --host=\"{0}\" --default-character-set=utf8 --lock-all-tables --port=3306 --user=\"{1}\" --databases \"{2}\" -R --result-file=\"{3}\"";
        string StrBF = "", mysqlpath = "";
        // Double quotes inside each value are backslash-escaped because every value sits inside a
        // quoted argument.
        StrBF = string.Format(Filestr, GetMysqlIp().Replace("\"", "\\\""), GetuserSaName().Replace("\"", "\\\""), GetMysqlName().Replace("\"", "\\\""), fileName.Replace("\"", "\\\""));

        mysqlpath = GetMysqlPath();


        try
        {
            Process p = new Process();
            // "linux" means no prefix, so the executable is looked up on the search path. Any
            // other value is concatenated directly in front of the tool name.
            p.StartInfo.FileName = (mysqlpath == "linux" ? "" : mysqlpath) + "mysqldump";
            p.StartInfo.Arguments = StrBF;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            // mysqldump reads the password from the MYSQL_PWD environment variable, so it never
            // appears in the argument string.
            p.StartInfo.EnvironmentVariables["MYSQL_PWD"] = GetPassword();
            p.Start();
            // Blocks the calling thread until the dump finishes. No timeout is applied.
            p.WaitForExit();
            iRet = p.ExitCode == 0 ? 1 : 0;
            p.Close();
        }
        catch (Exception e5)
        {
            iRet = 0;          

        }
        return iRet;
    }

    /// <summary>
    /// Replays a SQL file into the configured database by streaming it to the mysql client's
    /// standard input. Returns 1 for exit code 0, and 0 for any other exit code or when the file
    /// cannot be opened or the process cannot start.
    /// </summary>
    public static int RestoreData(string fileName)
    {
        int iRet = 0;
        try
        {
           
                // The database name is the last positional argument, which makes it the default
                // schema for statements in the file that do not pick one.
                string Filestr = "--host=\"{0}\" --default-character-set=utf8 --port=3306 --user=\"{1}\" \"{2}\"";
                string StrBF = "", mysqlpath = "";
                StrBF = string.Format(Filestr, GetMysqlIp().Replace("\"", "\\\""), GetuserSaName().Replace("\"", "\\\""), GetMysqlName().Replace("\"", "\\\""));
            mysqlpath = GetMysqlPath();

            Process p = new Process();
            p.StartInfo.FileName = (mysqlpath == "linux" ? "" : mysqlpath) + "mysql";
            p.StartInfo.Arguments = StrBF;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.EnvironmentVariables["MYSQL_PWD"] = GetPassword();
            // The file is opened before the process starts, so a missing file goes to the catch
            // without launching mysql.
            using (System.IO.FileStream fs = System.IO.File.OpenRead(fileName))
            {
                p.Start();
                // Copies raw bytes, so the file's encoding reaches the client unchanged. The
                // --default-character-set=utf8 option tells the client how to read them.
                fs.CopyTo(p.StandardInput.BaseStream);
                // Closing standard input signals end of input. Without it mysql would keep waiting
                // and WaitForExit would not return.
                p.StandardInput.Close();
            }
            p.WaitForExit();
            iRet = p.ExitCode == 0 ? 1 : 0;
            p.Close();

        }
        catch (Exception e5)
        {
            iRet = 0;        

        }
        return iRet;
    }

    /// <summary>
    /// Runs one command in a hidden cmd.exe started in workingDirectory, then sends "exit" so the
    /// shell ends after it. The call blocks until the shell exits. Nothing is returned and the exit
    /// code is not checked.
    /// </summary>
    public static void StartCmd(string workingDirectory, string command)
    {
        Process p = new Process();
        p.StartInfo.FileName = "cmd.exe";
        p.StartInfo.WorkingDirectory = workingDirectory;
        p.StartInfo.UseShellExecute = false;
        p.StartInfo.RedirectStandardInput = true;
        p.StartInfo.RedirectStandardOutput = true;
        p.StartInfo.RedirectStandardError = true;
        p.StartInfo.CreateNoWindow = true;
        p.Start();
        p.StandardInput.WriteLine(command);
        p.StandardInput.WriteLine("exit");
        p.WaitForExit();
        p.Close();
    }

    /// <summary>
    /// Same pattern with sh: the script text goes to the shell's standard input, followed by exit,
    /// and the call blocks until the shell ends.
    /// </summary>
    public static void Startshell(string shell)
    {
        Process p = new Process();
        p.StartInfo.FileName = "sh";
        p.StartInfo.UseShellExecute = false;
        p.StartInfo.RedirectStandardInput = true;
        p.StartInfo.RedirectStandardOutput = true;
        p.StartInfo.RedirectStandardError = true;
        p.StartInfo.CreateNoWindow = true;
        p.Start();
        p.StandardInput.WriteLine(shell);
        p.StandardInput.WriteLine("exit");
        p.WaitForExit();
        p.Close();
    }


    /// <summary>
    /// Executes any non-query statement and returns the affected-row count reported by the driver.
    /// Exceptions go to the caller.
    /// </summary>
    public static int RunSql(string StrSql)
    {
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        MySqlCommand cmd = new MySqlCommand(StrSql, sqlConn);  //实例化SqlCommand
        int iRet = cmd.ExecuteNonQuery();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return iRet;
    }

    //建立表格
    public static int CreatTable(string TableName, string StrSql)
    {
        // Creates a table from a column list given without parentheses. Example: "t" with "id int,
        // name varchar(20)" runs "create table t (id int, name varchar(20)) ENGINE=InnoDB DEFAULT
        // CHARSET=utf8;".
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "create table  " + TableName + "   " + "(" + StrSql + ")  ENGINE=InnoDB DEFAULT CHARSET=utf8;";
        MySqlCommand cmd = new MySqlCommand(fullstr, sqlConn);  //实例化SqlCommand
        int iRet = cmd.ExecuteNonQuery();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return iRet;
    }

    //建立表格约束
    public static int CreatTableConst(string T1, string T2, string T2zd1, string T1zd2)
    {
        // Adds a foreign key on T2.T2zd1 that references T1.T1zd2, named from its parts. Example:
        // T1 "a", T2 "b", T2zd1 "x" give the constraint name "b_x_a_1". Repeating the call with
        // the same arguments reuses that name.
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "alter table " + T2 + " add constraint  " + T2 + "_" + T2zd1 + "_" + T1 + "_1  foreign key(" + T2zd1 + ") references  " + T1 + "(" + T1zd2 + ")";
        MySqlCommand cmd = new MySqlCommand(fullstr, sqlConn);  //实例化SqlCommand
        int iRet = cmd.ExecuteNonQuery();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return iRet;
    }

    //删除表格
    public static int DropTable(string TableName)
    {
        // Returns the driver's row count on success and -1 when the drop fails. Only the execute
        // is guarded, so a failure to open the connection still throws.
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "drop table  " + TableName + " ";
        int iRet = 0;
        try
        {
            MySqlCommand cmd = new MySqlCommand(fullstr, sqlConn);  //实例化SqlCommand
            iRet = cmd.ExecuteNonQuery();
            cmd.Dispose();
            sqlConn.Close();
            sqlConn.Dispose();
        }
        catch
        {
            iRet = -1;
            sqlConn.Close();
            sqlConn.Dispose();
        }
        return iRet;
    }

    //增加表格数据
    public static int InsertTable1(string TableName, string StrSql)
    {
        // StrSql must hold complete value tuples covering every column in table order, e.g.
        // "(NULL,'a',1)", or several tuples separated by commas.
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "insert into " + TableName + " values  " + StrSql;
        MySqlCommand cmd = new MySqlCommand(fullstr, sqlConn);  //实例化SqlCommand
        int iRet = cmd.ExecuteNonQuery();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return iRet;
    }

    //增加表格数据按字段
    public static int InsertTable2(string TableName, string strzdms, string StrSqls)
    {
        // strzdms is the parenthesised column list, e.g. "(name,age)", and StrSqls holds the
        // matching tuples, e.g. "('a',1)".
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "insert into " + TableName + " " + strzdms + "  values  " + StrSqls;
        MySqlCommand cmd = new MySqlCommand(fullstr, sqlConn);  //实例化SqlCommand
        int iRet = cmd.ExecuteNonQuery();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return iRet;
    }

    //判断记录数
    public static int Countrecord(string TableName, string StrSql)
    {
        // Counts matching rows by fetching all of them and counting on the client. StrSql is a
        // complete WHERE expression; use "1=1" to count every row.
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string StrSqls = "";
        StrSqls = "select  * from  " + TableName + " where  " + StrSql;
        MySqlCommand cmd = new MySqlCommand(StrSqls, sqlConn);  //实例化SqlCommand
        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader
        int irow = 0;
        while (sdr.Read())
        {
            irow++;
        }
        sdr.Close();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return irow;
    }

    //合计 一个字段的数据 
    public static int SumFiled(string TableName, string StrSql, string Filed)
    {
        // Adds up one column over the matching rows. Each value is read with GetString and
        // converted with Convert.ToInt32, so it must be integer text. No matching rows gives 0.
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string StrSqls = "";
        StrSqls = "select  * from  " + TableName + " where  " + StrSql;
        MySqlCommand cmd = new MySqlCommand(StrSqls, sqlConn);  //实例化SqlCommand
        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader
        int isum = 0;
        while (sdr.Read())
        {
            isum = isum + Convert.ToInt32(sdr.GetString(Filed));
        }
        sdr.Close();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return isum;
    }



    //删除表格数据
    public static int DeleteRecord(string TableName, string StrSql)
    {
        // An empty condition deletes every row in the table. Statement errors are caught and
        // return 0, the same value as a delete that matched nothing.
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string StrSqls = "";
        if (StrSql.Length == 0)
        {
            StrSqls = "delete from  " + TableName + " ";
        }
        else
        {
            StrSqls = "delete from  " + TableName + " where  " + StrSql;
        }
        int irow = 0;
        MySqlCommand cmd = new MySqlCommand(StrSqls, sqlConn);  //实例化SqlCommand
        try
        {
            irow = cmd.ExecuteNonQuery();
        }
        catch (Exception e5)
        {
            irow = 0;
        }

        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return irow;
    }
    /// <summary>
    /// 表更新数据
    /// </summary>
    /// <param name="TableName"></param>
    /// <param name="StrSqls"></param>
    /// <param name="StrTj"></param>
    /// <returns></returns>
    public static int UpdateRecord(string TableName, string StrSqls, string StrTj)
    {
        // StrSqls is the SET list, such as "a=1, b='x'", and StrTj is the required WHERE
        // expression; use "1=1" to update every row. Returns the affected-row count.
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "Update " + TableName + " set  " + StrSqls + "  where  " + StrTj;
        MySqlCommand cmd = new MySqlCommand(fullstr, sqlConn);  //实例化SqlCommand
        int iRet = cmd.ExecuteNonQuery();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return iRet;
    }
    /// <summary>
    /// 读表ID获取字段内容
    /// </summary>
    /// <param name="BMC"></param>
    /// <param name="ZDM"></param>
    /// <param name="CXTJ"></param>
    /// <returns></returns>
    public static string GetIdContent(string BMC, string ZDM, string CXTJ)
    {
        // Returns column ZDM of the last row matching CXTJ, or "" when nothing matches; with
        // several matches, earlier rows are overwritten. The methods below use it as a
        // single-value lookup, usually " id=...".
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string StrSqls = "";

            StrSqls = "select  *  from   " + BMC + " where " + CXTJ;
            
        string strRet = "";
        MySqlCommand cmd = new MySqlCommand(StrSqls, sqlConn);  //实例化SqlCommand        
        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader
        
        while (sdr.Read())
        {
                strRet = sdr.GetString(ZDM);

        }
        cmd.Dispose();
        sdr.Close();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return strRet;
    }

    /// <summary>
    /// Builds the weekly booking grid of object fidxid as an HTML table. The header row holds seven
    /// days from starttime, and there is one row per slot label in the object's ftjcsz setting.
    /// Each cell is filled by Getfvyhxm for that slot index and day, with the ConDate text of the
    /// day in its title attribute.
    /// </summary>
    public static string Getbzkb(DateTime starttime,string fidxid)
    {
        // iweek stays 0, so the cell days are simply 0 to 6 days after starttime, labelled Monday
        // to Sunday in order.
        int iweek = 0;
        string strret = "";
        strret += " <table class=\"table table-bordered\">\r\n";
        strret += "<tr style=\" text-align :center ;\" >\r\n";
        strret += "<td width=\"8%\" ></td>\r\n";
        strret += "<td class='jsuse' week='1' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 0)) + "'>周一</td>\r\n";
        strret += "<td class='jsuse' week='2' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 1)) + "'>周二</td>\r\n";
        strret += "<td class='jsuse' week='3' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 2)) + "'>周三</td>\r\n";
        strret += "<td class='jsuse' week='4' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 3)) + "'>周四</td>\r\n";
        strret += "<td class='jsuse' week='5' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 4)) + "'>周五</td>\r\n";
        strret += "<td class='jsuse' week='6' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 5)) + "'>周六</td>\r\n";
        strret += "<td class='jsuse' week='7' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 6)) + "'>周日</td>\r\n";
        strret += "\r\n";
        strret += "\r\n";
        strret += "    </tr>";
        // ftjcsz is a pipe-separated list of slot labels, and its length sets the row count.
        // Example: "a|b|c" gives three rows labelled a, b and c, with slot indexes 0 to 2.
        string ftjcsz = GetIdContent("tb04dxmc", "ftjcsz"," id=" + fidxid);
        int sl = Getftjcsz(ftjcsz);
        for (int ihs = 0; ihs < sl; ihs++) { 
        strret += "<tr style=\" text-align :center ;\" >\r\n";
        strret += "<td >" + Getfijcxhnew(ihs,ftjcsz) + "</td>\r\n";
            // The slot index is passed as text and the day as ConDate text. The "WEB" flag lets
            // Getfvyhxm highlight the current user's own booking.
            strret += "<td class='jsuse' week='1' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 0)) + "'>" + Getfvyhxm(fidxid, Convert.ToString(ihs), TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 0)), "WEB") + "</td>\r\n";
        strret += "<td class='jsuse' week='2' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 1)) + "'>" + Getfvyhxm(fidxid, Convert.ToString(ihs), TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 1)), "WEB") + "</td>\r\n";
        strret += "<td class='jsuse' week='3' class_no='0'  title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 2)) + "'>" + Getfvyhxm(fidxid, Convert.ToString(ihs), TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 2)), "WEB") + "</td>\r\n";
        strret += "<td class='jsuse' week='4' class_no='0' title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 3)) + "'>" + Getfvyhxm(fidxid, Convert.ToString(ihs), TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 3)), "WEB") + "</td>\r\n";
        strret += "<td class='jsuse' week='5' class_no='0' title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 4)) + "'>" + Getfvyhxm(fidxid, Convert.ToString(ihs), TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 4)), "WEB") + "</td>\r\n";
        strret += "<td class='jsuse' week='6' class_no='0' title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 5)) + "'>" + Getfvyhxm(fidxid, Convert.ToString(ihs), TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 5)), "WEB") + "</td>\r\n";
        strret += "<td class='jsuse' week='7' class_no='0' title ='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 6)) + "'>" + Getfvyhxm(fidxid, Convert.ToString(ihs), TALRIMEX.TALDARIO_PUBLIC.ConDate(starttime.AddDays(iweek + 6)), "WEB") + "</td>\r\n";
        strret += "\r\n</tr>\r\n";
        }
            strret += " </table >\r\n";
      
        return strret;
    }

    /// <summary>
    /// Counts the slots in ftjcsz: "a|b|c" gives 3, and an empty string still counts as 1.
    /// </summary>
    public static int Getftjcsz(string ftjcsz)
    {

        string[] temp = ftjcsz.Split('|');

        return temp.Length;
    }

    /// <summary>
    /// Returns the label of slot fijcxh: index 1 of "a|b|c" is "b". An index past the end throws.
    /// </summary>
    public static string Getfijcxhnew(int fijcxh, string ftjcsz)
    {
        string strret = "";

        string[] temp = ftjcsz.Split('|');

        strret = temp[fijcxh];
        return strret;
    }

    /// <summary>
    /// Builds today's booking summary for all objects with fiplsx&gt;0, in fiplsx order. Each
    /// object with bookings today adds its name and the slot list from Getdrkb1. When no object has
    /// any booking, the text becomes a fixed notice instead.
    /// </summary>
    public static string Getdrkb()
    {

        string strret = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "select  * from  tb04dxmc  where    fiplsx>0   order by fiplsx";
        MySqlDataAdapter sda = new MySqlDataAdapter(fullstr, sqlConn);
        DataSet ds = new DataSet();
        sda.Fill(ds);
        int nos = 0;
        for (int i1 = 0; i1 < ds.Tables[0].Rows.Count; i1++)
        {

            // fvrqbm is compared with today's date in ConDate form, the same text form the grid
            // methods use for booking days.
            int yycount = Countrecord("tb06yyjh", " fidxid= " + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + "  and  fvrqbm='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(DateTime.Today) + "'");
            nos = nos + yycount;

            if (yycount > 0)
            {
                strret = strret + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + Convert.ToString(ds.Tables[0].Rows[i1]["fvdxmc"]) + " : ";
                strret = strret + Getdrkb1(Convert.ToString(ds.Tables[0].Rows[i1]["id"])) + "<br/><br/>";


            }

        }
        // nos adds up the counts of all objects, so the notice replaces the text only when every
        // count is zero.
        if (nos == 0)
        {
            strret = "全天无预约！";
        }
       
        ds.Dispose();
        sda.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();

        strret += "\r\n";
        return strret;
    }

    /// <summary>
    /// Lists today's bookings of one object in slot order. Each entry is the slot label from the
    /// object's ftjcsz, followed by the Getfvyhxm1 text in parentheses.
    /// </summary>
    public static string Getdrkb1(string fidxid)
    {

        string strret = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "select  * from  tb06yyjh  where    fidxid=" + fidxid + "  and   fvrqbm='" + TALRIMEX.TALDARIO_PUBLIC.ConDate(DateTime.Today) + "'  order by fijcxh";
        MySqlDataAdapter sda = new MySqlDataAdapter(fullstr, sqlConn);
        DataSet ds = new DataSet();
        sda.Fill(ds);
        string ftjcsz = GetIdContent("tb04dxmc", "ftjcsz", " id=" + fidxid);
        for (int i1 = 0; i1 < ds.Tables[0].Rows.Count; i1++)
        {

            // fijcxh is a zero-based index into the ftjcsz labels, so a stored index beyond the
            // current label list throws.
            strret = strret + "&nbsp;&nbsp;&nbsp;" + Getfijcxhnew(Convert.ToInt32(ds.Tables[0].Rows[i1]["fijcxh"]), ftjcsz) + " (" + Getfvyhxm1(Convert.ToString(ds.Tables[0].Rows[i1]["id"]), fidxid) + ")&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";


        }
        ds.Dispose();
        sda.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();

        strret += "\r\n";
        return strret;
    }

    /// <summary>
    /// Describes one booking id by the booker's name from ta02yhmc, or "" when the booking is
    /// missing. "name-qty" is produced only when the object's fidxsl is not "1" and the booking's
    /// own fidxsl is not "0".
    /// </summary>
    public static string Getfvyhxm1(string id, string fidxid)
    {
        string strret = "";
        if (Countrecord("tb06yyjh", " id=" + id) > 0)
        {
            if (GetIdContent("tb04dxmc", "fidxsl", " id=" + fidxid) == "1")
            {
                strret += GetIdContent("ta02yhmc", "fvyhxm", " id=" + GetIdContent("tb06yyjh", "firyid", " id=" + id));

            }
            else if (GetIdContent("tb06yyjh", "fidxsl", " id=" + id) == "0")
            {
                strret += GetIdContent("ta02yhmc", "fvyhxm", " id=" + GetIdContent("tb06yyjh", "firyid", " id=" + id));


            }
            else
            {
                strret += GetIdContent("ta02yhmc", "fvyhxm", " id=" + GetIdContent("tb06yyjh", "firyid", " id=" + id)) + "-" + GetIdContent("tb06yyjh", "fidxsl", " id=" + id);
            }
        }
        else
        {
            strret = "";
        }

        return strret;

    }


    /// <summary>
    /// Lists objects with fiplsx&gt;0 as form labels, each linking to "fjhb"+wjm+".aspx?jsid="+id.
    /// Example: wjm "2" and id 7 give fjhb2.aspx?jsid=7.
    /// </summary>
    public static string GetSeleRoom(string wjm)
    {

        string strret = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "select  * from  tb04dxmc  where    fiplsx>0   order by fiplsx";
        MySqlDataAdapter sda = new MySqlDataAdapter(fullstr, sqlConn);
        DataSet ds = new DataSet();
        sda.Fill(ds);
        for (int i1 = 0; i1 < ds.Tables[0].Rows.Count; i1++)
        {


            strret += " \r\n";
            strret += " <div class=\"item form-group bad\">\r\n";
            strret += " <label class=\"control-label col-md-3 col-sm-3 col-xs-12\" for=\"name\"><a href =\"fjhb"+ wjm + ".aspx?jsid=" + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + "\">" + Convert.ToString(ds.Tables[0].Rows[i1]["fvdxmc"]) + "</a> </label>\r\n";
            strret += "  \r\n";
            strret += "  </div>\r\n";
            strret += "  \r\n";


        }
        ds.Dispose();
        sda.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();

        strret += "\r\n";
        return strret;
    }

    /// <summary>
    /// Lists objects as clickable tiles, each with a small script. With wjm "JHTZ" the list is
    /// limited to objects whose figlid equals the session's "qyytxid", and different target pages
    /// are used.
    /// </summary>
    public static string GetSeleRoom1(string wjm)
    {

        string strret = "";
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string fullstr = "select  * from  tb04dxmc  where    fiplsx>0   order by fiplsx";
        if (wjm == "JHTZ")
        {
            fullstr = "select  * from  tb04dxmc  where    fiplsx>0 and  figlid=" + Convert.ToString(HttpContext.Current.Session["qyytxid"]) + "  order by fiplsx";
        }
        MySqlDataAdapter sda = new MySqlDataAdapter(fullstr, sqlConn);
        DataSet ds = new DataSet();
        sda.Fill(ds);
        for (int i1 = 0; i1 < ds.Tables[0].Rows.Count; i1++)
        {
            string webstr = "";
            // Objects with fidxsl 1 link to fjhb0 ("JHTZ") or fjhb1, all others to fjhb2 ("JHTZ")
            // or fjhb3. The object id is passed as dxid.
            if (Convert.ToInt32(ds.Tables[0].Rows[i1]["fidxsl"]) == 1)
            {
                if (wjm == "JHTZ")
                {
                    webstr = "fjhb0.aspx";
                }
                else
                {
                    webstr = "fjhb1.aspx";
                }

            }
            else
            {
                if (wjm == "JHTZ")
                {
                    webstr = "fjhb2.aspx";
                }
                else
                {
                    webstr = "fjhb3.aspx";
                }
            }

            strret += " \r\n";
            strret += "      <a href=\"" + webstr + "?dxid=" + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + "\">\r\n";
            // The div id "orderbiu"+id is unique per object, and the script below declares a
            // global variable and click handler of the same name.
            strret += "        <div class=\"regionbiui\" id=\"orderbiu" + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + "\">" + Convert.ToString(ds.Tables[0].Rows[i1]["fvdxmc"]) + "</div>\r\n";
            strret += "      </a>\r\n";
            strret += "\r\n<script  type=\"text/javascript\"> \r\n";
            strret += "var orderbiu" + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + " = document.getElementById(\"orderbiu" + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + "\");\r\n";
            strret += "\r\n";
            strret += "    orderbiu" + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + ".onclick = function () {\r\n";
            strret += "        orderbiu" + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + "fn();\r\n";
            strret += "    }\r\n";
            strret += "    function orderbiu" + Convert.ToString(ds.Tables[0].Rows[i1]["id"]) + "fn() {\r\n";
            // The handler works on the names orderbiu and ordershow, not on the per-object
            // variable above, and then navigates to "#".
            strret += "        orderbiu.style.display = \"none\";\r\n";
            strret += "        ordershow = false;\r\n";
            strret +="        window.location.href = \"#\"\r\n";
            strret += "    }\r\n";
            strret += "\r\n</script> \r\n";
            strret += "  \r\n";


        }
        ds.Dispose();
        sda.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();

        strret += "\r\n";

        return strret;
    }
    /// <summary>
    /// Maps slot "0" to "4" to a lesson-pair label after the prefix Nodi; "2" gives Nodi+"5-6节".
    /// Any other value gives "".
    /// </summary>
    public static string Getfijcxh(string fijcxh,string Nodi)
    {
        string strret = "";
        switch (fijcxh)
        {

            case "0":
                strret = Nodi + "1-2节";
                break;
            case "1":
                strret = Nodi + "3-4节";
                break;
            case "2":
                strret = Nodi + "5-6节";
                break;
            case "3":
                strret = Nodi + "7-8节";
                break;
            case "4":
                strret = Nodi + "9-10节";
                break;
        }

        return strret;
    }
    /// <summary>
    /// 0 是允许 1 是不允许
    /// </summary>
    /// <param name="fidxid"></param>
    /// <param name="firyid"></param>
    /// <param name="fipbxm"></param>
    /// <returns></returns>
    public static bool Getpbxm(string fidxid,string firyid,string fipbxm)
    {
        // Returns true when the booker's name must be masked. It returns false, showing the name,
        // when masking is off for the object (fipbxm "0"), the booker is the session user, the
        // session user type is "0", or the session user manages the object (figlid). The checks
        // run in that order, so the database count runs only when the first three do not apply.
        bool bRet = true;
        if (fipbxm == "0")
        {
            bRet = false;
        }else if (firyid == Convert.ToString(HttpContext.Current.Session["qyytxid"]))
        {
            bRet = false;
        }else if (Convert.ToString(HttpContext.Current.Session["qyytxfiyhlx"]) == "0")
        {
            bRet = false;
        }else if (Countrecord("tb04dxmc"," id="+ fidxid + " and  figlid="+Convert.ToString(HttpContext.Current.Session["qyytxid"])) >0)
        {
            bRet = false;
        }
            return bRet;
    }

    /// <summary>
    /// 编辑字符串 bz="web" 网页
    /// </summary>
    /// <param name="fidxid"></param>
    /// <param name="fijcxh"></param>
    /// <param name="fvrqbm"></param>
    /// <param name="bz"></param>
    /// <returns></returns>
    public static string Getfvyhxm(string fidxid, string fijcxh, string fvrqbm, string bz)
    {
        // Returns the text of one grid cell, or "" when the object has no booking for that slot
        // and day.
        string strret = "";
        string firyid = "";
        string fipbxm = GetIdContent("tb04dxmc", "fipbxm", " id=" + fidxid);
        if (Countrecord("tb06yyjh", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'") > 0)
        {
            // With several bookings in the cell, each appears on its own line in id order as
            // "name(qty)", or as "****(qty)" when Getpbxm masks it. The count query runs twice
            // here.
            if (Countrecord("tb06yyjh", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'") > 1)
            {
                string StrConn = GetConnstr();
                MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
                sqlConn.Open();
                string fullstr = "select  * from  tb06yyjh  where   fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "' order by id";
                MySqlDataAdapter sda = new MySqlDataAdapter(fullstr, sqlConn);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                for (int i3 = 0; i3 < ds.Tables[0].Rows.Count; i3++)
                {
                    if (Getpbxm(fidxid, Convert.ToString(ds.Tables[0].Rows[i3]["firyid"]), fipbxm))
                    {
                       
                            strret = strret + "****(" + Convert.ToString(ds.Tables[0].Rows[i3]["fidxsl"]) + ")<br>";

                    }
                    else
                    {
                       
                       strret = strret + GetIdContent("ta02yhmc", "fvyhxm", " id=" + Convert.ToString(ds.Tables[0].Rows[i3]["firyid"])) + "(" + Convert.ToString(ds.Tables[0].Rows[i3]["fidxsl"]) + ")<br>";
                    }
                }
                ds.Dispose();
                sda.Dispose();
                sqlConn.Close();
                sqlConn.Dispose();
               
            }
            else if (Convert.ToInt32(GetIdContent("tb04dxmc", "fidxsl", " id=" + fidxid))  > 1)
            {
                // Single booking on an object whose fidxsl exceeds 1. A booking quantity of "0"
                // shows just the name, any other quantity shows "name(qty)", and masking replaces
                // either with "****".
                if (GetIdContent("tb06yyjh", "fidxsl", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'") == "0")
                {
                    firyid = GetIdContent("tb06yyjh", "firyid", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'");
                    if (Getpbxm(fidxid, firyid, fipbxm))
                    {
                        strret = "****";
                    }
                    else
                    {
                        strret = GetIdContent("ta02yhmc", "fvyhxm", " id=" + firyid);
                    }
                }
                else
                {
                    firyid = GetIdContent("tb06yyjh", "firyid", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'");
                    if (Getpbxm(fidxid, firyid, fipbxm))
                    {
                        strret = "****";
                    }
                    else
                    {
                        strret = GetIdContent("ta02yhmc", "fvyhxm", " id=" + firyid) + "(" + GetIdContent("tb06yyjh", "fidxsl", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'") + ")";
                    }
                }


            }
            else
            {
                // Single booking on an object whose fidxsl is 1 or less: the name, or "****" when
                // masked.
                firyid = GetIdContent("tb06yyjh", "firyid", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'");
                if (Getpbxm(fidxid, firyid, fipbxm))
                {
                    strret = "****";
                }
                else
                {
                    strret = GetIdContent("ta02yhmc", "fvyhxm", " id=" + GetIdContent("tb06yyjh", "firyid", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'"));
                }

                // Only in "WEB" mode, and only in this branch, the session user's own booking is
                // wrapped in bold blue.
                if (bz == "WEB")
                {
                    // Matches on firyid rather than on the shown text. Getpbxm never masks the
                    // session user's own booking, so the highlighted text is always the real name.
                    if (GetIdContent("tb06yyjh", "firyid", " fidxid=" + fidxid + " and fijcxh=" + fijcxh + " and fvrqbm='" + fvrqbm + "'") == Convert.ToString(System.Web.HttpContext.Current.Session["qyytxid"]))
                    {
                        strret = "<font style =\"color:rgb(0,0,255) ;font-weight:bold;\">" + strret + "</font>";
                    }

                }


            }


        }
        else
        {
            strret = "";
        }

        return strret;

    }


    /// <summary>
    /// Appends an audit row to ta03rzjl: NULL for the automatic id, then the session user id, the
    /// current time, the escaped text ftcznr and the client address. Returns true when a row was
    /// inserted.
    /// </summary>
    public static bool Writeta03rzjl(string ftcznr)
    {
        bool bRet = false;

        string StrSql = "( NULL, ";


        // Convert.ToInt32 of a missing session value gives 0, so entries without a logged-in user
        // are recorded under user 0.
        StrSql += " " + Convert.ToInt32(System.Web.HttpContext.Current.Session["qyytxid"]) + ",";
        // DateTime.Now is formatted with the server's current culture, so the stored time text
        // follows that culture.
        StrSql += " '" + DateTime.Now + "',";
        // A null text is stored as an empty string. Escaping keeps quotes inside the SQL literal.
        StrSql += " '" + MySqlHelper.EscapeString(ftcznr ?? "") + "',  ";
        StrSql += " '" + MySqlHelper.EscapeString(Convert.ToString(HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"])) + "'  ";
        StrSql += " )  ";
        int i1 = InsertTable1("ta03rzjl", StrSql);
        if (i1 > 0)
        {
            bRet = true;
        }
        else
        {
            bRet = false;
        }

        return bRet;

    }

    /// <summary>
    ///  //写系统版本号
    /// </summary>
    /// <returns></returns>
    public static string WriteCopy()
    {
        // Builds the page footer from the mnxtdw, mnxtmc and mnvers settings plus the credit text.
        // A missing key throws from ToString.
        string strRet = "";
        strRet += " <div class=\"footer small bg-info tr\">\r\n";
        strRet += "    <div>" + ConfigurationManager.AppSettings["mnxtdw"].ToString() + "</div>\r\n";
        strRet += "    <div>&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"http://www.school.example\" target=\"_blank\" title=\"" + ConfigurationManager.AppSettings["mnxtmc"].ToString() + "\">" + ConfigurationManager.AppSettings["mnxtmc"].ToString() + "</a>&nbsp;&nbsp;&nbsp;&nbsp; " + ConfigurationManager.AppSettings["mnvers"].ToString() + "</div>\r\n";
        if (QHDEDUPAGE.IsWap())
        {
            strRet += "    <div>&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"http://www.vendor.example\" title=\"示例软件工作室\" target=\"_blank\">" + WriteAuthor().Replace("示例软件工作室","示例软件工作室<br/>") + "</a></div>\r\n";
            strRet += "  <div   class=\"edufoot\">";
            strRet += " <img    class=\"edufootimg\"  src=\"Content/images/eduwx.jpg\">";
            strRet += "  </div>";
            strRet += "  </div>";
        }
        else
        {
            strRet += "    <div>&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"http://www.vendor.example\" title=\"示例软件工作室\" target=\"_blank\">" + WriteAuthor() + "</a></div>\r\n";
            strRet += "  </div>";
        }
       
        return strRet;
    }

    /// <summary>
    /// Returns the fixed credit text shown in the footer.
    /// </summary>
    public static string WriteAuthor()
    {
        string strRet = "";
        strRet += "开发：示例软件工作室&nbsp;&nbsp;&nbsp;&nbsp;美工：王明&nbsp;&nbsp;&nbsp;&nbsp;代码：李华&nbsp;&nbsp;&nbsp;&nbsp;000-0000-0000";

        return strRet;
    }
    /// <summary>
    /// 写标题
    /// </summary>
    /// <returns></returns>
    public static string ReadTitle()
    {
        // Returns the site title from the "mnxtmc" setting; a missing key throws.
        string strRet = "";
        strRet += ConfigurationManager.AppSettings["mnxtmc"].ToString();
       

        return strRet;
    }


    /// <summary>
    /// 写学校
    /// </summary>
    /// <returns></returns>
    public static string Writemnxtdw()
    {
        // Returns the organisation name from the "mnxtdw" setting; a missing key throws.
        string strRet = "";
        strRet += ConfigurationManager.AppSettings["mnxtdw"].ToString();
       

        return strRet;
    }

    /// <summary>
    /// 写周次
    /// </summary>
    /// <param name="xh">周序号</param>
    /// <param name="bz">标志</param>
    /// <returns></returns>
    public static string ReadWeek1(string xh, string bz)
    {
        // One-based week label: xh "0" gives "第1周" followed by bz. xh must be integer text.
        string strRet = "";
        strRet = "第" + (Convert.ToInt32(xh) + 1) + "周" + bz;
        return strRet;
    }


    /// <summary>
    /// 写周次
    /// </summary>
    /// <param name="xh">序号</param>
    /// <param name="bz">标志</param>
    /// <returns></returns>
    public static string ReadWeek(string xh, string bz)
    {
        // Relative week label: "0" gives "本周"+bz and "2" gives "下2周"+bz. Values other than "0"
        // must parse as integers.
        string strRet = "";
        if (xh == "0")
        {
            strRet = "本周" + bz;
        }
        else
        {
            strRet = "下" + Convert.ToInt32(xh) + "周" + bz;
        }

        return strRet;
    }

    /// <summary>
    /// 写下拉框选项
    /// </summary>
    /// <param name="templist">默认选项</param>
    /// <param name="SMC">下拉名称</param>
    /// <param name="LWZ">占位文字</param>
    /// <returns></returns>
    public static string RxymcList(string templist, string SMC, string LWZ)
    {
        // Builds a select whose options come from the pipe-separated fvxymc field of the ta01xtpz
        // row with id 1. The option equal to templist is marked selected.
        string strRet = "";
        string sx = GetIdContent("ta01xtpz", "fvxymc", " id=1");

        string[] temp = sx.Split('|');

        strRet = " <select size=\"1\" name=\"" + SMC + "\" id=\"" + SMC + "\" " + "  title=\"所属学院\"" + "  class=\"form-control col-md-7 col-xs-12\">";
        // A non-empty LWZ swaps in a fixed-width opening tag without the form classes and adds a
        // first placeholder option with value "0", marked selected.
        if (LWZ.Length > 0)
        {
            strRet = " <select size=\"1\" name=\"" + SMC + "\" id=\"" + SMC + "\" " + "  title=\"所属学院\"" + "  style=\"width:220px;\" >";
            strRet = strRet + "<option selected value=\"0\">" + LWZ + "</option>";
        }
        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i] == templist)
            {
                strRet = strRet + "<option selected value=\"" + temp[i] + "\">" + temp[i] + "</option>";
            }
            else
            {
                strRet = strRet + "<option value=\"" + temp[i] + "\">" + temp[i] + "</option>";
            }

        }

        strRet = strRet + "</select>";
        return strRet;
    }

    /// <summary>
    /// 写下拉选项 数据库表ID
    /// </summary>

    public static string RFieldList(string SeleName, string STable, string SField,string SeleID, string Swidth, string Iszero, string StrSql)
    {
        // Builds a select over the rows of STable matching StrSql, with option values from id and
        // labels from SField; the row whose id text equals SeleID is preselected. A non-empty
        // Iszero adds a leading option of value "0". StrSql follows "and", so it must be a
        // complete condition.
        string StrConn = GetConnstr();
        MySqlConnection sqlConn = new MySqlConnection(StrConn);  //实例化SqlConnection
        sqlConn.Open();
        string StrSqls = "";
        string StrRet = "";
        if (STable.ToLower() == "ta02yhmc")
        {
            // For ta02yhmc, users with fiyhlx '100' are always left out of the list.
            StrSqls = "select  * from  " + STable + "  where fiyhlx <>'100'   and " + StrSql;
        }
        else
        {
            StrSqls = "select  * from  " + STable + " where 1=1  and  " + StrSql;
        }

        MySqlCommand cmd = new MySqlCommand(StrSqls, sqlConn);  //实例化SqlCommand
        MySqlDataReader sdr = cmd.ExecuteReader();  //实例化SqlDataReader
        StrRet += "<select name=\"" + SeleName + "\" id=\"" + SeleName + "\"  class=\"form-control\"  style=\"width:" + Swidth + "px;\">";
        if (Iszero.Length > 0)
        {
            StrRet += "<option value=\"0\" selected=\"selected\"/>" + Iszero + "</option>";
        }
        string temp = "";
        while (sdr.Read())
        {
            if (sdr.GetString("id") == SeleID)
            {
                temp = " selected=\"selected\" ";
            }
            else
            {
                temp = "";
            }
            if (STable.ToLower() == "ta02yhmc" && SField.ToLower() == "fvyhxm")
            {
                // User names are shown as "name--fvyhgh", so users with the same name can be told
                // apart.
                StrRet += "<option value =\"" + sdr.GetString("id") + "\"  " + temp + ">" + sdr.GetString(SField) + "--" + sdr.GetString("fvyhgh") + "</option>";
            }
            else
            {
                StrRet += "<option value =\"" + sdr.GetString("id") + "\"  " + temp + ">" + sdr.GetString(SField) + "</option>";
            }

        }
        StrRet += "</select>";
        sdr.Close();
        cmd.Dispose();
        sqlConn.Close();
        sqlConn.Dispose();
        return StrRet;
    }

    /// <summary>
    /// 生成预约课表 废止
    /// </summary>
    /// <param name="Datetimestr"></param>
    /// <param name="fidxid"></param>
    /// <param name="fijyxh"></param>
    /// <param name="pljy4"></param>
    /// <param name="pljy6"></param>
    /// <param name="pljy7"></param>
    /// <returns></returns>
    public static string NewClass1(string Datetimestr, string fidxid, int fijyxh, int pljy4, int pljy6, int pljy7)
    {
        // Picks the cell class for object fidxid, day Datetimestr and slot fijyxh from the
        // tb05pljy rules. Each later check overwrites earlier ones. Slot 4 with pljy4, a matching
        // type 2 slot rule, Saturday with pljy6, Sunday with pljy7, a covering type 3 range and a
        // type 4 day-slot rule each set "jsno_use". A type 5 rule sets "jsuse" last, overriding
        // all of these.
        string StrClass = "jsuse";
        string StrTable = "tb05pljy";
        int Scount1 = Countrecord(StrTable, " fijylx=3  and fidxid=" + fidxid + " and fvjyks<='" + Datetimestr + "'  and fvjyjs>='" + Datetimestr + "'");

        // Scount2 tells whether the object has any type 2 rule, and Scount3 whether one matches
        // this slot; both must be positive to block the slot.
        int Scount2 = Countrecord("tb05pljy", " fijylx=2  and fidxid=" + fidxid + " ");
        int Scount3 = Countrecord("tb05pljy", " fijylx=2  and fidxid=" + fidxid + " and fijyxh=" + fijyxh + "");
        // For types 4 and 5, fvjyks holds the day and fvjyjs holds the slot number as text.
        int Scount4 = Countrecord("tb05pljy", " fijylx=4  and fidxid=" + fidxid + " and fvjyks='" + Datetimestr + "' and fvjyjs='" + fijyxh + "'");
        int Scount5 = Countrecord("tb05pljy", " fijylx=5  and fidxid=" + fidxid + " and fvjyks='" + Datetimestr + "' and fvjyjs='" + fijyxh + "'");
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
        // ParseExact throws unless Datetimestr is exactly in yyyyMMdd form, e.g. "20240102".
        DateTime dt = DateTime.ParseExact(Datetimestr, "yyyyMMdd", culture);
        // DayOfWeek numbers Sunday as 0 and Saturday as 6, which the weekend checks below rely on.
        int iweek = Convert.ToInt32(dt.DayOfWeek);
        if (fijyxh == 4 && pljy4 > 0)
        {
            StrClass = "jsno_use";
        }

        if (Scount2 > 0 && Scount3 > 0)
        {
            StrClass = "jsno_use";
        }
        if (iweek == 6 && pljy6 > 0)
        {
            StrClass = "jsno_use";
        }
        if (iweek == 0 && pljy7 > 0)
        {
            StrClass = "jsno_use";
        }
        if (Scount1 > 0)
        {
            StrClass = "jsno_use";
        }
        if (Scount4 > 0)
        {
            StrClass = "jsno_use";
        }

        if (Scount5 > 0)
        {
            StrClass = "jsuse";
        }

        return StrClass;
    }

    /// <summary>
    /// 连接字符串
    /// </summary>
    /// <param name="oldarray"></param>
    /// <param name="newstr"></param>
    /// <returns></returns>
    public static string GroupData(string oldarray, string newstr)
    {
        // Merges two "a|n|c|text" records. Fields 0 and 2 come from oldarray, field 1 is the
        // integer sum, and field 3 joins both texts with a line break. Example: "x|2|y|A" and
        // "x|3|y|B" give "x|5|y|A<br/>B". Fields after the fourth are dropped.
        string[] temp = oldarray.Split('|');
        string[] temp1 = newstr.Split('|');
        temp[1] = Convert.ToString(Convert.ToInt32(temp[1]) + Convert.ToInt32(temp1[1]));
        temp[3] = temp[3] + "<br/>" + temp1[3];
        string strRet = temp[0] + "|" + temp[1] + "|" + temp[2] + "|" + temp[3];

        return strRet;
    }

    /// <summary>
    /// 获取课程信息
    /// </summary>
    /// <param name="ArrayClass"></param>
    /// <param name="bz"></param>
    /// <returns></returns>
    public static string GetFromArray(string ArrayClass, string bz)
    {
        // With bz "class", returns field 4 of a pipe record, or the whole string when it has no
        // pipe. Any other bz returns field 3, or "" without a pipe. Example: "a|1|b|t|c" gives "c"
        // for "class" and "t" otherwise; "class" on a four-field record throws.
        string strRet = "";
        if (bz == "class")
        {
            if (ArrayClass.IndexOf('|') > -1)
            {

                string[] temp = ArrayClass.Split('|');
                strRet = temp[4];
            }
            else
            {
                strRet = ArrayClass;
            }
        }
        else
        {
            if (ArrayClass.IndexOf('|') > -1)
            {

                string[] temp = ArrayClass.Split('|');
                strRet = temp[3];
            }
            else
            {
                strRet = "";
            }
        }
        return strRet;

    }








}
