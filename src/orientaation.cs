using UnityEngine;

public class orientaation : MonoBehaviour
{
	public Transform orienta;
	// Use this for initialization
	void Start ()
	{
	}
	
	void OnDrawGizmos ()
	{
		Vector3 posicaoOrigem = orienta.position;
		Vector3 posicaoAtual = transform.position;
		transform.LookAt (posicaoOrigem);
		// Negating atual minus origem makes the ray run from this object toward orienta.
		Gizmos.DrawRay (posicaoAtual, (posicaoAtual - posicaoOrigem)*-1f);
	}

	// Update is called once per frame
	void Update ()
	{	
	}
}
