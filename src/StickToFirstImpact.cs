/*
 * Makes a physics object stick where it first hits. On the first collision it freezes, disables
 * its collider and from then on follows an empty anchor object parented to whatever it hit. For a
 * Controller, the anchor goes on the Head when the contact is a circle collider and on the Body
 * otherwise, and both objects are added to StuckEffects. Destroying this object also destroys the
 * anchor.
 */
using UnityEngine;

public class StickToFirstImpact : MonoBehaviour {

	public Rigidbody2D rb;
	public Collider2D c;

	GameObject target;
	// Use this for initialization
	void Start () {
		if (rb == null)
			rb = GetComponent<Rigidbody2D>();
		if (c == null)
			c = GetComponent<Collider2D>();
	}
	
	void OnCollisionEnter2D(Collision2D col) {

		// The collider is disabled below, so only the first contact creates an anchor.
		if (c.enabled)
		{
			target = new GameObject();
			target.transform.position = this.transform.position;
			Controller control = col.gameObject.GetComponent<Controller>();
			ContactPoint2D[] points = new ContactPoint2D[10];
			col.GetContacts(points);
			rb.constraints = RigidbodyConstraints2D.FreezeAll;
			c.enabled = false;
			if (control)
			{
				if (col.collider as CircleCollider2D)
				{
					target.transform.parent = control.Head;
				}
				else
				{
					target.transform.parent = control.Body;
				}

				control.StuckEffects.Add(this.gameObject);
				control.StuckEffects.Add(target);
			}
			else
			{
				target.transform.parent = col.gameObject.transform;
			}
		}
	}

	void Update()
	{
		if (target != null)
		{

			this.transform.position = target.transform.position;
		}
	}

	// The helper object goes with this one, wherever it was parented.
	void OnDestroy()
	{
		if (target != null)
			Destroy(target);
	}



}
