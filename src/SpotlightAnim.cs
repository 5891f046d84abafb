/*
 * Sways a spotlight's direction around straight down in an endless loop, and flickers its color at
 * random 3 to 8 second intervals, scheduling the next flicker after each one finishes.
 */
using UnityEngine;

public class SpotlightAnim : MonoBehaviour {
	private Color originalColor;
	private float originalGrayscale;
	
	void Start () {
		originalColor 		= lightColor;
		originalGrayscale 	= lightColor.grayscale;
		
        Vector3 swayDir = UnityEngine.Random.onUnitSphere;
        UIManager.tweener.addTweenRemoveLast(
            new TweenLoop(this.transform, 2, 0, true, Equations.inOutSine).fromTo("forward", Vector3.down + swayDir * 0.1f, Vector3.down - swayDir * 0.1f));

        this.Invoke("lightColorAnim", UnityEngine.Random.Range(3f, 8f));
	}
	
	private void lightColorAnim() {
        // Dims the light to 20 to 50 percent of its current color, unless its grayscale is already
        // below 75 percent of the original, in which case it restores the original color; for
        // example, an original grayscale of 0.8 gives a threshold of 0.6.
        UIManager.tweener.addTweenRemoveLast(
            new TweenLoop(this, 0.1f, 0, true, Equations.outSine).setLoopCount(UnityEngine.Random.Range(1, 8))
                .to("lightColor", lightColor.grayscale < originalGrayscale * 0.75f ? originalColor : lightColor * UnityEngine.Random.Range(0.2f, 0.5f))
                    .OnComplete(()=>{ this.Invoke("lightColorAnim", UnityEngine.Random.Range(3f, 8f)); })
                        );  
	}
	
	/// <summary>
	/// The tween reaches the Light color by this property's name.
	/// </summary>
	public Color lightColor {
		set {
			this.GetComponent<Light>().color = value;	
		}
		get {
			return this.GetComponent<Light>().color;	
		}
	}
}
