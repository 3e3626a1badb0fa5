/*
 * Sets the speed of this object's Animator from the object's name when the scene starts: ten
 * listed names get 1.5, four get other fixed values, two get a random speed, and unknown names
 * fall back to 0.1.
 */
using UnityEngine;

public class VelAnimator : MonoBehaviour
{
    public float Vel = 0.1f;
    private Animator ani;
    
    private void Start()
    {
        switch (gameObject.name)
        {
            case "RS":
                Vel = 1.5f;
                break;
            case "VM":
                Vel = 1.5f;
                break;
            case "RX":
                // The float Random.Range includes both ends, so RX plays between 2 and 3 times
                // normal speed, fixed for this object's lifetime.
                Vel = Random.Range(2.0f, 3.0f);
                break;
            case "AZ":
                Vel = 1.5f;
                break;
            case "OL":
                Vel = 1.5f;
                break;
            case "VD":
                Vel = 1.5f;
                break;
            case "AM":
                Vel = 1.5f;
                break;
            case "LR":
                Vel = 1.5f;
                break;
            case "DM":
                Vel = 1f;
                break;
            case "RB":
                Vel = 0.8f;
                break;
            case "ES":
                Vel = 1.6f;
                break;
            case "TP":
                Vel = Random.Range(1.7f, 2.5f);
                break;
            case "LH":
                Vel = 1.5f;
                break;
            case "HV":
                Vel = 1.5f;
                break;
            case "BB":
                Vel = 1.5f;
                break;
            case "CR":
                Vel = 1.0f;
                break;
            
            default:
                Vel = 0.1f;
                break;
        }

        // Needs an Animator on this same object; a speed of 1 is normal playback.
        ani = transform.GetComponent<Animator>();
        ani.speed = Vel;
    }
}
