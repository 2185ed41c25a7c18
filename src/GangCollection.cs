using System.Collections.Generic;

/// <summary>
/// A list of gangs with lookup by Id through a cache dictionary that is rebuilt when needed.
/// </summary>
public class GangCollection : List<Gang>
{
	public GangCollection()
	{
	}

	public Gang this[string id]
	{
		get
		{
			// The cache is rebuilt whenever its size differs from the list's, for example after
			// Add; when ids repeat, the later gang wins, and an unknown id returns null.
			if (dic.Count != Count)
			{
				dic.Clear();
				for (var i = 0; i < Count; i++)
				{
					var item = this[i];
					dic[item.Id] = item;
				}
			}
			Gang result = null;
			dic.TryGetValue(id, out result);
			return result;
		}
	}
	private Dictionary<string, Gang> dic = new Dictionary<string, Gang>();

	internal void StartInvestigation(Gang gang)
	{
		// Flags the gang, adds it, then tells city hall, so city hall sees the gang already in the
		// list.
		gang.IsBeingInvestigated = true;

		Add(gang);

		GameManager.State.CityHall.OnGangInvestigationStarted(gang);
	}
}
