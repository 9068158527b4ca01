/*
 * Applies the blast once, in Start, to everything within 2.5 units: entities take 3 damage, with
 * blockers guard-broken and Deku scrubs bombed first, while boulders explode and vases break.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bomb_Explosion : MonoBehaviour
{
    /// <summary>
    /// Entities already hit; an entity with several colliders inside the sphere would otherwise be
    /// damaged once per collider.
    /// </summary>
    private List<Entity> struck = new List<Entity>();

    private void Start() {
	Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2.5f);
	for (int i = 0; i <= hitColliders.Length - 1; i++)
        {
            // A collider that itself carries IgnoreCollision or Item is skipped, though its parent
            // entity may still be hit through another of its colliders.
            if (hitColliders[i].GetComponentInParent<Entity>() && hitColliders[i].GetComponent<IgnoreCollision>() == false && hitColliders[i].GetComponent<Item>() == false)
            {
		if ( struck.Contains(hitColliders[i].GetComponentInParent<Entity>()) ) {
		} else {
                    struck.Add(hitColliders[i].GetComponentInParent<Entity>());			
                    if (hitColliders[i].GetComponentInParent<Enemy_Blocker>())
                    {                        
                        hitColliders[i].GetComponentInParent<Enemy_Blocker>().GuardBreak();
                    } else if ( hitColliders[i].GetComponentInParent<DekuScrub>() ) {
                        hitColliders[i].GetComponentInParent<DekuScrub>().Bombed(3);
                    }
            	    hitColliders[i].GetComponentInParent<Entity>().Damaged(3);
		}
            } else if ( hitColliders[i].GetComponentInParent<Boulder>() ) {
                hitColliders[i].GetComponentInParent<Boulder>().Boom();
            }
                else if(hitColliders[i].GetComponent<VaseContain>())
            {
                    hitColliders[i].GetComponent<BreakWhenThrown>().Break();
            }

        }
    }
}
