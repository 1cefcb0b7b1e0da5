/*
 * Destroys its own GameObject one second after the component starts.
 */
using UnityEngine;

public class particleScript : MonoBehaviour
{
    void Start()

    {
        Destroy(this.gameObject, 1f);
    }

    void Update()

    {

    }
}
