/*
 * Player ship that moves its "Model" inside a clamped rectangle and tilts it from the input axes,
 * and fires the bullet prefab on "Shoot". Holding "Fall" pushes the shared GameManager speed and
 * the camera's field of view up. A forward raycast places three target icons along the aim line.
 * Health lives on GameManager, and Hurt lowers it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	GameManager gameManager;
	
	public float speed = 1;
	
	public float heightLimit = 2;
	public float widthLimit = 3;
	
	public float rotationStrength = 45;
	[Range(0, 1)] public float rotationFactor = 0.25f;
	
	GameObject cam;
	
	Transform model;
	
	public GameObject bullet;
	
	public Transform targetIcon;
	public Transform targetIcon2;
	public Transform targetIcon3;
	
	void Start()
	{
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		cam = GameObject.Find("Main Camera");
		model = transform.Find("Model");
	}
	
	void Update()
	{
		Vector2 axis = new Vector2(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"));
		// The Vector2 becomes a local x/y move with z 0, and the new position is clamped to
		// ±widthLimit and ±heightLimit.
		transform.Translate(axis * speed * Time.deltaTime);
		transform.position = new Vector3
        (
			Mathf.Clamp(transform.position.x, -widthLimit, widthLimit),
			Mathf.Clamp(transform.position.y, -heightLimit, heightLimit),
			transform.position.z
        );
		
		// At strength 45, full right input targets yaw 22.5 and roll -22.5; the model covers a
		// quarter of the gap each frame.
		Vector3 targetRotation = new Vector3(-axis.y, axis.x / 2, -axis.x / 2);
		float x = Mathf.LerpAngle(model.eulerAngles.x, targetRotation.x * rotationStrength, rotationFactor);
		float y = Mathf.LerpAngle(model.eulerAngles.y, targetRotation.y * rotationStrength, rotationFactor);
		float z = Mathf.LerpAngle(model.eulerAngles.z, targetRotation.z * rotationStrength, rotationFactor);
		model.eulerAngles = new Vector3(x, y, z);
		
		if (Input.GetButtonDown("Shoot"))
		{
			Instantiate(bullet, model.position, bullet.transform.rotation);
		}
		
		if (Input.GetButton("Fall"))
		{
			// Holding Fall eases the speed toward triple defaultSpeed and the field of view toward
			// 75; releasing it eases back four times faster.
			gameManager.speed = Mathf.Lerp(gameManager.speed, gameManager.defaultSpeed * 3, 0.5f * Time.deltaTime);
			cam.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.GetComponent<Camera>().fieldOfView, 75, 0.5f * Time.deltaTime);
		}
		else
		{
			gameManager.speed = Mathf.Lerp(gameManager.speed, gameManager.defaultSpeed, 2 * Time.deltaTime);
			cam.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.GetComponent<Camera>().fieldOfView, 60, 2f * Time.deltaTime);
		}
		
		
		RaycastHit hit;
		int layerMask = 1 << 8; // Bit shift the index of the layer (8) to get a bit mask
		layerMask = ~layerMask; // Invert the mask to collide against everything except layer 8
		
		// The first icon slides to 1 unit before the hit object's origin, or eases out to z 25
		// when nothing is hit; icons 2 and 3 then take 75% and 50% of its local position.
		if (Physics.Raycast(transform.position, Vector3.forward, out hit, 25, layerMask))
		{
			targetIcon.position = new Vector3(transform.position.x, transform.position.y, Mathf.Lerp(targetIcon.position.z, hit.transform.position.z - 1, Time.deltaTime * 50));
			targetIcon2.position = (transform.position + targetIcon.position) / 2;
			Debug.DrawRay(transform.position, Vector3.forward * hit.distance, Color.yellow);
		}
		else
		{
			targetIcon.position = new Vector3(transform.position.x, transform.position.y, Mathf.Lerp(targetIcon.position.z, 25, Time.deltaTime * 5));
			Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 25, Color.white);
		}
		targetIcon2.localPosition = targetIcon.localPosition * 0.75f;
		targetIcon3.localPosition = targetIcon.localPosition * 0.5f;
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Obstacle")
		{
			Hurt(1);
			other.SendMessage("Die");
		}
	}
	
	/// <summary>
	/// At zero health the model and Canvas are hidden and this component is disabled, so Update
	/// stops writing the speed that Death zeroed.
	/// </summary>
	void Hurt(int damage)
	{
		gameManager.health -= damage;
		
		if (gameManager.health <= 0)
		{
			model.GetComponent<Renderer>().enabled = false;
			gameManager.Death();
			transform.Find("Canvas").gameObject.SetActive(false);
			GetComponent<PlayerController>().enabled = false;
		}
	}
}
