/*
 * News item that NewsServices.GetNews deserialises from the backend.
 */
namespace taldetra.TO
{
	public class NewsTO
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
	}
}
