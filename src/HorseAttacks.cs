/*
 * Switches the BoxColliders on the horse's front feet, back feet and head in start/cancel pairs,
 * so hit detection is active only between an Attack call and its matching Cancel call. If a Cancel
 * call is skipped, that collider stays enabled and keeps hitting.
 */
using UnityEngine;

public class HorseAttacks : MonoBehaviour 
{
	public GameObject[] frontFootCollider;
	public GameObject[] backFootCollider;
    public GameObject headCollider;
	public void FrontAttack()
	{
	
		foreach(GameObject g in frontFootCollider)
		{
			g.GetComponent<BoxCollider>().enabled=true;
			
		}
	}
	
	public void CancelFrontAttack()
	{
		foreach(GameObject g in frontFootCollider)
		{
			g.GetComponent<BoxCollider>().enabled=false;
			
		}
	}
	
	public void BackAttack()
	{
        print("BackAttack");
		foreach(GameObject g in backFootCollider)
		{
			g.GetComponent<BoxCollider>().enabled=true;
			
		}
	}
	
	public void CancelBackAttack()
	{
        print("CancelBackAttack");
		foreach(GameObject g in backFootCollider)
		{
			g.GetComponent<BoxCollider>().enabled=false;
			
		}
	}

    public void HeadAttack()
    {
  
        headCollider.GetComponent<BoxCollider>().enabled = true;
    }

    public void CancelHeadAttack()
    {

        headCollider.GetComponent<BoxCollider>().enabled = false;
    }
}
