using UnityEngine;
using TMPro;

public class SpriteText : MonoBehaviour 
{
	
	void Start ()
	{
		// Needs a parent that has a Renderer.
		var parent = transform.parent;				// Récup du parent
		var parentRenderer = parent.GetComponent<Renderer> ();		// Ses components
		var textRenderer = GetComponent<Renderer> ();
		var textMesh = GetComponent<TextMesh> ();

		// Same layer and order as the parent sprite, so the text draws at its depth.
		textRenderer.sortingLayerID = parentRenderer.sortingLayerID;	// On met en place les bonnes layers en entier (donc order)
		textRenderer.sortingOrder = parentRenderer.sortingOrder;
		textMesh.text = string.Empty;
	}
}
