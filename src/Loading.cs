/*
 * Turns the loading transform half a turn about Y on each enable, then spins it by speed degrees
 * about Z on every physics step.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

    public Transform loading;
    public float speed =1f;

    void OnEnable() {
        loading.localRotation = Quaternion.Euler (0,180,0);
    }

    void FixedUpdate()
    {
        loading.Rotate(0,0,speed);
    }
}
