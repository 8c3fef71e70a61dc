using UnityEngine;

/// <summary>
/// Moves a note down at a constant speed and removes Key objects it touches.
/// </summary>
public class Movement : MonoBehaviour
{
    //this script makes the block go down

    public float speed;
    public float LevelNumber;
    public KeyCode key;

    private void Start()
    {
        // Difficulty 1 to 3 replaces the inspector speed; any other value keeps the inspector
        // value.
        if (PlayerPrefs.GetInt("difficulty", 0) == 1)
        {
            speed = 9;
        }
        else if (PlayerPrefs.GetInt("difficulty", 0) == 2)
        {
            speed = 12;
        }
        else if (PlayerPrefs.GetInt("difficulty", 0) == 3)
        {
            speed = 16;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //downward movement
        transform.Translate(new Vector2(0, -1) * Time.deltaTime * speed);

    }
    //when a key object collides with the checkpoint it destroys them having the killer effect
    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.CompareTag("Key"))
        {
            Destroy(other.gameObject);
        }
    }
}
