/*
 * Shared result types: Error codes, and Request, which carries a service call's payload together
 * with its outcome.
 */
using System.Xml.Serialization;
using System.Net.Http;
using Newtonsoft.Json;

namespace taldetra
{
	public enum Error
	{
		Success,
		AuthError,
		CommError,
		Failed,
		NotFound,
		MailError,
        InUse
	}


	public class Request
	{
		public object payload;
		public Error error;
	}

}
