using UnityEngine;

public class Ledge : MonoBehaviour
{
	public int health = 3;
	
	public GameObject hurtParticles;
	
	bool decoupled = false;
	
    private void Start()
    {
		
    }
    private void Update()
    {
		// Destroying the parent removes the whole ledge group, including the enemy if still
		// attached.
		if (transform.position.z < -5)
		{
			Destroy(gameObject);
			Destroy(gameObject.transform.parent.gameObject);
		}
			
		if (transform.position.z <= 0)
		{
			float newOpacity = Mathf.Clamp(0.2f * transform.position.z + 1, 0, 1);
			Material material = GetComponent<Renderer>().material;
			Color color = material.color;
			material.color = new Color(color.r, color.g, color.b, newOpacity);
		}
    }
	
	void Hurt(int damage)
	{
		// The first hit frees the enemy even when the ledge survives.
		Decouple();
		health -= damage;
		// Each hit knocks the ledge up to 2.5° on every axis.
		float spread = 2.5f;
		transform.localEulerAngles = new Vector3
        (
			transform.localEulerAngles.x + Random.Range(-spread, spread),
			transform.localEulerAngles.y + Random.Range(-spread, spread),
			transform.localEulerAngles.z + Random.Range(-spread, spread)
        );
		if (health <= 0)
		{
			Die();
		}
	}
	
	void Die()
	{
		Decouple();
		Instantiate(hurtParticles, transform.position, transform.rotation);
		Destroy(gameObject);
		Destroy(gameObject.transform.parent.gameObject);
	}
	
	void Decouple()
	{
		// The flag stops a second lookup, since the enemy is no longer a child after the first. An
		// enemy shot first has left the parent too, and then there is nothing to free.
		if (!decoupled && transform.parent.Find("Enemy") != null)
		{
			// The parent's child named "Enemy" has a Rigidbody.
			GameObject enemy = transform.parent.Find("Enemy").gameObject;
			enemy.GetComponent<Rigidbody>().isKinematic = false;
			enemy.GetComponent<Rigidbody>().useGravity = true;
			// Unparenting lets the enemy fall under gravity and outlive the ledge's parent.
			enemy.transform.parent = null;
			decoupled = true;
		}
	}
}
