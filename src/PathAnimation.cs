/*
 * During the editor gizmo pass, rebuilds path from the child transforms' positions, ordered by a
 * case-insensitive sort on child names. When ShowGizmos is set, it draws a wire sphere at each
 * child and the iTween path through them.
 */
using UnityEngine;
using System.Collections;
using System;

public class PathAnimation : MonoBehaviour {

	public bool ShowGizmos ;
	
	
	private Vector3[] pathCalculado;
	public Vector3[] path;
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		
		if(transform.GetChildCount() > 0)
		{
			ArrayList listaPosicoes = new ArrayList();
			
			pathCalculado = new Vector3[transform.GetChildCount()];
		
			for(int i = 0 ; i < transform.GetChildCount() ; i++)
			{
				if(ShowGizmos)Gizmos.DrawWireSphere(transform.GetChild(i).position,0.3f);
				listaPosicoes.Add (transform.GetChild(i).gameObject) ;
			}
			
			IComparer compareGameObjects = new Comparador() ;
			
			// The sort is by string, not by number: children named p1, P2 and p10 end up in the
			// order p1, p10, P2.
			listaPosicoes.Sort(compareGameObjects);
			
			for(int i = 0 ; i < transform.GetChildCount() ; i++)
			{
				pathCalculado[i] = (listaPosicoes[i] as GameObject).transform.position ;
			}
		
			path = pathCalculado ;

			if(ShowGizmos)iTween.DrawPath(path);
		}
		
	}
	
	public class Comparador : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
        	return (new CaseInsensitiveComparer()).Compare(((GameObject)x).name, ((GameObject)y).name);
		}  
	}
}
