/*
 * Spins the "Model" child 90 degrees a second, destroys the bullet past z 25, and on hitting an
 * "Obstacle" collider sends it Hurt(1) and destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	Transform model;
	
    private void Start()
    {
		model = transform.Find("Model");
    }
    private void Update()
    {
		model.Rotate(Vector3.up, 90 * Time.deltaTime);
		
		if (transform.position.z > 25)
		{
			Destroy(gameObject);
		}
    }
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Obstacle")
		{
			other.SendMessage("Hurt", 1);
			Destroy(gameObject);
		}
	}
}
