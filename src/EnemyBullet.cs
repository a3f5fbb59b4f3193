/*
 * Enemy shot that aims once at "Player" in Start, then flies straight at its own speed. Hitting a
 * Player-tagged collider sends Hurt(1) to it.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
	GameManager gameManager;
	Transform model;
	
	public float speed = 10;
	Transform player;
	
    private void Start()
    {
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		model = transform.Find("Model");
		
		player = GameObject.Find("Player").transform;
		transform.LookAt(player);
    }
    private void Update()
    {
		Vector3 backMove = new Vector3(0, 0, gameManager.speed * Time.deltaTime);
		// Subtracting the shared speed along z makes the shot drift back with the obstacles; it is
		// destroyed outside z -5 to 25.
		transform.position = transform.position + transform.forward * speed * Time.deltaTime - backMove;
		model.Rotate(Vector3.up, 90 * Time.deltaTime);
		
		if (transform.position.z > 25 || transform.position.z < -5)
		{
			Destroy(gameObject);
		}
    }
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			other.SendMessage("Hurt", 1);
			Destroy(gameObject);
		}
	}
}
