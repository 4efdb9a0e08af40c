/*
 * Fires the "Enlarge" trigger on this object's Animator when asked.
 */
using UnityEngine;

public class AnimeEarth : MonoBehaviour {
	private Animator anim;

    void Start() {
		anim = GetComponent<Animator> ();
    }

	/// <summary>
	/// Needs Start to have run first, since anim is unset before then.
	/// </summary>
	public void Enlarge(){
		anim.SetTrigger ("Enlarge");
	}
}
