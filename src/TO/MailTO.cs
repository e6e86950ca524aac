/*
 * Mail request body that MailServices.SendMail serialises to JSON; every field is a string.
 */
namespace taldetra.TO
{
	public class MailTO
	{
		public string To { get; set; }
		public string Message { get; set; }
        public string MessageHtml { get; set; }
		public string Subject { get; set; }
		public string AppID { get; set; }
		public string Secret { get; set; }
	}
}
