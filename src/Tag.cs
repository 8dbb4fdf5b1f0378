/*
 * Plain settable data for one tag: id, display and sort text, hook flag, colours.
 */
namespace Raldelio{
	public class Tag
	{
		public int Id { get; set; }
		public string DisplayStr { get; set; }
		public string SortStr { get; set; }
		public bool Hook { get; set; }
		// カードに描く色 (r, g, b)
		public int[] TagColors { get; set; }
	}
}
