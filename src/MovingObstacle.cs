/*
 * Spawns with a random roll about its z axis and its "Model" child lowered by up to one unit, then
 * slides along local -z each frame at the game manager's shared speed. Hurt subtracts damage and
 * destroys the object once health reaches zero.
 */
using UnityEngine;

public class MovingObstacle : MonoBehaviour
{
    GameManager gameManager;

    public int health = 5;
    public float speed;
    GameObject model;
    void Start()
    {
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();

        transform.eulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        model = transform.Find("Model").gameObject;
        model.transform.localPosition = new Vector3(model.transform.localPosition.x, model.transform.localPosition.y + Random.Range(0f, -1f), model.transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        speed = gameManager.speed;

        // Scaling by deltaTime keeps motion frame-rate independent: speed 10 over a 0.02 s frame
        // moves 0.2 units.
        Vector3 movement = new Vector3(0, 0, -speed * Time.deltaTime);
        transform.Translate(movement);
    }

    void Hurt(int damage)
    {
        health -= damage;
        // With health 5 and damage 2, the third hit leaves -1 and triggers Die.
        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
