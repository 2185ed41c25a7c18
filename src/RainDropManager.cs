/*
 * Spawns rain drops from a line segment at a rate that fades in and out with IsRaining. Start
 * caches the spawn line and the fall direction from the transform. Update blends a 0 to 1
 * multiplier over BlendTime, and Emitt turns the resulting rate into at most one drop per frame.
 * Cleanup prunes destroyed drops from the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RainDropManager : MonoBehaviour {

	public bool IsRaining { get; set; }

	[SerializeField]
	private RainDrop DropTemplate;
	[SerializeField]
	private float Length = 1f;
	[SerializeField]
	private float EmissionRate = 10f;
	[SerializeField]
	private float BlendTime = 3f;
	[SerializeField]
	private float SpeedMin = 2f;
	[SerializeField]
	private float SpeedMax = 5f;
	[SerializeField]
	private float SizeMin = 0.25f;
	[SerializeField]
	private float SizeMax = 1f;
	[SerializeField]
	private float LifeMin = 5f;
	[SerializeField]
	private float LifeMax = 10f;

	private Vector3 tangent;
	private Vector3 direction;
	private float rateMultiplier;
	private List<RainDrop> drops = new List<RainDrop>();
	private float timeSinceLastEmitt;
	private float timeSinceLastCleanup;

	private void OnDrawGizmosSelected() {
		Vector3 tan = GetTangent();
		Gizmos.color = Color.yellow;
		// Yellow shows the spawn line and red the fall direction.
		Gizmos.DrawLine(transform.position - tan * Length * 0.5f,transform.position + tan * Length * 0.5f);
		Vector3 dir = GetDirection();
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position,transform.position+dir*10f);
	}

	private void Start() {

		// The template stays inactive; CreateDrop activates each clone.
		DropTemplate.gameObject.SetActive(false);
		// These are cached once, with the tangent at half of Length, so rotating the object later
		// changes only the gizmos.
		tangent = GetTangent() * Length * 0.5f;
		direction = GetDirection();
	}

	private void Update() {
		if(IsRaining) {
			// With BlendTime 3 the rate reaches full 3 seconds after rain starts and fades out
			// over 3 seconds after it stops.
			rateMultiplier += Time.deltaTime / BlendTime;
		}else{
			rateMultiplier -= Time.deltaTime / BlendTime;
		}
		rateMultiplier = Mathf.Clamp01(rateMultiplier);

		Emitt(rateMultiplier * EmissionRate);

	}

	private void Emitt( float rate ) {
		timeSinceLastEmitt += Time.deltaTime;
		// At rate zero, 1/rate is infinity and nothing spawns; at rate 5 drops need at least 0.2
		// seconds between them.
		if(timeSinceLastEmitt<1f/rate) {
			return;
		}
		timeSinceLastEmitt = 0f;

		CreateDrop();
		Cleanup();
	}

	private void Cleanup() {
		timeSinceLastCleanup += Time.deltaTime;
		// This is only called after a drop spawns, so it only counts time on those frames.
		if(timeSinceLastCleanup<1f) {
			return;
		}
		timeSinceLastCleanup = 0f;
		drops.RemoveAll(
			delegate (RainDrop drop) {
				// Destroyed drops compare equal to null through Unity's overloaded equality.
				return drop==null || drop.gameObject==null;
			}
		);
	}

	private void CreateDrop() {

		Vector3 pos = GetRandomPosition();
		// The fall speed is baked into the direction vector's length, which RainDrop then moves
		// along.
		Vector3 dir = direction * Random.Range(SpeedMin,SpeedMax);
		float size = Random.Range (SizeMin,SizeMax);
		float life = Random.Range (LifeMin,LifeMax);

		RainDrop drop = Instantiate(DropTemplate.gameObject).GetComponent<RainDrop>();
		drop.gameObject.SetActive(true);
		drop.transform.SetParent(transform);
		
		drop.transform.localScale = new Vector3 (1, 1, 1);

		drop.Initialize(pos,size,dir,life);
		drops.Add(drop);
	}

	private Vector3 GetDirection() {
		Vector3 returnValue = new Vector3 (0,-1,0);
		returnValue = transform.TransformDirection(returnValue);
		return returnValue;
	}

	private Vector3 GetTangent() {
		Vector3 returnValue = new Vector3(1,0,0);
		returnValue = transform.TransformDirection(returnValue);
		return returnValue;
	}

	private Vector3 GetRandomPosition() {
		int dir = 1;
		// The tangent is already half length, so this spans the whole line centred on the
		// transform; the start is then pushed 0 to Length along the fall direction.
		float tan = Random.Range(-1f,1f) * dir;
		Vector3 tanC = tangent * tan;
		float dirA = Random.Range(0f,1f) * Length * dir;
		Vector3 dirC = direction * dirA;
		return transform.position + tanC + dirC;
	}
}
