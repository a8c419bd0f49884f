/*
 * Spins the loading icon clockwise around z at 200 degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour
{

    private int speed = 200;

    // Use this for initialization
    void Start()
    {
    }

    private void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, -1) * Time.deltaTime * speed);
    }
}
