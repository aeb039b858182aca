/*
 * Pushes a physics car along its backward horizontal direction with a slight constant turn until
 * it is airborne or destroyed. While enabled, a coroutine sets engine pitch from speed every 0.2
 * seconds and raycasts down to set the flag FixedUpdate reads. Destroyed runs once, flinging and
 * spinning the car; disabling destroys car and driver.
 */
using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour
{
	private Rigidbody rb;
	[SerializeField]
	private float force;
	private bool destroyed;
	private bool flyin;
	[SerializeField]
	private LayerMask lmask;
	public GameObject driver;
	private Transform trans;
	private float dist;
	public AudioClip[] motors;
	private bool slow;
	private AudioSource aSource;
	public GameObject fire;
	private float rotti;
	private Vector3 vec = Vector3.zero;
	/// <summary>
	/// Destroyed draws one value per axis and scales it by 4, so -200 becomes -800.
	/// </summary>
	private int[] torques = new int[6] {-200, -150, -100, 200, 150, 100};

	private void Start()
	{
		trans = transform;
		rb = GetComponent<Rigidbody>();
		aSource = GetComponent<AudioSource>();
		rotti = Random.Range(-0.3f, 0.3f);
	}

	private void FixedUpdate()
	{
		if (!destroyed && !flyin)
		{
			vec.x = -trans.forward.x;
			vec.z = -trans.forward.z;
			rb.AddForce(vec * force);
			// Adds rotti, fixed in Start, along the up axis to the Euler angles every step.
			rb.rotation = Quaternion.Euler(trans.eulerAngles + trans.up * rotti);
		}
	}

	private IEnumerator CheckGround() // Определение подвижности автомобиля
	{
		while (!destroyed)
		{
			yield return new WaitForSeconds(0.2f);
			if (rb)
			{
				// Speed 2 gives (2+3)*0.1 = 0.5, the floor; pitch reaches its cap of 1 at speed 7.
				aSource.pitch = Mathf.Clamp((rb.velocity.magnitude + 3f)*0.1f, 0.5f, 1);
			}
			if (Physics.Raycast(trans.position, -trans.up, 1f, lmask))
			{
				flyin = false;
			}
			else
			{
				flyin = true;
			}
		}
	}

	public void Destroyed()
	{
		if (destroyed)
		{
			return;
		}

		if (Random.Range(0, 2) == 1)
		{
			Invoke("SetFire", Random.Range(0.5f, 2f));
		}
		
		aSource.pitch = Random.Range(0.35f, 0.65f);
		if (driver)
		{
			// Detaches the driver so it no longer follows the car's transform.
			driver.transform.parent = null;
		}
		destroyed = true;
		rb.AddForce(trans.forward*170f*3.6f, ForceMode.Impulse);
		rb.AddForce(Vector3.up*170f*0.5f, ForceMode.Impulse);
		rb.AddTorque(Vector3.up*4*torques[Random.Range(0, torques.Length)]
			+Vector3.right*4*torques[Random.Range(0, torques.Length)]
			+Vector3.forward*4*torques[Random.Range(0, torques.Length)], ForceMode.Impulse);
	}

	private void SetFire()
	{
		if (fire)
		{
			fire.SetActive(true);
		}
	}

	private void OnEnable()
	{
		StartCoroutine(CheckGround());
	}

	private void OnDisable()
	{
		if (driver)
		{
			Destroy(driver);
		}
		Destroy(gameObject);
		StopAllCoroutines();
	}
	
}
