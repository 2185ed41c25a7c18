/*
 * Blends a material's color and emission between visual states: dusty, darkened, selected and
 * active, active, or default. Each flag setter ignores assignments that change nothing; otherwise
 * it restarts the blend by setting time to 0 and snapshots the current colors, so a new blend
 * starts wherever the previous one stopped. Update lerps from that snapshot towards the target of
 * the highest-priority state until time reaches 1. OnDestroy writes the original color and
 * emission back, because the Material reference is edited in place.
 */
using UnityEngine;

public class Map3DItemMaterial : MonoBehaviour
{
	[SerializeField]
	private Material Material;

	private readonly Color selectedColor = Color.white;
	private readonly Color selectedEmission = new Color(0.4f, 0.4f, 0.4f);

	private readonly Color activeColor = Color.white;
	private readonly Color activiceEmission = new Color(0.1f, 0.1f, 0.1f);

	private readonly Color dustyColor = new Color(0.6f, 0.6f, 0.6f);
	private readonly Color darkenedColor = new Color(0.4f, 0.4f, 0.4f);

	private bool isDusty;

	public bool IsDusty
	{
		get
		{
			return isDusty;
		}

		set
		{
			if (isDusty == value)
				return;

			isDusty = value;
			time = 0f;
			GetColorSnapshot();
		}
	}

	private bool isDarkened;

	public bool IsDarkened
	{
		get
		{
			return isDarkened;
		}

		set
		{
			if (isDarkened == value)
				return;

			isDarkened = value;
			time = 0f;
			GetColorSnapshot();
		}
	}

	private bool isActive;

	public bool IsActive
	{
		get
		{
			return isActive;
		}

		set
		{
			if (isActive == value)
				return;

			isActive = value;
			time = 0f;
			GetColorSnapshot();
		}
	}

	private bool isSelected;

	public bool IsSelected
	{
		get
		{
			return isSelected;
		}

		set
		{
			if (isSelected == value)
				return;

			isSelected = value;
			time = 0f;
			GetColorSnapshot();
		}
	}

	private Color defaultColor;

	private Color snapshotColor;

	private Color snapshopEmissionColor;

	private Color defaultEmission;

	/// <summary>
	/// Starts at 1 so that Update does nothing until some flag changes.
	/// </summary>
	private float time = 1f;

	private bool changed;

	private int emissionColorHash;

	private void Awake()
	{
		defaultColor = snapshotColor = Material.color;
	}

	private void GetColorSnapshot()
	{
		snapshotColor = Material.color;

		// The property ID is fetched lazily because a setter can run before Start has cached it.
		if (emissionColorHash == 0)
		{
			emissionColorHash = Shader.PropertyToID("_EmissionColor");
		}

		snapshopEmissionColor = Material.GetColor(emissionColorHash);
	}

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset; enabling the keyword
	/// lets _EmissionColor take effect.
	/// </summary>
	private void Reset()
	{
		if (Material != null)
		{
			Material.EnableKeyword("_EMISSION");
		}
	}

	private void Start()
	{
		Material.EnableKeyword("_EMISSION");

		if (emissionColorHash == 0)
		{
			emissionColorHash = Shader.PropertyToID("_EmissionColor");
		}

		defaultEmission = Material.GetColor(emissionColorHash);
		// The authored emission is remembered for OnDestroy, then emission is turned off until a
		// state asks for it.
		Material.SetColor(emissionColorHash, Color.black);
		changed = true;
	}

	private void Update()
	{
		if (time >= 1f)
			return;

		Color targetColor, targetEmission;

		// Priority: dusty, then darkened, then selected and active, then active, then default;
		// selected without active falls through to default.
		if (isDusty)
		{
			// Doubling the rate finishes the blend in 0.5 s, for example 25 frames at a deltaTime
			// of 0.02.
			time += Time.deltaTime * 2f;
			targetColor = dustyColor;
			targetEmission = Color.black;
		}

		else if (isDarkened)
		{
			time += Time.deltaTime * 2f;
			targetColor = darkenedColor;
			targetEmission = Color.black;
		}

		else
		{
			if (isSelected && isActive)
			{
				time += Time.deltaTime * 2f;
				targetColor = selectedColor;
				targetEmission = selectedEmission;
			}

			else if (isActive)
			{
				time += Time.deltaTime * 2f;
				targetColor = activeColor;
				targetEmission = activiceEmission;
			}

			else
			{
				time += Time.deltaTime * 2f;
				targetColor = defaultColor;
				targetEmission = Color.black;
			}
		}

		changed = true;
		// The clamp lands the final frame exactly on the target, and time reaching 1 stops further
		// updates.
		time = Mathf.Clamp01(time);
		Material.color = Color.Lerp(snapshotColor, targetColor, time);
		Material.SetColor(emissionColorHash, Color.Lerp(snapshopEmissionColor, targetEmission, time));
	}

	private void OnDestroy()
	{
		if (Material != null && changed)
		{
			Material.color = defaultColor;
			Material.SetColor(emissionColorHash, defaultEmission);
		}
	}
}
