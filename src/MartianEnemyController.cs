/*
 * Tracks an enemy's damage as its life bar's X scale and destroys it when the bar fills, updating
 * the MartianTowerDefense script found on the object named SCRIPT.
 */
using UnityEngine;

using DG.Tweening;

using SelbeRio.Visual;

public class MartianEnemyController : MonoBehaviour 
{
	public float damageReduction = 1.0f;
	
	public Transform lifeBarTransform;
	public ParticleSystemCleaner explodeEffectPrefab;
	
	private MartianTowerDefense mainScript;
	
	void Awake()
	{
		mainScript = GameObject.Find("SCRIPT").GetComponent<MartianTowerDefense>();
	}
	
	public void TakeDamage(float damage)
	{
		if (mainScript.isGameOver) return;
		
		// Example: bar at 0.8, damage 0.3 and reduction 1 give 1.1, so the enemy dies.
		float currentScale = lifeBarTransform.localScale.x;
		currentScale += damage*damageReduction;
		if (currentScale >= 1f)
		{
			DOTween.Kill(transform);
			mainScript.countEnemies--;
			Instantiate(explodeEffectPrefab, transform.position, Quaternion.identity);
			mainScript.sManager.Play(mainScript.goodFXClip);
			Destroy(gameObject);
		}
		else
		{
			lifeBarTransform.localScale = new Vector3(currentScale, 1, 1);
		}
	}
}
