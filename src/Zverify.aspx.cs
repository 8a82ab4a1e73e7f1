/*
 * Generates a five-character verification image on every request. It picks the characters with a
 * cryptographic random generator, keeps the text in session state, draws it in random fonts and
 * colours over random lines on a 120×40 bitmap, sprinkles random dots over it and writes the
 * result as PNG. The no-cache headers stop browsers and proxies from reusing an earlier image, so
 * each load matches the code now in the session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

public partial class Zverify : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Buffering holds the output, so headers can still be changed and any page markup dropped
        // before the image bytes are written.
        HttpContext.Current.Response.Buffer = true;
        HttpContext.Current.Response.Expires = 0;
        HttpContext.Current.Response.ExpiresAbsolute = System.DateTime.Now.AddDays(-1);
        HttpContext.Current.Response.AddHeader("pragma", "no-cache");
        HttpContext.Current.Response.AddHeader("cache-control", "private");
        HttpContext.Current.Response.CacheControl = "no-cache";
        string checkCode = String.Empty;
        Color[] colors = { System.Drawing.Color.Black, System.Drawing.Color.Red, System.Drawing.Color.Blue, System.Drawing.Color.Green, System.Drawing.Color.Orange, System.Drawing.Color.Brown, System.Drawing.Color.Brown, System.Drawing.Color.DarkBlue };
        string[] fonts = { "Microsoft YaHei", "微软雅黑", "雅黑", "Times\u00A0New\u00A0Roman", "MS\u00A0Mincho", "Book\u00A0Antiqua", "Gungsuh", "PMingLiU", "Impact" };
        // 27 characters: the digits 0, 1 and 7 and the letters I, O, Q, U, V and Z never appear in
        // a code.
        char[] character = { '2', '3', '4', '5', '6', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'R', 'S', 'T', 'W', 'X', 'Y' };
        Random rnd1 = new Random();
        using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            byte[] buf = new byte[4];
            for (int i = 0; i < 5; i++)
            {
                rng.GetBytes(buf);
                // Each character takes four random bytes read as an unsigned int, reduced modulo
                // 27; e.g. a value of 100 gives 100 % 27 = 19, which selects 'N'.
                checkCode += character[BitConverter.ToUInt32(buf, 0) % (uint)character.Length];
            }
        }
        // The code is kept only in session state; the client receives it only as pixels in the
        // image.
        HttpContext.Current.Session["qyytxverify"] = checkCode;

        Bitmap image = new Bitmap(120, 40);
        Graphics g = Graphics.FromImage(image);
        g.Clear(Color.White);
        // Ten background lines whose x coordinates stay below 100, although the bitmap is 120
        // wide.
        for (int i = 0; i < 10; i++)
        {
            int x1 = rnd1.Next(100);
            int y1 = rnd1.Next(40);
            int x2 = rnd1.Next(100);
            int y2 = rnd1.Next(40);
            Color color = colors[rnd1.Next(colors.Length)];
            using (Pen pen = new Pen(color)) g.DrawLine(pen, x1, y1, x2, y2);
        }
        for (int i = 0; i < checkCode.Length; i++)
        {
            int findex = rnd1.Next(fonts.Length);
            string fname = fonts[findex];
            float fsize = 18;
            Font f = new System.Drawing.Font(fname, fsize);
            Brush b = new System.Drawing.SolidBrush(colors[rnd1.Next(colors.Length)]);
            // Characters are placed 20 px apart from x = 8, so five characters start at 8, 28, 48,
            // 68 and 88, all at y = 8.
            g.DrawString(checkCode[i].ToString(), f, b, i * 20 + 8, 8);
            f.Dispose();
            b.Dispose();
        }
        // The 100 single pixels are drawn after the text, so they lie over it.
        for (int i = 0; i < 100; i++)
        {
            int x = rnd1.Next(image.Width);
            int y = rnd1.Next(image.Height);
            Color color = colors[rnd1.Next(colors.Length)];
            image.SetPixel(x, y, color);
        }

        Response.Buffer = true;
        Response.ExpiresAbsolute = System.DateTime.Now.AddMilliseconds(0);
        Response.Expires = 0;
        Response.CacheControl = "no-cache";
        Response.AppendHeader("Pragma", "No-Cache");
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        try
        {
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // ClearContent discards anything already buffered, so the response body holds only the
            // PNG bytes.
            Response.ClearContent();
            Response.ContentType = "image/Png";
            Response.BinaryWrite(ms.ToArray());
        }
        finally
        {
            image.Dispose();
            g.Dispose();
        }
    }
}
