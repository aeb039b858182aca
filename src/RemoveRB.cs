/*
 * Deletes this object's Rigidbody once physics lets it sleep, and on each collision with a layer 8
 * object calls that object's AddRBToProp.SetRB with null and zero.
 */
using UnityEngine;

public class RemoveRB : MonoBehaviour
{
    private Rigidbody rb;
    float colliTime;
    float dTime = 0.5f;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    void Update()
    {
        // Unity reports a destroyed Rigidbody as null, so once it has been removed, later frames
        // skip this branch.
        if (rb != null && rb.IsSleeping())
        {
            Destroy(rb);
        }
    }


    private void OnCollisionEnter(Collision collision)
    {
        if (enabled && Time.time > colliTime)
        {
            colliTime = Time.time + dTime;

        }
        if (collision.gameObject.layer == 8)
        {
            // Expects every layer 8 object to carry an AddRBToProp component.
            collision.gameObject.GetComponent<AddRBToProp>().SetRB(null, 0f, null);
        }
    }
}
