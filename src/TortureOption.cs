/*
 * Exposes a torture entry's data read-only, deriving title and description from its type rather
 * than the entry, and loading a sound on each read of Sound.
 */
using System;
using UnityEngine;

public class TortureOption {
	private GangTortureData data;
	public TortureOption(GangTortureData data) {
		this.data = data;
	}

	public String Id {
		get {
			return data.Id;
		}
	}

	public GangTortureTypes Type {
		get {
			return data.Type;
		}
	}

	public String Title {
		get {
			return GangTortureTypesExtensions.GetTitle(data.Type);
		}
	}

	public String Description {
		get {
			return GangTortureTypesExtensions.GetDescription(data.Type);
		}
	}

	public int HP {
		get {
			return data.HP;
		}
	}

	public int WP {
		get {
			return data.WP;
		}
	}

	public AudioClip Sound {
		get {
			// The path ends in the Type value's string form; Resources.Load returns null when no
			// clip exists there.
			return Resources.Load<AudioClip>("Sounds/Tortures/" + data.Type);
		}
	}
}
