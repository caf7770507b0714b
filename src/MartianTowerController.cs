/*
 * Fires bullets at the main script's current bad robot, one every bulletRechargeTime seconds,
 * until its towerBullets supply runs out. A click on the tower refills the supply and restores
 * sequence child 0. Each bullet flies to where the robot stood when it was fired. On arrival it
 * adds damage to the robot's life bar, and a full bar is passed to the main script's DestroyEnemy.
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using UnityEngine;

public class MartianTowerController : MonoBehaviour
{
    public ParticleSystemCleaner towerEffectPrefab;
    public GatherResourceOnMars mainScript;
    public ObjectSequence thisSequence;
    public GameObject bulletPrefab;
    public Transform shootPoint;

    public float bulletSpeed = 0.3f;
    public int towerBullets = 10;
    public float damage = 0.2f;
    public float bulletRechargeTime = 0.5f;

    private float bulletRechargeTimeCounter;
    private int currentTowerBullets;

    // Use this for initialization
    void Start ()
    {
        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += TowerClicked;

        currentTowerBullets = towerBullets;
        // Starting 0.1 seconds short of the recharge time makes the first shot come 0.1 seconds
        // after a bad robot appears, since the counter advances only while one exists and bullets
        // remain.
        bulletRechargeTimeCounter = bulletRechargeTime - 0.1f;
    }
	
    void TowerClicked(GameObject target, MouseEventType type)
    {
        if (mainScript.isEnd)
            return;

        switch (type)
        {
            case MouseEventType.CLICK:
                {
                    if (!mainScript.canClick)
                        return;

                    currentTowerBullets = towerBullets;
                    thisSequence.setCurrentChildIndex(0);

                    bulletRechargeTimeCounter = bulletRechargeTime - 0.1f;
                    
                    break;
                }
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (mainScript.isEnd)
            return;

        if (mainScript.currentBadRobot == null)
            return;

        if (currentTowerBullets <= 0)
            return;

        bulletRechargeTimeCounter += Time.deltaTime;

        if(bulletRechargeTimeCounter >= bulletRechargeTime)
        {
            bulletRechargeTimeCounter = 0;

            GameObject bullet = Instantiate(bulletPrefab, shootPoint.position, Quaternion.identity);
            bullet.transform.DOMove(mainScript.currentBadRobot.transform.position, bulletSpeed).SetEase(Ease.Linear).OnComplete(()=>
            {
                DamageEnemy(bullet);
            });

            currentTowerBullets--;

            // An empty tower plays towerEffectPrefab and shows sequence child 1 until it is
            // clicked again.
            if (currentTowerBullets <= 0)
            {
                Instantiate(towerEffectPrefab, shootPoint.position, Quaternion.identity);
                thisSequence.setCurrentChildIndex(1);
            }
        }
    }

    void DamageEnemy(GameObject bullet)
    {
        Destroy(bullet);

        // The robot may be gone by the time the bullet lands; the bullet is removed either way.
        if (mainScript.currentBadRobot == null)
            return;

        Transform bar = mainScript.currentBadRobot.GetComponent<BadRobotController>().lifeBar;
        // From a scale of 0 with damage 0.2, the fifth hit sums to about 1.0 and destroys the
        // robot; the 0.999 threshold absorbs float rounding.
        float newXScale = bar.localScale.x + damage;

        if (newXScale >= 0.999f)
        {
            mainScript.DestroyEnemy();
        }
        else
        {
            bar.localScale = new Vector3(newXScale, 1, 1);
        }
    }
}
