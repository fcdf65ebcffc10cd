/*
 * Moves three flare objects upward and puts each one back at its start position once it reaches a
 * height of 230.
 */
using UnityEngine;

public class RandomFlare : MonoBehaviour {

    public GameObject Flare1, Flare2, Flare3;

    public Vector3 PosFlare1, PosFlare2, PosFlare3;

    private float speed = 70;

    public float DelayFlare1 = 1, DelayFlare2 = 1, DelayFlare3 = 1;
    public float SpeedFlare1 = 1, SpeedFlare2 = 1, SpeedFlare3 = 1;

    public float yPos = 0;

    void Update()
    {
        // The resets run through InvokeRepeating, with each flare's Delay and Speed fields as the
        // first delay and the repeat interval, so a flare can rise past 230 until its next check.
        InvokeRepeating("Update1", DelayFlare1, SpeedFlare1);
        InvokeRepeating("Update2", DelayFlare2, SpeedFlare2);
        InvokeRepeating("Update3", DelayFlare3, SpeedFlare3);

        // Translate moves each flare along its own local up axis at 70 units per second.
        Flare1.transform.Translate(Vector3.up * speed * Time.deltaTime);
        Flare2.transform.Translate(Vector3.up * speed * Time.deltaTime);
        Flare3.transform.Translate(Vector3.up * speed * Time.deltaTime);
    }

    private void Update1()
    {
        if (Flare1.transform.position.y >= 230)
        {
            Flare1.transform.position = PosFlare1;
        }
    }

    private void Update2()
    {
        if (Flare2.transform.position.y >= 230)
        {
            Flare2.transform.position = PosFlare2;
        }
    }

    private void Update3()
    {
        if (Flare3.transform.position.y >= 230)
        {
            Flare3.transform.position = PosFlare3;
        }
    }
}
