/*
 * Spawns this planet's suicider enemies and keeps them in enemies, the list each Enemy removes
 * itself from when it dies. The count is minNumEnemies plus the truncated scale.x /
 * enemyIncreaseNum, so min 3, scale 250 and increase 100 give 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGeneration : MonoBehaviour {
	int numEnemies;
	Generation genRef;
	GameObject suicider;
	public List<GameObject> enemies = new List<GameObject>();
		
	public void Initialize () {
		suicider = Resources.Load("Enemies/suicider") as GameObject;
		genRef = GameObject.FindGameObjectWithTag("Player").GetComponent<Generation>();
		numEnemies = genRef.minNumEnemies+(int)(transform.localScale.x/genRef.enemyIncreaseNum);
		for(int x=0;x<numEnemies;x++)
		{
			// Each offset axis is uniform in -500..500, a 1000-unit cube centred on the planet.
			Vector3 pos = transform.position + new Vector3((Random.value-0.5f)*1000, (Random.value-0.5f)*1000, (Random.value-0.5f)*1000);
			GameObject obj = Instantiate(suicider, pos, Quaternion.identity) as GameObject;
			obj.GetComponent<Enemy>().Initialize(this.gameObject, genRef);
			enemies.Add(obj);
		}
	}
}
