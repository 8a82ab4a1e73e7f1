/*
 * Sends one HTML e-mail built from the six strings given to the constructor. Send sets UTF-8 for
 * the subject and body, adds at most one file attachment, and hands the message to an SmtpClient
 * created without arguments, so the host and credentials come from configuration.
 */
using System;
using System.Net.Mail;

/// <summary>
/// 发送HTML邮件，服务器取自 web.config 的 mailSettings
/// </summary>
public class ZQHDEDUEMAIL
{
    private string mailto, toname, subject, body, attachment, mailfrom;

    public ZQHDEDUEMAIL(string mailto, string toname, string subject, string body, string attachment, string mailfrom)
    {
        this.mailto = mailto;
        this.toname = toname;
        this.subject = subject;
        this.body = body;
        this.attachment = attachment;
        this.mailfrom = mailfrom;
    }

    /// <summary>
    /// 发送邮件，成功返回true
    /// </summary>
    public bool Send()
    {
        try
        {
            // A malformed sender or recipient address throws here, and the catch below turns that
            // into false.
            using (MailMessage msg = new MailMessage(new MailAddress(mailfrom), new MailAddress(mailto, toname)))
            {
                msg.Subject = subject;
                msg.Body = body;
                msg.IsBodyHtml = true;
                msg.SubjectEncoding = System.Text.Encoding.UTF8;
                msg.BodyEncoding = System.Text.Encoding.UTF8;
                if (attachment != "")
                {
                    msg.Attachments.Add(new Attachment(attachment));
                }
                new SmtpClient().Send(msg);
            }
            return true;
        }
        catch
        {
            return false;
        }
    }
}
