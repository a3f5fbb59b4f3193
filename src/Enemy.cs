/*
 * Enemy that copies the shared speed from GameManager, fades out between z 0 and -5, is destroyed
 * outside z -5 to 30, and fires its bullet prefab on a timer. Hurt and Die are private and are
 * reached by SendMessage name.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public GameObject bullet;
	GameManager gameManager;
	
	public int health = 1;
	public float speed;
	
	public float bulletCooldown = 2.5f;
	float bulletTimer;
	
	public GameObject hurtParticles;
	
    private void Start()
    {
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		
		// Moves the enemy by up to half a unit in x and y, and pins local z at -0.75.
		transform.localPosition = new Vector3
		(
			transform.localPosition.x + Random.Range(-0.5f, 0.5f),
			transform.localPosition.y + Random.Range(-0.5f, 0.5f),
			-0.75f
		);
		
		transform.eulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
    }
	
	void Update()
	{
		speed = gameManager.speed;
		
		if (transform.position.z < -5)
			Destroy(gameObject);
		
		if (transform.position.z <= 0)
		{
			float newOpacity = Mathf.Clamp(0.2f * transform.position.z + 1, 0, 1);
			Material material = GetComponent<Renderer>().material;
			Color color = material.color;
			material.color = new Color(color.r, color.g, color.b, newOpacity);
		}
		
		if (transform.position.z > 30)
		{
			Destroy(gameObject);
		}
		
		// A faster speed gives a shorter cooldown: speed 3 fires every 5 seconds, and at speed 0
		// the cooldown is infinity, so the enemy stops firing.
		bulletCooldown = 15 / speed;
		bulletTimer += Time.deltaTime;
		if (bulletTimer > bulletCooldown)
		{
			Instantiate(bullet, transform.position, transform.rotation);
			bulletTimer = 0;
		}
	}
	
	void Hurt(int damage)
	{
		health -= damage;
		if (health <= 0)
		{
			Die();
		}
	}
	
	void Die()
	{
		Instantiate(hurtParticles, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
