/*
 * Drives one pair of door halves. Start picks a random roll, horizontal offset and opening limit.
 * Each frame it copies the shared speed from GameManager, slides the "L" and "R" halves apart as
 * the pair's z falls, and moves the pair along -z. It fades the pair out between z 0 and -5, then
 * destroys it.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	GameManager gameManager;
	
	public float rotation;
	[Range(0, 1)] public float open;
	public float maxOffset = 1;
	[Range(0, 1)] public float openMax = 1;
	public float opacity = 1;
	
	Transform leftDoor;
	Transform rightDoor;
	
	public float speed;
	
	public float offset = 0;
	
	void Start()
	{
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		leftDoor = transform.Find("L");
		rightDoor = transform.Find("R");
		rotation = Random.Range(0f, 360f);
		offset = Random.Range(-maxOffset, maxOffset);
		openMax = Random.Range(0.25f, 1f);
	}
	
	void Update()
	{
		speed = gameManager.speed;
		// Opening grows as z falls: 0 at z 12.5, 0.5 at z 10, and from z 7.5 on it is capped by
		// openMax.
		open = Mathf.Clamp(-0.2f * transform.position.z + 2.5f, 0, openMax);
		
		leftDoor.localPosition = new Vector3(-5 + offset + open * -5, 0, 0);
		rightDoor.localPosition = new Vector3(5 + offset + open * 5, 0, 0);
		
		transform.eulerAngles = new Vector3(0, 0, rotation);
		Vector3 translation = new Vector3(0, 0, -speed * Time.deltaTime);
		transform.Translate(translation);
		
		if (transform.position.z <= 0)
		{
			// Alpha is 1 at z 0, 0.5 at z -2.5 and 0 at z -5, and both halves take the left half's
			// colour.
			opacity = Mathf.Clamp(0.2f * transform.position.z + 1, 0, 1);
			Material leftMaterial = leftDoor.GetComponent<Renderer>().material;
			Material rightMaterial = rightDoor.GetComponent<Renderer>().material;
			
			Color color = leftMaterial.color;
			Color c = new Color(color.r, color.g, color.b, opacity);
			
			leftMaterial.color = c;
			rightMaterial.color = c;
		}
		
		if (transform.position.z < -5) Destroy(gameObject);
	}
}
