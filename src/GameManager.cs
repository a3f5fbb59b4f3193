/*
 * Holds state that other scripts share: health, which PlayerController lowers, and speed, which
 * PlayerController eases and the other scripts read each frame. While alive, Update accumulates
 * distance, raises defaultSpeed by 0.25 a second and spawns random obstacles at z 25. Death zeroes
 * both speeds and shows the end buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public int health;
	public int maxHealth;
	
	public float defaultSpeed = 1;
	public float speed = 1;
	
	public List<GameObject> obstacles;
	public GameObject door;
	public GameObject enemy;
	
	float obstacleCooldown = 2.5f;
	Vector3 spawnPoint = new Vector3(0, 0, 25);

	public Slider healthBar;
	public Text depthText;
	public GameObject terrain;
	public float tunnelDistance;
	
	public GameObject endButtons;
	
	bool dead = false;
	
	void Start()
	{
		health = maxHealth;
		speed = defaultSpeed;
	}
	
	void Update()
	{
		healthBar.maxValue = maxHealth;
		healthBar.value = health;
		
		// Score is ten times the distance, rounded to four digits, so a distance of 12.34 shows
		// "0123".
		depthText.text = "Score: " + (tunnelDistance * 10).ToString("0000");
		
		if (!dead)
		{
			tunnelDistance += speed * Time.deltaTime / 50;
			terrain.GetComponent<Renderer>().material.SetFloat("TunnelDistance", tunnelDistance);
			
			defaultSpeed += 0.25f * Time.deltaTime;
			
			// The cooldown drains by speed, so obstacles are spaced 15 to 30 units of travel
			// apart; the obstacles list must not be empty.
			obstacleCooldown -= speed * Time.deltaTime;
			if (obstacleCooldown <= 0)
			{
				Instantiate(obstacles[Random.Range(0, obstacles.Count)], spawnPoint, transform.rotation);
				obstacleCooldown = Random.Range(15, 30f);
			}
		}
	}
	
	public void Death()
	{
		dead = true;
		defaultSpeed = 0;
		speed = 0;
		
		// Display end UI with retry buttons
		endButtons.SetActive(true);
	}

	public void Restart()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void Quit()
	{
		Application.Quit();
	}
}
