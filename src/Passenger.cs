using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Passenger : MonoBehaviour
{
	public Animator animator;
	public Rigidbody rigid;
	public Collider collider;
	public Rigidbody partToMove;
	public Transform debugCamera;
	public Transform debugPlayer;
  public AudioSource hitMarker;
  public AudioSource yell;

  public Transform mesh;

	Rigidbody[] rigids;

    Dictionary<string, Vector3> initialPositions;
    Dictionary<string, Quaternion> initialRotations;

    public void saveInitialTransforms()
    {
        rigids = GetComponentsInChildren<Rigidbody>();
        initialPositions = new Dictionary<string, Vector3>();
        initialRotations = new Dictionary<string, Quaternion>();

        foreach (Rigidbody rigid in rigids)
        {
            initialPositions.Add(rigid.name, rigid.transform.localPosition);
            initialRotations.Add(rigid.name, rigid.transform.localRotation);
        }
    }

    public IEnumerator animate(Transform player, Transform camera = null)
    {
    	bool isFirstPerson = false;

      yell.volume = Random.Range(0.0f, 0.02f);
      yell.pitch = Random.Range(0.7f, 1.3f);
      yell.PlayOneShot(yell.clip, 1);

      float rand = Random.Range(0,100) / 600f;
      yield return new WaitForSeconds(rand);

    	//Bus approaches the ragdolls.
    	float dist = 10;
      Rigidbody busRb = player.root.GetComponent<Rigidbody>();

      if (camera != null)
      {
      	dist = isFirstPerson ? 0 : 10; // first person camera hits the requirements first
      	Vector3 offset = camera.forward * 15; // since out of focus ragdoll veers left
      	offset.y = 0; // remove height from offset so the component force thing doesnt fucked

      	while(dist > 5 && busRb != null)
      	{
          float factor = dist + busRb.velocity.magnitude * 1.25f + 5;
      		dist = moveHelper(camera.position + offset, factor);
      		yield return new WaitForFixedUpdate();
      	}
      }

    	dist = 10;
    	while(dist > 2 && busRb != null)
    	{

        float factor = dist + busRb.velocity.magnitude * 1.5f;
    		dist = moveHelper(player.position, factor);
    		yield return new WaitForFixedUpdate();
    	}

      hitMarker.PlayOneShot(hitMarker.clip,1);

    	die();
    }

    private IEnumerator startDeathTimer()
    {
    	float deathOffset = 10f;
    	yield return new WaitForSeconds(deathOffset);
    	die();
    }

    private void die()
    {
    	StopAllCoroutines();
    	Destroy(this.gameObject);
    }

    private float moveHelper(Vector3 target, float factor)
    {
    	var offsetDirection = (target - partToMove.position ).normalized;

    	partToMove.velocity = (offsetDirection) * factor;

    	return Vector3.Distance(partToMove.position, target);
    }


}
