/*
 * Builds HTML emails for quote requests and cab bookings and hands them to MailServices. Each
 * public method fills the placeholder tags of a fixed HTML template with escaped user input and
 * sends the result to a fixed recipient. It reports success only when the response's error code is
 * zero. Every value passes through HtmlEncode before insertion, so user text cannot add markup to
 * the message.
 */
using System;
using taldetra.TO;
using taldetra.Services;
using System.Threading.Tasks;

namespace taldetra
{
    public class Mailer
    {
        /// <summary>
        /// Recipient for quote requests; booking mail uses the separate field below it.
        /// </summary>
        private static String cabsQuoteEmail = "info@cabcompany.example";
        private static String cabsBookingMail = "info@cabcompany.example";

        public async static Task<bool> SendQuoteMail(string nameSurname, string contactNo, string email, string userrequest)
        {
            string mailSubject = "Cabs+ Quote Request";
            var mailMessage = "<html><h3>Cabs+ Quote Request - This is an automated message.</h3><label><b> Name & Surname : </b></label><br><span>[NAMESURNAME] </span><br><br><label><b> Contact No : </b></label ><br><span>[CONTACTNO] </span><br><br><label><b> Email :</b></label ><br><span>[EMAIL] </span><br><br><label><b> Request : </b></label><br><span>[REQUEST] </span><br><br></html>";

            // Each tag appears once in the template. A null input makes HtmlEncode return null,
            // and String.Replace with a null replacement removes the tag, so that field is left
            // blank.
            mailMessage = mailMessage.Replace("[NAMESURNAME]", HtmlEncode(nameSurname));
            mailMessage = mailMessage.Replace("[CONTACTNO]", HtmlEncode(contactNo));
            mailMessage = mailMessage.Replace("[EMAIL]", HtmlEncode(email));
            mailMessage = mailMessage.Replace("[REQUEST]", HtmlEncode(userrequest));

            var mailServices = new MailServices();
            // Message is left empty, and the body is sent only as MessageHtml.
            var mailResponse = await mailServices.SendMail(new MailTO
            {
                To = cabsQuoteEmail,
                AppID = "YOUR_APP_ID",
                Message = "",
                MessageHtml = mailMessage,
                Subject = mailSubject,
                Secret = "YOUR_MAIL_SECRET"
            });

            // Any non-zero error value becomes false, and the caller gets no detail about the
            // cause.
            if (mailResponse.error == 0)
                return true;

            return false;
        }

       

        public async static Task<bool> SendBookingMail(string pickupTown, string pickupAddress, string dropoffTown, string dropOffAddress, string noOfPassengers, string pickupDate, string pickupTime, string contactNo, string contactEmail)
        {
            string mailSubject = "Cabs+ Booking";
            var mailMessage = "<html><h3>Cabs+ Booking - This is an automated message. Please do not reply directly to this email. You will be contacted shorty.</h3><label><b> Pick up Town : </b></label><br><span>[PICKUPTOWN] </span><br><br><label><b> Pick up Address : </b></label ><br><span>[PICKUPADDRESS] </span><br><br><label><b> Drop off Town :</b></label ><br><span>[DROPOFFTOWN] </span><br><br><label><b> Dropoff Address : </b></label><br><span>[DROPOFFADDRESS] </span><br><br><label><b> No of Passengers : </b></label><br><span>[NOOFPASSENGERS] </span><br><br><label><b> Pick up Date : </b></label><br><span>[PICKUPDATE] </span><br><br><label><b> Pick up Time : </b></label><br><span>[PICKUPTIME] </span><br><br><label><b> Contact No :</b></label><br><span>[CONTACTNO] </span><br><br><label><b> Email : </b></label ><br><span>[EMAIL] </span><br><br></html>";

            // Nine tags are filled here. Every value, including the date and time, arrives as a
            // string already formatted by the caller.
            mailMessage = mailMessage.Replace("[PICKUPTOWN]", HtmlEncode(pickupTown));
            mailMessage = mailMessage.Replace("[PICKUPADDRESS]", HtmlEncode(pickupAddress));
            mailMessage = mailMessage.Replace("[DROPOFFTOWN]", HtmlEncode(dropoffTown));
            mailMessage = mailMessage.Replace("[DROPOFFADDRESS]", HtmlEncode(dropOffAddress));
            mailMessage = mailMessage.Replace("[NOOFPASSENGERS]", HtmlEncode(noOfPassengers));
            mailMessage = mailMessage.Replace("[PICKUPDATE]", HtmlEncode(pickupDate));
            mailMessage = mailMessage.Replace("[PICKUPTIME]", HtmlEncode(pickupTime));
            mailMessage = mailMessage.Replace("[CONTACTNO]", HtmlEncode(contactNo));
            mailMessage = mailMessage.Replace("[EMAIL]", HtmlEncode(contactEmail));

            var mailServices = new MailServices();
            var mailResponse = await mailServices.SendMail(new MailTO
            {
                To = cabsBookingMail,
                AppID = "YOUR_APP_ID",
                Message = "",
                MessageHtml = mailMessage,
                Subject = mailSubject,
                Secret = "YOUR_MAIL_SECRET"
            });

            // Same result mapping as the quote mail: error 0 means sent, and anything else means
            // false.
            if (mailResponse.error == 0)
                return true;

            return false;

        }

        /// <summary>
        /// Escapes the five HTML-special characters. The &amp; is replaced first, because doing it
        /// later would turn the &amp; of an already produced &amp;lt; into &amp;amp;lt;. Example:
        /// Tom &amp; "Jo" &lt;x&gt; becomes Tom &amp;amp; &amp;quot;Jo&amp;quot; &amp;lt;x&amp;gt;.
        /// </summary>
        private static string HtmlEncode(string value)
        {
            // Null passes straight through instead of throwing.
            if (value == null)
                return null;

            return value.Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("'", "&#39;");
        }
    }
}
