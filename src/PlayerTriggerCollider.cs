/*
 * Remembers the last tagged object staying in this trigger, skipping layer 12 and ally, neutral or
 * untagged colliders; any exit, even of a skipped collider, clears it.
 */
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{
	public string coltag;
	public GameObject colobj;
	public float freezet;
	public float d;
	void OnTriggerStay (Collider col)
	{
        if (col.gameObject != null && col.gameObject.layer != 12)
        {
            if (!col.CompareTag("ally")&& !col.CompareTag("neutral") && !col.CompareTag("Untagged"))
            {
                colobj = col.gameObject;
                coltag = col.gameObject.tag;
            }
        }
	}

	void OnTriggerExit (Collider col)
	{
		colobj = null;
		coltag = null;
	}
}
