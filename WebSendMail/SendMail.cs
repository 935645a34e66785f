/*
 * Sends one HTML email through an SMTP server using a username and password. Callers either set
 * the seven public fields and call Send(), which requires all of them to be non-null, or pass the
 * values to the overload directly, which builds the client and message.
 */
using System;
using System.Security;
using System.Net;
using System.Net.Mail;

namespace WebSendMail
{
	public class SendMail
	{
		
		public string From;

		public string To;

		public string Subject;

		public string Body;

		public string Server;

		public string UserName;

		public string PassWord;

		public void Send()
		{
			// Any null field, including an empty subject left unset, throws instead of sending.
			if(From!=null && To!=null && Subject!=null && Body!=null && Server!=null && UserName!=null && PassWord!=null)
			{
				Send(From,To,Subject,Body,Server,UserName,PassWord);
			}
			else throw new Exception("邮件地址错误或信息不完整。");
		}

		public void Send(string from,string to,string subject,string body,string SmtpServer,string SendUserName,string SendPassWord)
		{
			try
			{
				SmtpClient client = new SmtpClient(SmtpServer);
				// This must precede setting Credentials, because setting it to false clears
				// Credentials.
				client.UseDefaultCredentials=false;
				
				client.Credentials = new NetworkCredential(SendUserName, SendPassWord);
				client.DeliveryMethod = SmtpDeliveryMethod.Network;
				MailMessage Message =new MailMessage(from,to,subject,body);
				Message.BodyEncoding = System.Text.Encoding.Default;
				Message.IsBodyHtml = true; //邮件采用HTML格式
				client.Send(Message); //发送Email
			}

			catch (Exception ex)
			{
				// Callers receive a plain Exception carrying only the original message, without
				// its type or inner exception.
				throw new Exception(ex.Message);
			}
		}
	}
}
