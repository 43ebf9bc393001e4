/*
 * Collectible that spins each frame and, when an object named "Player" enters its trigger, plays a
 * pickup sound, calls that object's Player.coletaItem, removes itself and spawns the Particula
 * prefab in its place.
 */
using UnityEngine;

public class losango : MonoBehaviour
{
	public GameObject Particula;
	public AudioClip sound_item;
	// Use this for initialization
	void Start ()
	{
		sound_item = Resources.Load ("Sounds/Item")as AudioClip;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.name == "Player") {
			other.audio.PlayOneShot (sound_item);
			(other.gameObject.GetComponent (typeof(Player))as Player).coletaItem ();
			DestroyObject (this.gameObject);
			// Destroy is deferred to the end of the frame, so this object's position can still be
			// read for the copy.
			GameObject copia = Instantiate (Particula) as GameObject;
			copia.transform.position = this.gameObject.transform.position;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		transform.RotateAround (Vector3.down, 1 * Time.deltaTime);
	}
}
