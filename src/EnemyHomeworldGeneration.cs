/*
 * Spawns suicider enemies around the enemy homeworld, with each one tied to this object as its
 * planet. The public numEnemies is overwritten here with minNumEnemies plus the truncated scale.x
 * / enemyIncreaseNum, for example 2 + 300/100 = 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyHomeworldGeneration : MonoBehaviour {
	public int numEnemies;
	Generation genRef;
	GameObject suicider;
	public List<GameObject> enemies = new List<GameObject>();
		
	public void Initialize () {
		suicider = Resources.Load("Enemies/suicider") as GameObject;
		genRef = GameObject.FindGameObjectWithTag("Player").GetComponent<Generation>();
		numEnemies = genRef.minNumEnemies+(int)(transform.localScale.x/genRef.enemyIncreaseNum);
		for(int x=0;x<numEnemies;x++)
		{
			Vector3 pos = transform.position + new Vector3((Random.value-0.5f)*1000, (Random.value-0.5f)*1000, (Random.value-0.5f)*1000);
			GameObject obj = Instantiate(suicider, pos, Quaternion.identity) as GameObject;
			obj.GetComponent<Enemy>().Initialize(this.gameObject, genRef);
			enemies.Add(obj);
		}
	}
}
