// Stands in for the input package's InputAction: a named action with its id and category.
namespace Rewired
{
	public class InputAction
	{
		internal InputAction(int id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public int id { get; private set; }
		public string name { get; private set; }
		public string descriptiveName { get { return name; } }
		public string categoryName { get { return ReInput.CategoryOf(id); } }
	}
}
