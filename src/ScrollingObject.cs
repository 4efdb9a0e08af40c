using UnityEngine;

/// <summary>
/// Sets each tagged object's horizontal velocity from GameControl's scroll speed, per-layer factor
/// and coefficient, and keeps it in step while the game runs.
/// </summary>
public class ScrollingObject : MonoBehaviour {
	
	private Rigidbody2D rb2d;
	float scrollSpeed;
	private bool firstUpdateDone = false;  // False tant que UpdateLayerSpeed car certains components ne sont pas loaded sinon.
	private bool endOfGame = false;
	float coeffSpeedAfterAns = 1;
	
	void Start () {
		rb2d = GetComponent<Rigidbody2D> ();			// Récup des components
		scrollSpeed = GameControl.instance.scrollSpeedBackground;	// Récup vitesse de défilement

		// Only the camera moves during the intro, at the negated front-layer speed, until its x
		// reaches 0.
		if (transform.tag == "MainCamera" && GameControl.instance.IsInitPhase ()) {	// La MainCamera fait un petit scroll le temps du debut.
			float layerSpeed = GameControl.instance.layersSpeed[6];
			rb2d.velocity = new Vector2 (-scrollSpeed * (layerSpeed), 0);
		}
	}

	void Update () {
		// Scrolling-over state 1 recomputes every frame with endOfGame set, so Foreground switches
		// to the layer 7 speed.
		if (GameControl.instance.GetScrollingOver () == 1) {
			endOfGame = true;
			UpdateLayerSpeed ();
		}

		// State 2 freezes every scrolling object each frame and overrides all other rules.
		if (GameControl.instance.GetScrollingOver () == 2) {
			rb2d.velocity = Vector2.zero;
		} else {
			if (GameControl.instance.IsInitPhase ()) { // Phase init où on affiche le logo du jeu.
				if (transform.tag == "MainCamera") {   // Quand le petit scroll est fini, on repasse en phase normale.
					// Only the camera ends the init phase; other objects get their first speed on
					// the next non-init update.
					if (transform.position.x >= 0) {
						rb2d.velocity = Vector2.zero;
						GameControl.instance.DisableInitPhase ();
						UpdateLayerSpeed ();
					}
				}
			} else {
				if (firstUpdateDone == false) {				// Sinon lors du premier update, il faut updater la vitesse.
					UpdateLayerSpeed ();
					firstUpdateDone = true;
				}
				// Exact float comparison, so velocities are recomputed only when a GameControl
				// value actually changes.
				if ((scrollSpeed != GameControl.instance.scrollSpeedBackground) ||(coeffSpeedAfterAns != GameControl.instance.coeffSpeedAfterAns)) { // S'il y a un changement de vitesse
					scrollSpeed = GameControl.instance.scrollSpeedBackground;
					coeffSpeedAfterAns = GameControl.instance.coeffSpeedAfterAns;
					UpdateLayerSpeed ();
				}
			}
		}
	}

	/// <summary>
	/// Indexes 4 and 5 drive tags BackgroundLayer6 and BackgroundLayer7, and index 6 drives
	/// Foreground. Other tags keep their velocity. Example: speed 2, factor 0.5, coefficient 1
	/// gives x velocity 1.
	/// </summary>
	public void UpdateLayerSpeed() {
		float speedLayer1 = GameControl.instance.layersSpeed [0];
		float speedLayer2 = GameControl.instance.layersSpeed [1];
		float speedLayer3 = GameControl.instance.layersSpeed [2];
		float speedLayer4 = GameControl.instance.layersSpeed [3];
		float speedLayer6 = GameControl.instance.layersSpeed [4];
		float speedLayer7 = GameControl.instance.layersSpeed [5];
		float speedLayerFront = GameControl.instance.layersSpeed [6];

		if (transform.tag == "BackgroundLayer1") {
			rb2d.velocity = new Vector2 (scrollSpeed * (speedLayer1) * coeffSpeedAfterAns, 0);
		} else if (transform.tag == "BackgroundLayer2") {
			rb2d.velocity = new Vector2 (scrollSpeed * (speedLayer2) * coeffSpeedAfterAns, 0);
		} else if (transform.tag == "BackgroundLayer3") {
			rb2d.velocity = new Vector2 (scrollSpeed * (speedLayer3) * coeffSpeedAfterAns, 0);
		} else if (transform.tag == "BackgroundLayer4") {
			rb2d.velocity = new Vector2 (scrollSpeed * (speedLayer4) * coeffSpeedAfterAns, 0);
		} else if (transform.tag == "BackgroundLayer6") {
			rb2d.velocity = new Vector2 (scrollSpeed * (speedLayer6) * coeffSpeedAfterAns, 0);
		} else if (transform.tag == "BackgroundLayer7") {
			rb2d.velocity = new Vector2 (scrollSpeed * (speedLayer7) * coeffSpeedAfterAns, 0);
		} else if (transform.tag == "Foreground") {
			if (!endOfGame) {
				rb2d.velocity = new Vector2 (scrollSpeed * (speedLayerFront) * coeffSpeedAfterAns, 0);
			} else {
				rb2d.velocity = new Vector2 (scrollSpeed * (speedLayer7) * coeffSpeedAfterAns, 0);
			}
		} else if (transform.tag == "BackgroundInit") {
			rb2d.velocity = new Vector2 (scrollSpeed * (speedLayer6) * coeffSpeedAfterAns, 0);
		}
	}
}
