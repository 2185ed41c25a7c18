/*
 * Moves one rain drop sprite with a trail, wandering around its base direction in random turns and
 * speeding up after each turn. Initialize must run once on a fresh instance before Update. Once
 * its life runs out, the drop stops, stays for one second and destroys itself.
 */
using UnityEngine;

public class RainDrop : MonoBehaviour {

	public float Opacity {
		get {
			return opacity;
		}
		set {
			opacity = value;
			// The trail gets half the head's alpha, e.g. opacity 0.25 gives 0.125.
			Trail.material.SetColor(TintColorParam,new Color(1f,1f,1f,opacity*0.5f));
			Head.color = new Color(1f,1f,1f,opacity);
		}
	}

	[SerializeField]
	private SpriteRenderer Head;
	[SerializeField]
	private Sprite RoundHeadSprite;
	[SerializeField]
	private Sprite TrailHeadSprite;
	[SerializeField]
	private TrailRenderer Trail;
	[SerializeField]
	private float RandomAngle = 15f;

	private static int TintColorParam;
	private Vector3 direction;
	private float opacity = 0.25f;
	private float life;
	private float speed;
	private float timeTillNextChange;
	private Vector3 currentDirection;

	public void Initialize(Vector3 position,float size,Vector3 direction,float life) {
		transform.position = position;
		transform.rotation = Quaternion.LookRotation(direction);
		// Widths and scale are multiplied rather than set, so a second call would compound the
		// size.
		Trail.startWidth *= size;
		Trail.endWidth *= size;
		Head.transform.localScale *= size;
		this.direction = direction;
		this.life = life;
		TintColorParam = Shader.PropertyToID("_TintColor");
	}

	private void Update() {

		life -= Time.deltaTime;
		if(life<=0f) {
			// Life keeps counting down past zero, so the drop lingers frozen for one second before
			// it is destroyed.
			if(life<=-1f) {
				Destroy(gameObject);
			}
			return;
		}

		speed += Time.deltaTime;
		speed = Mathf.Clamp01(speed);

		timeTillNextChange -= Time.deltaTime;

		if(timeTillNextChange<=0f) {
			// Each turn drops the speed factor to half, and it climbs back to 1 over the next half
			// second.
			speed = 0.5f;
			currentDirection = Quaternion.AngleAxis(Random.Range(-RandomAngle,RandomAngle),new Vector3(0,0,1)) * direction;
			timeTillNextChange = Random.Range(0.25f,2f);
		}

		// The speed factor scales the direction vector, whose length carries the drop's speed,
		// e.g. length 4 at factor 0.5 moves 2 units per second.
		transform.position += currentDirection * speed * Time.deltaTime;
		transform.rotation = Quaternion.LookRotation(currentDirection);
	}
}
