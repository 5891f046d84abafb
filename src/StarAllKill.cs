/*
 * Destroys itself after DestoryTime seconds, and on destruction triggers EnemyCreator's
 * AllKill(false).
 */
using UnityEngine;

public class StarAllKill : MonoBehaviour {
	public GameObject sankai;
	public int DestoryTime=1;
	void Start () {
		Destroy(this.gameObject,DestoryTime);
	}

	void OnDestroy(){
		EnemyCreator.singleton.AllKill (false);
	}
	
}
