/*
 * Pools enemy cars by prefab type. Init makes three inactive copies of each type, GetEnemyCar
 * hands out a car of a random type, and ReleaseEnemyCar returns a car to the list that matches its
 * carIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyCarManager : MonoBehaviourSingleton<EnemyCarManager> {
	
	public EnemyCarInfo[] EnemyCarInfoList;
	
	[System.Serializable]
	public class EnemyCarInfo{
		public GameObject car;
	}
	
	List<List<GameObject>> enemyCarListPool = new List<List<GameObject>>();
	
	public void Init(){
		for ( int i = 0; i < EnemyCarInfoList.Length; i++ )
		{
			List<GameObject> enemyList = new List<GameObject>();
			
			for ( int j = 0; j < 3; j++ )
			{
				GameObject car = Instantiate(EnemyCarInfoList[i].car);
				car.SetActive(false);
				car.GetComponent<EnemyCar>().carIndex = i;
				enemyList.Add(car);
			}
			
			enemyCarListPool.Add(enemyList);
		}
	}
	
	public GameObject GetEnemyCar(){
		
		int index = Random.Range(0, EnemyCarInfoList.Length);
		List<GameObject> enemyCarList = enemyCarListPool[index];
		
		GameObject res = null;
		
		// An empty pool makes a fresh instance, which skips Reset. That instance joins the pool
		// when it is first released, so pools can grow past three.
		if ( enemyCarList.Count == 0 ){
			res = Instantiate(EnemyCarInfoList[index].car);
			res.GetComponent<EnemyCar>().carIndex = index;
		}
		else{
			res = enemyCarList[0];
			res.SetActive(true);
			res.GetComponent<EnemyCar>().Reset();
			enemyCarList.RemoveAt(0);
		}
		
		return res;
	}
	
	public void ReleaseEnemyCar(GameObject car){
		car.SetActive(false);
		enemyCarListPool[car.GetComponent<EnemyCar>().carIndex].Add(car);
	}
}
