/*
 * Walks a passenger to a point at constant speed: carReached stores the target and starts walking,
 * and each Update moves walkSpeed times the frame time straight toward it, snapping onto it and
 * stopping once within one step.
 */
using UnityEngine;
[System.Serializable]
public class PersonAnimation : MonoBehaviour
{
    public float walkSpeed = 1.5f;
    public bool isWalking;
    private Vector3 walkTo;

    // This function is used to make the passenger walk to the given point
    public virtual void carReached(Vector3 point)
    {
        walkTo = point;
        isWalking = true;
    }

    public virtual void Update()
    {
        if (isWalking)
        {
            Vector3 way = walkTo - transform.position;
            float step = walkSpeed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position = walkTo;
                isWalking = false;
            }
            else
                transform.position = transform.position + way * (step / way.magnitude);
        }
    }
}
