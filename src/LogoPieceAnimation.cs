/*
 * Blows the logo pieces away one after another, like debris in the wind. Start gives each piece a
 * random timing offset, drift velocity and spin rate, and spreads their start times evenly over
 * Duration. After StartupDelay, Update advances a shared clock and a Perlin-noise gust strength,
 * then moves each piece whose start time has passed. A piece plays one sound when it starts and is
 * destroyed ten seconds later. SortNodes, run from the context menu, orders the pieces so the
 * largest x + y goes first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogoPieceAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform[] Pieces;

    [SerializeField]
    private AudioSource AudioSource;

    [SerializeField]
    private AudioClip[] Sounds;

	private float pieceDelay;

	private float[] delays;
	private Vector3[] velocites;
	private float[] angulars;
	private bool[] soundPlayed;

	private float delayTimer;

	private float t;
	private float strength;

	private float time;

    [SerializeField]
    private Vector3 Wind = new Vector3(2f, 1f, 0f);
	[SerializeField]
	private float StartupDelay = 1f;
	[SerializeField]
	private float Duration = 15f;
	[SerializeField]
	private float DelayRand = 1f;
	[SerializeField]
    private float VelocityRand = 1f;
	[SerializeField]
    private float AngularRand = 30f;

    [ContextMenu("Sort Nodes")]
	private void SortNodes()
    {
		var sortedPieces = new List<Transform>(Pieces);
		sortedPieces.Sort(new NodeComparer());
        Pieces = sortedPieces.ToArray();
    }

	private void Start()
	{
		delays = new float[Pieces.Length];
		velocites = new Vector3[Pieces.Length];
		angulars = new float[Pieces.Length];
		
		for (var i = 0; i < Pieces.Length; i++)
		{
			delays[i] = Random.Range(-DelayRand, DelayRand);
			velocites[i] = Random.insideUnitCircle * VelocityRand;
			angulars[i] = Random.Range(-AngularRand, AngularRand);
		}

		soundPlayed = new bool[Pieces.Length];

		// For example, 30 pieces with a Duration of 15 start every 0.5 s, each shifted by up to
		// ±DelayRand.
		pieceDelay = Duration / Pieces.Length;
	}

    void Update()
    {
        delayTimer += Time.deltaTime;

        if (delayTimer < StartupDelay)
            return;
		
        t += Time.deltaTime / Duration;

		// One gust strength is shared by all pieces this frame, and the 0.15 offset keeps it above
		// zero for Perlin values in the usual 0 to 1 range.
		strength = Mathf.PerlinNoise(time, time) + 0.15f;
		time += Time.deltaTime;

        for (var i = 0; i < Pieces.Length; i++)
        {
            AnimatePiece(i);
        }
    }

    private void AnimatePiece(int i)
    {
        var delay = i * pieceDelay + delays[i];

        if (time < delay)
			return;

        // A negative random offset can give the first pieces a negative start; it is clamped so
        // their elapsed time counts from zero.
        if (delay < 0)
            delay = 0;

        var node = Pieces[i];

		// Ten seconds after its start, a piece is destroyed. On later frames the destroyed
		// reference compares equal to null, and the method still returns here.
		if (time - delay >= 10f)
		{
			if (node != null)
			{
				Destroy(node.gameObject);
			}

			return;
		}

		if (!soundPlayed[i])
		{
			soundPlayed[i] = true;
			SoundUtility.Play(Sounds, AudioSource);
		}

		// Eases motion in over the first second: half effect at 0.5 s, full effect from 1 s on.
		var magnitude = Mathf.Clamp01(time - delay);

		var velocity = Wind + velocites[i] * strength;
		node.transform.position += velocity * Time.deltaTime * magnitude;
        node.rotation = Quaternion.AngleAxis((time - delay) * angulars[i] * magnitude, Vector3.forward);
    }

	private class NodeComparer: Comparer<Transform>
	{
		public override int Compare(Transform x, Transform y)
		{
			var xV = x.position.x + x.position.y;
			var yV = y.position.x + y.position.y;

			// The negated comparison sorts in descending order of x + y.
			return -xV.CompareTo(yV);
		}
	}
}
